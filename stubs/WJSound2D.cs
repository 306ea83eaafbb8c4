// Stand-in for the maker's sound player: each sound is printed as one line.
using UnityEngine;

public class WJSound2D
{
    public static void PlayEffect(string key)
    {
        Debug.Log("Sound: " + key);
    }

    public static void PlayEffectOneShot(string key, float volume)
    {
        Debug.Log("Sound: " + key);
    }

    public static void PlayBackground(string key)
    {
        Debug.Log("Music: " + key);
    }

    public static void StopAllEffect()
    {
    }
}
