/*
 * Tests of the photo feature, run through the engine test harness. One test follows the camera
 * button from touch, through the watermark phase, to the shown photo and its closing. The other
 * checks when a page inside a game may take a photo. Both advance simulated time with Run and look
 * up objects under "UI Root" by path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SnapshotTests : EngineTest
{
    /// <summary>
    /// GameObject.Find returns only active objects, so this also works as a visibility check on a
    /// UI path.
    /// </summary>
    static bool Active(string path)
    {
        return GameObject.Find("UI Root/" + path) != null;
    }

    [Fact]
    public void CameraButtonTakesAndShowsAPhoto()
    {
        // The screen width is set before the page loads so that the later check can expect a photo
        // of 1280, half of 2560.
        Screen.width = 2560;
        Load(PageNumber.P031);
        Program.Touch("UI Root/Screen_TopLeft/GameMenu/Camera", null);
        // Straight after the touch, before any time passes, the watermark and input mask are up
        // and the ads and game menu are hidden.
        Assert.True(Active("SnapshotWaterMark") && Active("Event Mask"));
        Assert.False(WJUtils.IsAdsVisible() || Active("Screen_TopLeft/GameMenu"));
        Run(0.2f);
        Assert.True(Active("Snapshot"));
        Assert.False(Active("SnapshotWaterMark") || Active("Event Mask"));
        // The panel shows the very texture object stored as the watermark-free snapshot.
        Assert.Same(Game.lastSnapShotNoWatermark, GameObject.Find("UI Root/Snapshot/Photo").GetComponent<UITexture>().mainTexture);
        Assert.Equal(1280, Game.lastSnapShotNoWatermark.width);
        Assert.Equal(1, Count("Analytics: useCamera"));
        Program.Touch("UI Root/Snapshot/Close", null);
        Assert.False(Active("Snapshot"));
        Assert.True(WJUtils.IsAdsVisible() && Active("Screen_TopLeft/GameMenu"));
    }

    [Fact]
    public void PhotoInAGame()
    {
        PScene page = Load(PageNumber.P003);
        // Each condition is added one at a time: there must be a current game, its type must be
        // Quiz, and its photo page number must match the loaded page.
        Assert.False(page.CheckCanTakePhoto());
        Game.CurrentGame = new GameManager.GameInfo();
        Game.CurrentGame.takePhotoGameNumber = PageNumber.P003;
        Assert.False(page.CheckCanTakePhoto());
        Game.CurrentGame.gameType = GameManager.GameType.Quiz;
        Assert.True(page.CheckCanTakePhoto());
        Game.CurrentGame.takePhotoGameNumber = PageNumber.P004;
        Assert.False(page.CheckCanTakePhoto());
        Game.CurrentGame.takePhotoGameNumber = PageNumber.P003;

        page.StartCoroutine(page.TestTakePhoto());
        // After the in-game photo, the page reports three temporary hearts and refuses another
        // photo, and the UI comes back without ever opening the Snapshot panel.
        Run(1.05f);
        Assert.Equal(3, Game.TempHeartNum);
        Assert.False(page.CheckCanTakePhoto());
        Assert.False(WJUtils.IsAdsVisible() || Active("Screen_TopLeft/GameMenu"));
        Run(0.2f);
        Assert.True(WJUtils.IsAdsVisible() && Active("Screen_TopLeft/GameMenu"));
        Assert.False(Active("Snapshot"));
        Run(1);
        Assert.Equal("P003", SceneManager.GetActiveScene().name);
        Assert.Equal(2, Object.FindObjectsOfType<PScene>().Length);
    }
}
