using System;
using UnityEngine;

/// <summary>
/// The snapshot window. Its close button raises OnClickClose, after which the window hides.
/// </summary>
public class Snapshot : MonoBehaviour
{
    public event Action OnClickClose;

    protected virtual void Awake()
    {
        WJUtils.FindComponent<UIButton>(gameObject, "Close").onClick.Add(new EventDelegate(this, "OnClickCloseButton"));
    }

    void OnClickCloseButton()
    {
        if (OnClickClose != null)
            OnClickClose();
        gameObject.SetActive(false);
    }
}
