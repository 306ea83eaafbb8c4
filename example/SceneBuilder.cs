using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the part of the engine's scene files: on sceneLoaded it lays out what every page scene
/// holds (the main camera, the UI camera, UI Root with its screen anchors), and when the scene's
/// name is a PageNumber, the page object: an inactive GameObject with a PScene whose pageNumber is
/// set, then activated, as Unity loads a scene object.
/// </summary>
public static class SceneBuilder
{
    public static void Install()
    {
        SceneManager.sceneLoaded += Build;
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        new GameObject("Camera").AddComponent<Camera>();
        GameObject root = new GameObject("UI Root");
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.transform.parent = root.transform;
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();
        foreach (string name in new string[] { "Screen_Top", "Screen_Bottom", "Screen_TopLeft", "Screen_TopRight", "Screen_BottomLeft", "Screen_BottomRight" })
        {
            GameObject anchor = new GameObject(name);
            anchor.transform.parent = root.transform;
            anchor.AddComponent<UIAnchor>();
        }
        PageNumber page;
        if (Enum.TryParse(scene.name, out page))
        {
            GameObject go = new GameObject(scene.name);
            go.SetActive(false);
            go.AddComponent<PScene>().pageNumber = page;
            go.SetActive(true);
        }
    }
}
