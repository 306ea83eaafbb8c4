using UnityEngine;

/// <summary>
/// Collects changes: Dirty marks the object, and once a frame a dirty active object refreshes.
/// </summary>
public class DirtyObject : MonoBehaviour
{
    bool mIsDirty;

    public void Dirty()
    {
        mIsDirty = true;
    }

    protected virtual void OnDoRefresh()
    {
    }

    void LateUpdate()
    {
        if (mIsDirty)
        {
            mIsDirty = false;
            OnDoRefresh();
        }
    }
}
