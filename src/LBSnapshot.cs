using UnityEngine;

/// <summary>
/// The Snapshot of the snapshot prefab. Current is the live one, which shows a photo.
/// </summary>
public class LBSnapshot : Snapshot
{
    public static LBSnapshot Current;

    protected override void Awake()
    {
        base.Awake();
        Current = this;
    }

    public void ShowSnapshot(Texture2D photo)
    {
        WJUtils.FindComponent<UITexture>(gameObject, "Photo").mainTexture = photo;
        gameObject.SetActive(true);
    }
}
