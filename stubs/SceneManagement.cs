// Stand-in for Unity's scene manager (UnityEngine.SceneManagement). Engine scenes are not written:
// a load removes what DontDestroyOnLoad does not keep (an additive load keeps all), then raises
// sceneLoaded, where the host fills the scene. As in Unity, a load is carried out at the start of
// the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode
{
    Single,
    Additive,
}

public struct Scene
{
    public string name;

    public GameObject[] GetRootGameObjects()
    {
        return GameObject.sRoots.ToArray();
    }
}

public static class SceneManager
{
    class Load
    {
        public string scene;
        public LoadSceneMode mode;
    }

    static List<Load> sPending = new List<Load>();
    static Scene sActive;

    public static event Action<Scene, LoadSceneMode> sceneLoaded;

    public static Scene GetActiveScene()
    {
        return sActive;
    }

    public static void LoadScene(string sceneName)
    {
        LoadSceneAsync(sceneName, LoadSceneMode.Single);
    }

    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
    {
        Load load = new Load();
        load.scene = sceneName;
        load.mode = mode;
        sPending.Add(load);
        return new AsyncOperation();
    }

    internal static void LoadPending()
    {
        foreach (Load load in sPending.ToArray())
        {
            sPending.Remove(load);
            if (load.mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in GameObject.sRoots.ToArray())
                    if (!root.mKeepOnLoad)
                        Object.Destroy(root);
            }
            Scene scene = new Scene();
            scene.name = load.scene;
            if (load.mode == LoadSceneMode.Single)
                sActive = scene;
            if (sceneLoaded != null)
                sceneLoaded(scene, load.mode);
        }
    }
}
