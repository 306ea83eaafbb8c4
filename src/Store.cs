/*
 * ShowMiniStore clones the MiniStore prefab under UI Root and gives it a store key. Buy turns that
 * key into a product id through StoreTemplate for the in-app purchase. A successful purchase fires
 * the static event, which is shared by all stores, and then closes the store the same way the
 * close button does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mini store of one pack. Buy asks billing for the pack's product; once it is bought the
/// store raises OnStorePurchasedCallback and closes. Closing runs the close-end action.
/// </summary>
public class Store : MonoBehaviour
{
    public enum StoreType
    {
        Clean,
        Run,
        Bubble,
    }

    /// <summary>
    /// Pack keys, used as StoreTemplate row keys and by GameManager.IsGameFree.
    /// </summary>
    public static Dictionary<StoreType, string> StoreKey = new Dictionary<StoreType, string>
    {
        { StoreType.Clean, "Clean" },
        { StoreType.Run, "Run" },
        { StoreType.Bubble, "Bubble" },
    };

    public static event Action OnStorePurchasedCallback;

    string mStoreKey;
    Action mCloseEnd;

    public static Store ShowMiniStore(string storeKey)
    {
        GameObject go = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load("UI/GeneralUI/Prefabs/MiniStore") as GameObject);
        go.name = "MiniStore";
        Store store = go.GetComponent<Store>();
        store.mStoreKey = storeKey;
        return store;
    }

    public void SetStoreCloseEnd(Action closeEnd)
    {
        mCloseEnd = closeEnd;
    }

    void Awake()
    {
        WJUtils.FindComponent<UIButton>(gameObject, "Buy").onClick.Add(new EventDelegate(this, "OnClickBuy"));
        WJUtils.FindComponent<UIButton>(gameObject, "Close").onClick.Add(new EventDelegate(this, "Close"));
    }

    void OnClickBuy()
    {
        WJUtils.PurchaseInApp(StoreTemplate.Tem(new object[] { mStoreKey }).IapId, OnPurchased);
    }

    void OnPurchased(bool bought)
    {
        // A purchase reported as not bought leaves the store open.
        if (!bought)
            return;
        if (OnStorePurchasedCallback != null)
            OnStorePurchasedCallback();
        Close();
    }

    void Close()
    {
        // Unity destroys the object at frame end, so the close-end action still runs while the
        // store is present.
        Destroy(gameObject);
        if (mCloseEnd != null)
            mCloseEnd();
    }
}
