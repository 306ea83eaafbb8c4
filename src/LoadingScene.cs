using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Goes to a scene through a loading scene that shows for at least minSeconds. IsLoading holds
/// from the call until the target scene is loaded.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    public static bool IsLoading;

    public static void GotoScene(string sceneName, string loadingSceneName, float minSeconds)
    {
        PBase page = FindObjectOfType<PBase>();
        if (page != null)
            Singleton<GameManager>.Instance.PrevPageNumber = page.GetPageNumPublic();
        IsLoading = true;
        GameObject go = new GameObject("LoadingScene");
        DontDestroyOnLoad(go);
        LoadingScene loading = go.AddComponent<LoadingScene>();
        loading.StartCoroutine(loading.Load(sceneName, loadingSceneName, minSeconds));
    }

    IEnumerator Load(string sceneName, string loadingSceneName, float minSeconds)
    {
        SceneManager.LoadScene(loadingSceneName);
        yield return new WaitForSeconds(minSeconds);
        SceneManager.LoadScene(sceneName);
        yield return null;
        IsLoading = false;
        Destroy(gameObject);
    }
}
