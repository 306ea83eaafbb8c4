// Stand-in for the maker's SDK bridge to native code. The lookups (FindGameObjectByName, CanClick)
// do the real work. Billing, ads, reward videos, analytics, native actions and screen capture are
// services and a renderer: billing answers unpaid and no purchase goes through, no reward video is
// ready, the banner shows and hides with a fixed size, analytics events and native actions are
// printed, and a capture is a blank texture of the screen's size. Only a test's own call marks a
// product bought (TestMarkPurchased) or a video ready (TestRewardVideoReady).
using System;
using System.Collections.Generic;
using UnityEngine;

public class WJUtils
{
    static HashSet<string> sPurchased = new HashSet<string>();
    static Dictionary<string, float> sLastClicks = new Dictionary<string, float>();
    static bool sAdsVisible;
    static Texture2D sLastScreenshot;

    public static bool TestRewardVideoReady;

    public static event Action<string, int> OnGetFreeRewardVideoClose;

    public static void TestMarkPurchased(string productId)
    {
        sPurchased.Add(productId);
    }

    public static GameObject FindGameObjectByName(GameObject root, string name)
    {
        foreach (Transform child in root.transform.mChildren)
        {
            if (child.name == name)
                return child.gameObject;
            GameObject found = FindGameObjectByName(child.gameObject, name);
            if (found != null)
                return found;
        }
        return null;
    }

    public static GameObject FindGameObjectByNameInAllChildren(GameObject root, string name)
    {
        return FindGameObjectByName(root, name);
    }

    public static T FindComponent<T>(GameObject root, string name) where T : Component
    {
        return FindGameObjectByName(root, name).GetComponent<T>();
    }

    // False when the same key was clicked less than interval seconds ago.
    public static bool CanClick(string key, float interval)
    {
        float last;
        if (sLastClicks.TryGetValue(key, out last) && Time.time - last < interval)
            return false;
        sLastClicks[key] = Time.time;
        return true;
    }

    public static bool IsInAppPurchased(params string[] productIds)
    {
        foreach (string id in productIds)
            if (sPurchased.Contains(id))
                return true;
        return false;
    }

    public static void PurchaseInApp(string productId, Action<bool> onResult)
    {
        Debug.Log("Billing: buy " + productId + (sPurchased.Contains(productId) ? ": bought" : ": unpaid"));
        onResult(sPurchased.Contains(productId));
    }

    public static bool IsGetFreeUnlocked(string key)
    {
        return PlayerPrefs.GetInt("getfree_" + key, 0) == 1;
    }

    public static bool IsGetFreeRewardVideoReady(bool isGetFree)
    {
        return TestRewardVideoReady;
    }

    public static void ShowAds(bool atTop)
    {
        sAdsVisible = true;
    }

    public static void HideAds()
    {
        sAdsVisible = false;
    }

    public static bool IsAdsVisible()
    {
        return sAdsVisible;
    }

    public static Vector2 GetAdsSize()
    {
        return new Vector2(320, 50);
    }

    public static void ShowChartBoost(bool show)
    {
    }

    public static void SetGetFreeType(int type)
    {
    }

    public static void CallAction_Void(int action, string param)
    {
        Debug.Log("Native action: " + action + " " + param);
    }

    public static void UmengEvent(string eventId)
    {
        Debug.Log("Analytics: " + eventId);
    }

    public static void UmengEvent(string eventId, string value)
    {
        Debug.Log("Analytics: " + eventId + " " + value);
    }

    public static string GetSystemYMD()
    {
        return DateTime.Now.ToString("yyyyMMdd");
    }

    public static Texture2D CaptureScreen(Camera camera, bool withUI, int cullingMask)
    {
        sLastScreenshot = new Texture2D(Screen.width, Screen.height);
        return sLastScreenshot;
    }

    // Shows the watermark, captures the screen after the delay and hands the capture back.
    public static void AppendWatermarkTemplate(GameObject watermark, Action<Texture2D> onDone, float delay)
    {
        watermark.SetActive(true);
        EngineLoop.After(delay, () => { onDone(CaptureScreen(Camera.main, true, -1)); });
    }

    public static Texture2D ClipCaptureScreenTexture(int x, int y, int width, int height)
    {
        Texture2D clip = new Texture2D(width, height);
        clip.SetPixels(sLastScreenshot.GetPixels(x, y, width, height));
        return clip;
    }

    public static void ReleaseLastScreenshot()
    {
        sLastScreenshot = null;
    }
}
