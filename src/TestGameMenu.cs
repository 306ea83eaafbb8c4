using System;
using UnityEngine;

/// <summary>
/// The test game menu (F1): a button per page that goes to that page's scene, and a close button.
/// </summary>
public class TestGameMenu : MonoBehaviour
{
    public static void ShowDialog()
    {
        GameObject dialog = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load("UI/GeneralUI/Prefabs/TestGameMenu") as GameObject);
        dialog.name = "TestGameMenu";
    }

    void Awake()
    {
        foreach (PageNumber page in Enum.GetValues(typeof(PageNumber)))
        {
            UIButton button = NGUITools.AddChild<UIButton>(gameObject);
            button.name = Singleton<GameManager>.Instance.GetSceneName(page);
            button.gameObject.AddComponent<BoxCollider2D>();
            button.gameObject.AddComponent<UILabel>().text = button.name;
            button.onClick.Add(new EventDelegate(this, "OnClickPage"));
        }
        WJUtils.FindComponent<UIButton>(gameObject, "Close").onClick.Add(new EventDelegate(this, "OnClickClose"));
    }

    /// <summary>
    /// Starts a game of the page, so that the page can finish it or go back.
    /// </summary>
    void OnClickPage()
    {
        Singleton<GameManager>.Instance.CurrentGame = new GameManager.GameInfo();
        LoadingScene.GotoScene(UIButton.current.name, "Loading2", 1.0f);
        Destroy(gameObject);
    }

    void OnClickClose()
    {
        Destroy(gameObject);
    }
}
