/*
 * Helpers for pages: a key's lock type from the GetFree table, language-suffixed sprite names,
 * particle prefabs placed along z, and pillarboxing the main camera to 16:9. SetCameraRect and
 * ClipCaptureTexture share Camera.main.rect, so a full-screen capture clipped after SetCameraRect
 * keeps just the camera's strip.
 */
using UnityEngine;

public class CandyUtils
{
    public enum LockType
    {
        NONE,
        IAP,
        GETFREE,
    }

    /// <summary>
    /// The widest screen the game is laid out for. A wider screen shows it in a centred strip.
    /// </summary>
    const float MaxAspect = 16f / 9f;

    public static LockType GetLockType(string key)
    {
        GetFreeTemplate tem = GetFreeTemplate.Tem(new object[] { key });
        // A key with no table row counts as unlocked.
        return tem == null ? LockType.NONE : tem.lockType;
    }

    public static string GetSpriteNameByLang(string name)
    {
        // Every language other than Simplified Chinese gets "_en", so "Title" becomes "Title_en".
        return name + (Application.systemLanguage == SystemLanguage.ChineseSimplified ? "_cn" : "_en");
    }

    public static void SetSpriteNameByLang(GameObject go)
    {
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null)
            sprite.spriteName = GetSpriteNameByLang(go.name);
    }

    public static GameObject ShowParticles(string path, GameObject parent, float offsetZ, bool inFront)
    {
        GameObject go = NGUITools.AddChild(parent, Resources.Load(path) as GameObject);
        // For example, offsetZ 10 gives z -10 when inFront and z 10 otherwise.
        go.transform.localPosition = new Vector3(0, 0, inFront ? -offsetZ : offsetZ);
        return go;
    }

    public static void SetCameraRect()
    {
        float aspect = (float)Screen.width / Screen.height;
        // At 2560x1080 the aspect is about 2.37, so width is 0.75 and x is 0.125. A screen of 16:9
        // or narrower keeps its current rect.
        if (aspect > MaxAspect)
        {
            float width = MaxAspect / aspect;
            Camera.main.rect = new Rect((1 - width) / 2, 0, width, 1);
        }
    }

    public static GameObject FindGameObject(GameObject go, string name)
    {
        return WJUtils.FindGameObjectByName(go, name);
    }

    /// <summary>
    /// The camera's strip of a full-screen capture, or the capture itself when the camera is full
    /// width.
    /// </summary>
    public static Texture2D ClipCaptureTexture(Texture2D tex)
    {
        Rect rect = Camera.main.rect;
        if (rect.width == 1)
            return tex;
        // With rect x 0.125 and width 0.75, a 2560-pixel capture is clipped to pixels 320 through
        // 2239.
        int x = (int)(tex.width * rect.x);
        int width = (int)(tex.width * rect.width);
        Texture2D clip = new Texture2D(width, tex.height);
        clip.SetPixels(tex.GetPixels(x, 0, width, tex.height));
        clip.Apply();
        return clip;
    }
}
