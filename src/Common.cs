using UnityEngine;

/// <summary>
/// Shortcuts to the SDK's sound, banner and billing calls.
/// </summary>
public class Common
{
    public enum AdsPosition
    {
        Top,
        Bottom,
    }

    static AdsPosition mLastAdsPosition;

    public static void PlaySoundEffect(string key)
    {
        WJSound2D.PlayEffect(key);
    }

    public static void PlayBackground(string key)
    {
        WJSound2D.PlayBackground(key);
    }

    public static void ShowAds(AdsPosition pos)
    {
        mLastAdsPosition = pos;
        WJUtils.ShowAds(pos == AdsPosition.Top);
    }

    public static void ShowAdsLastPos()
    {
        ShowAds(mLastAdsPosition);
    }

    public static Vector2 GetAdsRealSize()
    {
        return WJUtils.GetAdsSize();
    }

    public static bool IsAdsReallyVisible()
    {
        return WJUtils.IsAdsVisible();
    }

    /// <summary>
    /// Moves each named anchor out of the banner's way: down by its height under a top banner, up
    /// over a bottom one, and back to 0 while it is hidden.
    /// </summary>
    public static void SetUIAnchorOffsetByAds(string[] names)
    {
        float offset = 0;
        if (IsAdsReallyVisible())
            offset = mLastAdsPosition == AdsPosition.Top ? -GetAdsRealSize().y : GetAdsRealSize().y;
        GameObject root = GameObject.Find("UI Root");
        foreach (string name in names)
        {
            GameObject go = WJUtils.FindGameObjectByNameInAllChildren(root, name);
            if (go != null && go.GetComponent<UIAnchor>() != null)
                go.GetComponent<UIAnchor>().pixelOffset.y = offset;
        }
    }

    public static void ShowChartBoost(bool show)
    {
        WJUtils.ShowChartBoost(show);
    }

    public static void SetGetFreeType1()
    {
        WJUtils.SetGetFreeType(1);
    }

    /// <summary>
    /// Whether the product of the store key, or GetAll, is bought.
    /// </summary>
    public static bool IsPurchased(string storeKey)
    {
        return WJUtils.IsInAppPurchased(StoreTemplate.Tem(new object[] { storeKey }).IapId, StoreTemplate.Tem(new object[] { "GetAll" }).IapId);
    }
}
