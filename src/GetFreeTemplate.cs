/// <summary>
/// A get-free item's unlock level and lock type.
/// </summary>
public class GetFreeTemplate : Template<GetFreeTemplate>
{
    public int unlockLevel;
    public CandyUtils.LockType lockType;

    protected override void Read(string[] cells)
    {
        unlockLevel = int.Parse(cells[1]);
        lockType = (CandyUtils.LockType)System.Enum.Parse(typeof(CandyUtils.LockType), cells[2]);
    }
}
