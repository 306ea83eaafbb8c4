/*
 * Tracks whether an item is level-locked, unlocked, offered free through a reward video, or locked
 * behind a purchase, and shows the matching child objects. Changing GetFreeKey or IapKey
 * recomputes the lock data and resets the state without a transition. State changes go through
 * SetState, which records the previous state and marks the object dirty. OnDoRefresh then toggles
 * the Lock, GetFree, level and new children, and plays an unlock effect on a transition into
 * Unlock. With isControlByManager set, the object registers with LockObjectManager while enabled,
 * and the manager pushes states to it repeatedly.
 */
using UnityEngine;

public class LockObject : DirtyObject
{
    [HideInInspector]
    public int mUnlockLevel;
    /// <summary>
    /// When true, OnEnable registers with LockObjectManager and OnDisable or OnDestroy unregister,
    /// so the manager polls this object's state.
    /// </summary>
    public bool isControlByManager;

    private string mGetFreeKey = string.Empty;
    private string mIapKey = "Items";

    /// <summary>
    /// Replaced in Awake and again whenever IapKey changes.
    /// </summary>
    private string mPropsKeyStr = StoreTemplate.Tem(new object[] { "Items" }).IapId;
    private string mUnlockAllKeyStr = StoreTemplate.Tem(new object[] { "GetAll" }).IapId;

    public enum State
    {
        Unlock,
        GetFree,
        IapLock,
        LevelLock,
    }

    private State mPreState;
    public State mCurState;

    private GameObject GameLockObject;
    private GameObject GetFreeObject;

    private CandyUtils.LockType mLockType;

    private GameObject mLevelGo;
    private UILabel mLevelNumLbl;

    private GameObject mNewGo;

    /// <summary>
    /// Setting a different key recomputes the lock type and unlock level from the templates, then
    /// calls ResetState; assigning the same key does nothing.
    /// </summary>
    public string GetFreeKey
    {
        get { return mGetFreeKey; }
        set
        {
            if (mGetFreeKey != value)
            {
                mGetFreeKey = value;
                mLockType = CandyUtils.GetLockType(GetFreeKey);
                mUnlockLevel = GetFreeTemplate.Tem(new object[] { GetFreeKey }).unlockLevel;
                ResetState();
            }
        }
    }

    public string IapKey
    {
        get { return mIapKey; }
        set
        {
            if (mIapKey != value)
            {
                mIapKey = value;
                mPropsKeyStr = StoreTemplate.Tem(new object[] { mIapKey }).IapId;
                ResetState();
            }
        }
    }

    /// <summary>
    /// The Lock and GetFree children are required. The level child is optional, and when it exists
    /// its num label and a new badge are expected too.
    /// </summary>
    void Awake()
    {
        GameLockObject = WJUtils.FindGameObjectByName(gameObject, "Lock");
        GameLockObject.SetActive(false);

        GetFreeObject = WJUtils.FindGameObjectByName(gameObject, "GetFree");
        GetFreeObject.SetActive(false);

        mLevelGo = WJUtils.FindGameObjectByName(gameObject, "level");
        if (mLevelGo != null)
        {
            mLevelNumLbl = WJUtils.FindGameObjectByName(mLevelGo, "num").GetComponent<UILabel>();
            mNewGo = WJUtils.FindGameObjectByName(gameObject, "new");
            CandyUtils.SetSpriteNameByLang(mNewGo);
            mNewGo.SetActive(false);
        }

        CandyUtils.SetSpriteNameByLang(GetFreeObject);
        mPropsKeyStr = StoreTemplate.Tem(new object[] { mIapKey }).IapId;
        mUnlockAllKeyStr = StoreTemplate.Tem(new object[] { "GetAll" }).IapId;
    }

    void OnDestroy()
    {
        if (isControlByManager)
        {
            LockObjectManager lockObjectManager = Singleton<LockObjectManager>.Instance;
            if (lockObjectManager)
                lockObjectManager.RemoveLockObject(this);
        }

    }

    void OnEnable()
    {
        if (isControlByManager)
        {
            LockObjectManager lockObjectManager = Singleton<LockObjectManager>.Instance;
            if (lockObjectManager)
                lockObjectManager.AddLockObject(this);
        }
    }

    void OnDisable()
    {
        if (isControlByManager)
        {
            LockObjectManager lockObjectManager = Singleton<LockObjectManager>.Instance;
            if (lockObjectManager)
                lockObjectManager.RemoveLockObject(this);
        }
    }

    /// <summary>
    /// A level lock wins over everything, even a purchase, and an empty key means unlocked. For
    /// GETFREE the checks run in this order: purchase, earlier free unlock, then a ready reward
    /// video gives GetFree, otherwise IapLock. An unmatched lock type counts as Unlock.
    /// </summary>
    State GetLockState()
    {
        if (mUnlockLevel > Singleton<GameManager>.Instance.GetHouseLevel())
            return State.LevelLock;
        if (GetFreeKey == string.Empty)
            return State.Unlock;
        switch (mLockType)
        {
            case CandyUtils.LockType.NONE:
                return State.Unlock;
            case CandyUtils.LockType.IAP:
                if (WJUtils.IsInAppPurchased(mPropsKeyStr, mUnlockAllKeyStr))
                    return State.Unlock;
                else
                    return State.IapLock;
            case CandyUtils.LockType.GETFREE:
                if (WJUtils.IsInAppPurchased(mPropsKeyStr, mUnlockAllKeyStr))
                    return State.Unlock;
                if (WJUtils.IsGetFreeUnlocked(GetFreeKey))
                    return State.Unlock;
                if (WJUtils.IsGetFreeRewardVideoReady(true))
                    return State.GetFree;
                return State.IapLock;
        }
        return State.Unlock;
    }

    /// <summary>
    /// Same decision as GetLockState(), but purchase and video readiness come from the caller, so
    /// the manager can query them once for all objects.
    /// </summary>
    State GetLockState(bool isIapUnlock, bool isVideoReady)
    {
        if (mUnlockLevel > Singleton<GameManager>.Instance.GetHouseLevel())
            return State.LevelLock;
        if (GetFreeKey == string.Empty)
            return State.Unlock;
        switch (mLockType)
        {
            case CandyUtils.LockType.NONE:
                return State.Unlock;
            case CandyUtils.LockType.IAP:
                if (isIapUnlock)
                    return State.Unlock;
                else
                    return State.IapLock;
            case CandyUtils.LockType.GETFREE:
                if (isIapUnlock)
                    return State.Unlock;
                if (WJUtils.IsGetFreeUnlocked(GetFreeKey))
                    return State.Unlock;
                if (isVideoReady)
                    return State.GetFree;
                return State.IapLock;
        }
        return State.Unlock;

    }

    public void SetState()
    {
        SetState(GetLockState());
    }

    public void SetState(bool isIapUnlock, bool isVideoReady)
    {
        SetState(GetLockState(isIapUnlock, isVideoReady));
    }

    /// <summary>
    /// Ignored while inactive in the hierarchy or when the state is unchanged, so Dirty fires only
    /// on a real change; the old state is kept for OnDoRefresh's transition check.
    /// </summary>
    public void SetState(State state)
    {
        if (gameObject.activeInHierarchy && mCurState != state)
        {
            mPreState = mCurState;
            mCurState = state;
            Dirty();
        }
    }

    /// <summary>
    /// Setting both states equal makes the next refresh show the state without the unlock
    /// particles, unlike SetState.
    /// </summary>
    public void ResetState()
    {
        State state = GetLockState();
        mPreState = state;
        mCurState = state;
        Dirty();
    }

    protected override void OnDoRefresh()
    {
        base.OnDoRefresh();
        switch (mCurState)
        {
            case State.LevelLock:
                GameLockObject.SetActive(false);
                GetFreeObject.SetActive(false);
                if (mLevelGo)
                {
                    mLevelGo.SetActive(true);
                    mLevelNumLbl.text = mUnlockLevel.ToString();
                }
                break;
            case State.Unlock:
                GameLockObject.SetActive(false);
                GetFreeObject.SetActive(false);
                // Particles play only on a change into Unlock, e.g. GetFree to Unlock, and not
                // after ResetState.
                if (mPreState != mCurState)
                    CandyUtils.ShowParticles("Particles/item_unlock", gameObject, 0.1f, true);
                break;
            case State.GetFree:
                GameLockObject.SetActive(false);
                GetFreeObject.SetActive(true);
                break;
            case State.IapLock:
                GameLockObject.SetActive(true);
                GetFreeObject.SetActive(false);
                break;
        }

        // Once the level is reached the level label hides. Levels above 1 show the new badge until
        // SetItemOld stores 0 under "is"+GetFreeKey+"New"; the default of 1 means new.
        if (mUnlockLevel > 0 && mCurState != State.LevelLock && mLevelGo)
        {
            if (mUnlockLevel == 1)
                mNewGo.SetActive(false);
            else if (PlayerPrefs.GetInt("is" + mGetFreeKey + "New", 1) == 1)
                mNewGo.SetActive(true);
            mLevelGo.SetActive(false);
        }
    }

    /// <summary>
    /// Persists the seen flag so the badge stays hidden on later refreshes; level-1 items and
    /// level-locked items are skipped.
    /// </summary>
    public void SetItemOld()
    {
        if (mUnlockLevel > 1 && mCurState != State.LevelLock && mNewGo && mNewGo.activeSelf)
        {
            PlayerPrefs.SetInt("is" + mGetFreeKey + "New", 0);
            mNewGo.SetActive(false);
        }
    }
}
