/// <summary>
/// A store key's product id.
/// </summary>
public class StoreTemplate : Template<StoreTemplate>
{
    public string IapId;

    protected override void Read(string[] cells)
    {
        IapId = cells[1];
    }
}
