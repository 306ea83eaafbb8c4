using UnityEngine;

/// <summary>
/// The one concrete page: a PBase whose page number is set on the scene's page object.
/// </summary>
public class PScene : PBase
{
    public PageNumber pageNumber;

    protected override PageNumber GetPageNum()
    {
        return pageNumber;
    }

    /// <summary>
    /// Once loading has ended the page's game starts, through the game lock.
    /// </summary>
    protected override void OnFinishLoading()
    {
        base.OnFinishLoading();
        CheckGameLock();
    }

    protected override void GameRealStart()
    {
        Debug.Log("Game start: " + pageNumber);
    }
}
