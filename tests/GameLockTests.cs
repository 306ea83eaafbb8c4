/*
 * Checks how pack pages and pack-locked items respond to bought products. Loading a locked page
 * opens a mini store whose Buy button goes through billing. Buying is expected to unlock items and
 * start the game, and IsGameFree is expected to follow which products are owned. Purchases are
 * faked with WJUtils.TestMarkPurchased, after which the stub billing reports them as bought;
 * touches go through Program.Touch and time through the engine loop.
 */
using System;
using UnityEngine;
using Xunit;

public class GameLockTests : EngineTest
{
    [Fact]
    public void LockedPackPageOpensItsMiniStore()
    {
        Load(PageNumber.P005);
        Program.Touch("UI Root/MiniStore/Buy", null);
        // Nothing has been marked purchased, so the stub billing prints "unpaid" and hands false
        // to the purchase callback.
        Assert.Equal(1, Count("Billing: buy iap.clean: unpaid"));
        GameObject store = GameObject.Find("UI Root/MiniStore");
        Assert.NotNull(store);
        Program.Touch("UI Root/MiniStore/Close", null);
        // The store object found before Close is destroyed, which Unity's bool conversion reports
        // as false. A MiniStore is still expected under UI Root, and the game must not have
        // started.
        Assert.False(store);
        Assert.NotNull(GameObject.Find("UI Root/MiniStore"));
        Assert.Equal(0, Count("Game start: P005"));
    }

    [Fact]
    public void BuyingThePackTellsTheStoreListenersAndStartsTheGame()
    {
        Load(PageNumber.P011_1);
        PlayerPrefs.SetInt("HouseLevel", 2);
        LockObject item = LockTests.Item("sticker_crown", true);
        WJUtils.TestMarkPurchased("iap.items");
        // At HouseLevel 2, owning iap.items alone is expected to leave this managed item IapLock;
        // Run gives the manager frames to push the state.
        Run(0.1f);
        Assert.Equal(LockObject.State.IapLock, item.mCurState);

        WJUtils.TestMarkPurchased("iap.bubble");
        // iap.bubble is marked first, so the Buy touch finds it bought. The store is expected to
        // close, the item to turn Unlock and the game to start exactly once.
        Program.Touch("UI Root/MiniStore/Buy", null);
        Run(0.1f);
        Assert.Equal(LockObject.State.Unlock, item.mCurState);
        Assert.Null(GameObject.Find("UI Root/MiniStore"));
        Assert.Equal(1, Count("Game start: P011_1"));
    }

    [Fact]
    public void PackPagesAreFreeOnceTheirPackIsBought()
    {
        // Each string lists one pack's pages, split on spaces; products[i] frees packs[i], while
        // the third pack is only checked after iap.getall.
        string[] packs = { "P005 P006 P006_1", "P009 P010 P010_1", "P011 P012 P011_1 P012_1" };
        string[] products = { "iap.clean", "iap.run" };
        Assert.True(Game.IsGameFree(PageNumber.P001) && Game.IsGameFree(PageNumber.P101));
        for (int i = 0; i < 2; i++)
        {
            foreach (string page in packs[i].Split(' '))
                Assert.False(Game.IsGameFree((PageNumber)Enum.Parse(typeof(PageNumber), page)));
            WJUtils.TestMarkPurchased(products[i]);
            foreach (string page in packs[i].Split(' '))
                Assert.True(Game.IsGameFree((PageNumber)Enum.Parse(typeof(PageNumber), page)));
            // P012 belongs to the third pack, so neither of the first two products may free it.
            Assert.False(Game.IsGameFree(PageNumber.P012));
        }
        WJUtils.TestMarkPurchased("iap.getall");
        foreach (string page in packs[2].Split(' '))
            Assert.True(Game.IsGameFree((PageNumber)Enum.Parse(typeof(PageNumber), page)));
    }
}
