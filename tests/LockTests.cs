/*
 * Checks how LockObject chooses among IapLock, GetFree, LevelLock and Unlock, and which overlays
 * it shows. Item builds a bare item by hand. The tests set the inputs the state reads: HouseLevel
 * and getfree_ keys in PlayerPrefs, stub purchases and the stub's reward-video flag. Unmanaged
 * items are expected to pick their state after a frame, and managed ones to wait for the lock
 * manager.
 */
using UnityEngine;
using Xunit;

public class LockTests : EngineTest
{
    /// <summary>
    /// Children and the LockObject are added while the object is inactive. GetFreeKey is assigned
    /// only after activation. Without withLevel the level and new children, and the num label, are
    /// left out.
    /// </summary>
    internal static LockObject Item(string key, bool managed, bool withLevel = true)
    {
        GameObject go = new GameObject("item");
        go.SetActive(false);
        foreach (string name in withLevel ? new string[] { "Lock", "GetFree", "level", "new" } : new string[] { "Lock", "GetFree" })
            new GameObject(name).transform.parent = go.transform;
        if (withLevel)
            new GameObject("num").AddComponent<UILabel>().transform.parent = go.transform.Find("level");
        LockObject item = go.AddComponent<LockObject>();
        item.isControlByManager = managed;
        go.SetActive(true);
        item.GetFreeKey = key;
        return item;
    }

    static bool Shows(LockObject item, string child)
    {
        return item.transform.Find(child).gameObject.activeSelf;
    }

    [Fact]
    public void ItemShowsItsOverlayAfterTheNextFrame()
    {
        PlayerPrefs.SetInt("HouseLevel", 3);
        LockObject item = Item("sticker_bow", false);
        Assert.False(Shows(item, "Lock"));
        // Right after Item returns, the Lock overlay is hidden; one 0.03 s step is expected to
        // show it.
        EngineLoop.Step(0.03f);
        Assert.True(Shows(item, "Lock"));
        Assert.False(Shows(item, "GetFree"));
    }

    [Fact]
    public void ManagerPushesSharedStateToManagedItems()
    {
        PlayerPrefs.SetInt("HouseLevel", 3);
        LockObject item = Item("sticker_bow", true);
        WJUtils.TestRewardVideoReady = true;
        // With a reward video ready, the manager is expected to show GetFree on the managed item
        // in place of Lock.
        Run(0.1f);
        Assert.True(Shows(item, "GetFree"));
        Assert.False(Shows(item, "Lock"));
    }

    [Fact]
    public void StateRules()
    {
        PlayerPrefs.SetInt("HouseLevel", 3);
        LockObject getFree = Item("sticker_bow", false);
        // With HouseLevel 3 and nothing bought, both keys are IapLock. A ready video moves
        // sticker_bow to GetFree, and its getfree_ flag in PlayerPrefs (read by IsGetFreeUnlocked)
        // moves it on to Unlock.
        Assert.Equal(LockObject.State.IapLock, State(getFree));
        Assert.Equal(LockObject.State.IapLock, State(Item("sticker_crown", false)));
        WJUtils.TestRewardVideoReady = true;
        Assert.Equal(LockObject.State.GetFree, State(getFree));
        PlayerPrefs.SetInt("getfree_sticker_bow", 1);
        Assert.Equal(LockObject.State.Unlock, State(getFree));

        // Once iap.getall is owned, sticker_crown, an empty key and sticker_star are all expected
        // to be Unlock.
        WJUtils.TestMarkPurchased("iap.getall");
        Assert.Equal(LockObject.State.Unlock, State(Item("sticker_crown", false)));
        Assert.Equal(LockObject.State.Unlock, State(Item("", false)));
        Assert.Equal(LockObject.State.Unlock, State(Item("sticker_star", false)));
        // At HouseLevel 1, sticker_crown is expected to be LevelLock despite iap.getall, and after
        // a frame its level/num label should read 2.
        PlayerPrefs.SetInt("HouseLevel", 1);
        LockObject levelLocked = Item("sticker_crown", false);
        Assert.Equal(LockObject.State.LevelLock, State(levelLocked));
        EngineLoop.Step(0.03f);
        Assert.Equal("2", levelLocked.transform.Find("level/num").GetComponent<UILabel>().text);
    }

    /// <summary>
    /// Calls SetState directly, so the state can be read at once without stepping a frame.
    /// </summary>
    static LockObject.State State(LockObject item)
    {
        item.SetState();
        return item.mCurState;
    }

    [Fact]
    public void ParticlesOnlyOnTheChangeIntoUnlock()
    {
        // The key starts as sticker_star and then changes to sticker_crown with iap.items bought.
        // SetState then runs twice with frames between the calls. Item made four children, so a
        // fifth child, item_unlock, proves that exactly one effect was added.
        PlayerPrefs.SetInt("HouseLevel", 2);
        LockObject item = Item("sticker_crown", false);
        item.GetFreeKey = "sticker_star";
        Run(0.1f);
        item.GetFreeKey = "sticker_crown";
        WJUtils.TestMarkPurchased("iap.items");
        item.SetState();
        Run(0.1f);
        item.SetState();
        Run(0.1f);
        Assert.Equal(5, item.transform.childCount);
        Assert.Equal("item_unlock", item.transform.GetChild(4).name);
    }

    [Fact]
    public void NewBadgeShowsUntilSetItemOld()
    {
        // At HouseLevel 2, sticker_crown shows new and sticker_heart does not. SetItemOld hides
        // the badge, must not throw on an item without a new child, and keeps the badge hidden on
        // a later item with the same key.
        PlayerPrefs.SetInt("HouseLevel", 2);
        LockObject item = Item("sticker_crown", false);
        LockObject levelOne = Item("sticker_heart", false);
        LockObject noLevel = Item("sticker_crown", false, false);
        Run(0.1f);
        Assert.True(Shows(item, "new"));
        Assert.False(Shows(levelOne, "new"));
        item.SetItemOld();
        noLevel.SetItemOld();
        Assert.False(Shows(item, "new"));
        Run(0.1f);
        Assert.False(Shows(Item("sticker_crown", false), "new"));
    }
}
