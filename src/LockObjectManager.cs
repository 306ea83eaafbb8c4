/*
 * Singleton that polls every registered lock object every 0.03 seconds, pushing it a cached
 * purchase flag and a reward-video readiness checked once per poll.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockObjectManager : Singleton<LockObjectManager>
{
    List<LockObject> mAllLockObjectList;

    string mPropsKeyStr;
    string mUnlockAllKeyStr;
    bool mIsDecoUnlock;

    protected LockObjectManager()
    {

    }

    void Awake()
    {
        mAllLockObjectList = new List<LockObject>();

        mPropsKeyStr = StoreTemplate.Tem(new object[] { "Items" }).IapId;
        mUnlockAllKeyStr = StoreTemplate.Tem(new object[] { "GetAll" }).IapId;

        // Cached so a poll needs no purchase query; it is refreshed only by the store purchase
        // callback.
        mIsDecoUnlock = Common.IsPurchased("Items");

        Store.OnStorePurchasedCallback += Store_OnStorePurchasedCallback;

        InvokeRepeating("CheckLock", 0, 0.03f);
    }

    private void Store_OnStorePurchasedCallback()
    {
        mIsDecoUnlock = Common.IsPurchased("Items");
    }

    public void AddLockObject(LockObject lockObj)
    {
        mAllLockObjectList.Add(lockObj);
    }

    public void RemoveLockObject(LockObject lockObj)
    {
        mAllLockObjectList.Remove(lockObj);
    }

    void CheckLock()
    {
        // With nothing registered, even the video check is skipped.
        if (mAllLockObjectList.Count == 0)
            return;

        // Queried once per poll and shared by every object.
        bool isVideoReady = WJUtils.IsGetFreeRewardVideoReady(true);
        foreach (var lockObj in mAllLockObjectList)
        {
            lockObj.SetState(mIsDecoUnlock, isVideoReady);
        }
    }
}
