using UnityEngine;

/// <summary>
/// Finds or creates the one T and keeps it across scene loads. Once it has been destroyed,
/// Instance hands back the destroyed object, whose implicit bool is false, and makes no other.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T mInstance;

    public static T Instance
    {
        get
        {
            if ((object)mInstance == null)
            {
                mInstance = FindObjectOfType<T>();
                if ((object)mInstance == null)
                    mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                DontDestroyOnLoad(mInstance.gameObject);
            }
            return mInstance;
        }
    }
}
