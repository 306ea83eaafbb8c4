/*
 * Exercises loaded pages from start to finish. Covers what each page sets up, how Back and the
 * Escape and F keys move through the Loading2 scene, the next button, banner anchors, hearts on
 * finish and analytics counters. Scenes are loaded through SceneManager, and Run steps the engine
 * loop at 30 frames a second. Results are read from the scene graph, the active scene name,
 * GameManager fields and lines printed by the stubs.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PageTests : EngineTest
{
    /// <summary>
    /// Transform.Find also finds inactive children, so Has tests presence, while Active uses
    /// GameObject.Find, which only finds active objects.
    /// </summary>
    static bool Has(string path)
    {
        return GameObject.Find("UI Root").transform.Find(path) != null;
    }

    static bool Active(string path)
    {
        return GameObject.Find("UI Root/" + path) != null;
    }

    static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    [Fact]
    public void EachPageIsSetUp()
    {
        // The scene is loaded without Load so that the Event Mask can be seen after one frame; it
        // is expected to be gone after half a second.
        SceneManager.LoadScene("P101");
        EngineLoop.Step(0.03f);
        Assert.True(Active("Event Mask"));
        Run(0.5f);
        Assert.False(Active("Event Mask"));
        Assert.Equal(1, Count("Game start: P101"));
        Assert.Equal(1, Count("Music: BGM:bgm5"));
        Assert.True(Active("GameMenu") && Has("Snapshot") && Has("CaptureFlash") && Has("SnapshotWaterMark"));
        Assert.True(WJUtils.IsAdsVisible());

        // Only P001 and P031 are expected to have Back, only P031 an active Camera, and those two
        // plus P104 a NextBtn. P201 alone has no Snapshot and no banner.
        foreach (string page in new string[] { "P001", "P031", "P104", "P107", "P201" })
        {
            Load((PageNumber)Enum.Parse(typeof(PageNumber), page));
            bool backMenu = page == "P001" || page == "P031";
            Assert.Equal(backMenu, Has("Screen_TopLeft/GameMenu/Back"));
            Assert.Equal(page == "P031", Active("Screen_TopLeft/GameMenu/Camera"));
            Assert.Equal(backMenu || page == "P104", Has("Screen_TopRight/NextBtn"));
            Assert.Equal(page != "P201", Has("Snapshot"));
            Assert.Equal(page != "P201", WJUtils.IsAdsVisible());
        }
    }

    [Fact]
    public void NavigationGoesThroughTheLoadingScene()
    {
        Load(PageNumber.P031);
        Program.Touch("UI Root/Screen_TopLeft/GameMenu/Back", null);
        // Back is expected to raise the mask and start loading at once. Loading2 should be active
        // after 0.5 s, P101 a second later, and P031 kept as the previous page.
        Assert.True(Active("Event Mask") && LoadingScene.IsLoading);
        Run(0.5f);
        Assert.Equal("Loading2", Scene());
        Run(1);
        Assert.Equal("P101", Scene());
        Assert.Equal(PageNumber.P031, Game.PrevPageNumber);

        // Escape from P101 is expected to reach P201. There Escape and F5 are set in the same
        // frame; the test expects one native action 16 with an empty parameter and a reload of
        // P201 through Loading2.
        Input.SetKeyUp(KeyCode.Escape);
        Run(1.5f);
        Assert.Equal("P201", Scene());
        Input.SetKeyUp(KeyCode.Escape);
        Input.SetKeyUp(KeyCode.F5);
        Run(0.5f);
        Assert.Equal(1, Count("Native action: 16 "));
        Assert.Equal("Loading2", Scene());
        Run(1);
        Assert.Equal("P201", Scene());
    }

    [Fact]
    public void BackRules()
    {
        // Each case reads "start page, game type, page expected after Escape". The game status is
        // expected to be Delete when leaving P001 and Playing otherwise.
        foreach (string test in new string[] { "P013 Adventure P101", "P102 Adventure P101", "P001 Adventure P102", "P001 Quiz P101" })
        {
            string[] words = test.Split(' ');
            Load((PageNumber)Enum.Parse(typeof(PageNumber), words[0]));
            GameManager.GameInfo game = new GameManager.GameInfo();
            game.gameType = (GameManager.GameType)Enum.Parse(typeof(GameManager.GameType), words[1]);
            Game.CurrentGame = game;
            Input.SetKeyUp(KeyCode.Escape);
            Run(1.5f);
            Assert.Equal(words[2], Scene());
            Assert.Equal(words[0] == "P001" ? GameManager.GameStatus.Delete : GameManager.GameStatus.Playing, game.gameStatus);
        }
    }

    [Fact]
    public void NextButtonDropsInAndHidesOnClick()
    {
        PScene page = Load(PageNumber.P001);
        page.ShowNextBtn();
        GameObject next = GameObject.Find("UI Root/Screen_TopRight/NextBtn");
        // ShowNextBtn starts the button at y 200. A touch during the drop-in does not hide it, and
        // after 0.4 s it sits at 0. The second touch hides it, and only one button sound is
        // printed for both touches.
        Assert.Equal(200, next.transform.localPosition.y);
        Program.Touch("UI Root/Screen_TopRight/NextBtn/Next", null);
        Assert.True(next.activeSelf);
        Run(0.4f);
        Assert.Equal(0, next.transform.localPosition.y, 3);
        Program.Touch("UI Root/Screen_TopRight/NextBtn/Next", null);
        Assert.False(next.activeSelf);
        Assert.Equal(1, Count("Sound: Common:button"));
    }

    [Fact]
    public void F1OpensTheTestGameMenu()
    {
        Load(PageNumber.P101);
        // F1 plus one frame is expected to open TestGameMenu. Picking P001 there should load it,
        // log gameIn_free P001 once and set gameInCount to 1.
        Input.SetKeyUp(KeyCode.F1);
        EngineLoop.Step(0.03f);
        Program.Touch("UI Root/TestGameMenu/P001", null);
        Run(1.5f);
        Assert.Equal("P001", Scene());
        Assert.Equal(1, Count("Analytics: gameIn_free P001"));
        Assert.Equal(1, PlayerPrefs.GetInt("gameInCount", 0));
    }

    [Fact]
    public void AnchorsFollowTheBanner()
    {
        Load(PageNumber.P001);
        PScene page = UnityEngine.Object.FindObjectOfType<PScene>();
        Run(0.5f);
        // The stub banner is 50 high. On P001 the top anchors are expected to be moved 50 down and
        // to return to 0 once it hides, with no AdsUpdate left invoking. On P102 the bottom
        // anchors rise by 50 while the top ones stay at 0.
        Assert.Equal(-50, GameObject.Find("UI Root/Screen_TopRight").GetComponent<UIAnchor>().pixelOffset.y);
        Assert.False(page.IsInvoking("AdsUpdate"));
        WJUtils.HideAds();
        Run(0.5f);
        Assert.Equal(0, GameObject.Find("UI Root/Screen_Top").GetComponent<UIAnchor>().pixelOffset.y);
        Assert.False(page.IsInvoking("AdsUpdate"));

        Load(PageNumber.P102);
        Run(0.5f);
        Assert.Equal(50, GameObject.Find("UI Root/Screen_BottomLeft").GetComponent<UIAnchor>().pixelOffset.y);
        Assert.Equal(0, GameObject.Find("UI Root/Screen_Top").GetComponent<UIAnchor>().pixelOffset.y);
    }

    [Fact]
    public void FinishGameGivesHeartsAndGoesOn()
    {
        // With P003 queued, finishing P002 is expected to give 0 hearts and load P003. A plain
        // finish of P002 should give 1 heart and lead to P021, and finishing P014 should lead to
        // P101.
        PScene page = Load(PageNumber.P002);
        Game.CurrentGame = new GameManager.GameInfo();
        Game.CurrentGame.mGameList.Add(PageNumber.P003);
        page.FinishGame();
        Assert.Equal(0, Game.TempHeartNum);
        Run(1.5f);
        Assert.Equal("P003", Scene());
        Load(PageNumber.P002).FinishGame();
        Assert.Equal(1, Game.TempHeartNum);
        Assert.Equal(PageNumber.P002, Game.LastFinishGameNumber);
        Run(1.5f);
        Assert.Equal("P021", Scene());
        Load(PageNumber.P014).FinishGame();
        Run(1.5f);
        Assert.Equal("P101", Scene());
    }

    [Fact]
    public void HeartsRule()
    {
        Game.CurrentGame = new GameManager.GameInfo();
        Game.CurrentGame.gameType = GameManager.GameType.Quiz;
        // P003Score is set to 140 minus the value, so a larger value means a lower score. Worked
        // example for P002_1: hit time 10 gives 3 hearts, 11 and 15 give 2, 16 gives 1.
        Hearts(PageNumber.P002_1, v => Game.P001HitTime = (int)v, 10, 15);
        Hearts(PageNumber.P004, v => Game.P003Score = (int)(140 - v), 60, 80);
        Hearts(PageNumber.P006_1, v => Game.P005Time = v, 130, 180);
        Hearts(PageNumber.P008, v => Game.P007FindTime = v, 100, 130);
        Hearts(PageNumber.P010_1, v => Game.P009HitTime = (int)v, 15, 25);
        Hearts(PageNumber.P012, v => Game.P011Time = v, 180, 210);
        // After the last finish on P012 with a time of 211, P011Time is expected to be back at 0.
        Assert.Equal(0, Game.P011Time);
    }

    // The figure at the first bound gives 3 hearts, past it 2, and past the second bound 1.
    void Hearts(PageNumber number, Action<float> setFigure, float bound3, float bound2)
    {
        PScene page = Load(number);
        // Each pair holds a figure and its expected hearts; the page is loaded once and FinishGame
        // runs four times on it.
        foreach (float[] test in new float[][] { new float[] { bound3, 3 }, new float[] { bound3 + 1, 2 }, new float[] { bound2, 2 }, new float[] { bound2 + 1, 1 } })
        {
            setFigure(test[0]);
            page.FinishGame();
            Assert.Equal((int)test[1], Game.TempHeartNum);
        }
    }

    [Fact]
    public void AnalyticsCounters()
    {
        // Finishing pack page P005 and free page P001 should log one event of each kind, and
        // gameDay day1 only once across both.
        PScene page = Load(PageNumber.P005);
        page.UmengGameFinish();
        Load(PageNumber.P001).UmengGameFinish();
        Assert.Equal(1, Count("Analytics: gameFinish_pack P005"));
        Assert.Equal(1, Count("Analytics: gameFinish_free P001"));
        Assert.Equal(1, Count("Analytics: gameDay day1"));

        // UmengLevelUp is a non-public PBase method, so it is called by reflection. Two calls at
        // the starting level should log playerlevel 1 once, and raising HouseLevel to 2 should log
        // playerlevel 2.
        MethodInfo levelUp = typeof(PBase).GetMethod("UmengLevelUp", BindingFlags.Instance | BindingFlags.NonPublic);
        levelUp.Invoke(UnityEngine.Object.FindObjectOfType<PScene>(), null);
        levelUp.Invoke(UnityEngine.Object.FindObjectOfType<PScene>(), null);
        PlayerPrefs.SetInt("HouseLevel", 2);
        levelUp.Invoke(UnityEngine.Object.FindObjectOfType<PScene>(), null);
        Assert.Equal(1, Count("Analytics: playerlevel 1"));
        Assert.Equal(1, Count("Analytics: playerlevel 2"));
    }
}
