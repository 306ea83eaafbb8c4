/*
 * Keeps three static maps keyed by GameObject, holding the last saved local position, local scale
 * and world rotation; saving again overwrites, and only the position can be read back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps an object's transform values, saved once, to animate back to later.
/// </summary>
public class DataManagerShortcuts
{
    static Dictionary<GameObject, Vector3> mLocalPositions = new Dictionary<GameObject, Vector3>();
    static Dictionary<GameObject, Vector3> mLocalScales = new Dictionary<GameObject, Vector3>();
    static Dictionary<GameObject, Quaternion> mRotations = new Dictionary<GameObject, Quaternion>();

    public static void SaveCurrentLocalPosition(GameObject go)
    {
        mLocalPositions[go] = go.transform.localPosition;
    }

    public static Vector3 GetSavedLocalPositon(GameObject go)
    {
        // Throws KeyNotFoundException unless the position of go was saved first.
        return mLocalPositions[go];
    }

    public static void SaveCurrentLocalScale(GameObject go)
    {
        mLocalScales[go] = go.transform.localScale;
    }

    public static void SaveCurrentRotation(GameObject go)
    {
        mRotations[go] = go.transform.rotation;
    }
}
