using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's state across pages: the current game, the per-game figures and the player's house
/// level.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public enum GameType
    {
        Adventure,
        Quiz,
    }

    public enum GameStatus
    {
        Playing,
        Finish,
        Delete,
    }

    public class GameInfo
    {
        public GameType gameType;
        public GameStatus gameStatus;
        public bool isTakePhoto;
        public PageNumber takePhotoGameNumber;
        // The pages still to play.
        public List<PageNumber> mGameList = new List<PageNumber>();
    }

    public GameInfo CurrentGame;
    public PageNumber PrevPageNumber;
    public PageNumber LastFinishGameNumber;
    public Texture2D lastSnapShotNoWatermark;
    public int TempHeartNum;
    public int P001HitTime;
    public int P003Score;
    public float P005Time;
    public float P007FindTime;
    public int P009HitTime;
    public float P011Time;

    public GameInfo GetGameInfo()
    {
        return CurrentGame;
    }

    public string GetSceneName(PageNumber page)
    {
        return page.ToString();
    }

    public int GetHouseLevel()
    {
        return PlayerPrefs.GetInt("HouseLevel", 1);
    }

    /// <summary>
    /// A pack page is free once its pack or GetAll is bought; every other page is free.
    /// </summary>
    public bool IsGameFree(PageNumber page)
    {
        switch (page)
        {
            case PageNumber.P005:
            case PageNumber.P006:
            case PageNumber.P006_1:
                return Common.IsPurchased(Store.StoreKey[Store.StoreType.Clean]);
            case PageNumber.P009:
            case PageNumber.P010:
            case PageNumber.P010_1:
                return Common.IsPurchased(Store.StoreKey[Store.StoreType.Run]);
            case PageNumber.P011:
            case PageNumber.P012:
            case PageNumber.P011_1:
            case PageNumber.P012_1:
                return Common.IsPurchased(Store.StoreKey[Store.StoreType.Bubble]);
        }
        return true;
    }

    /// <summary>
    /// Goes to the next page of the game, or to the result page when none is left.
    /// </summary>
    public void PlayOrFinishGame()
    {
        PageNumber next = PageNumber.P021;
        if (CurrentGame != null && CurrentGame.mGameList.Count > 0)
        {
            next = CurrentGame.mGameList[0];
            CurrentGame.mGameList.RemoveAt(0);
        }
        else if (CurrentGame != null)
        {
            CurrentGame.gameStatus = GameStatus.Finish;
        }
        LoadingScene.GotoScene(GetSceneName(next), "Loading2", 1.0f);
    }
}
