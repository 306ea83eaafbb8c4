using System;
using UnityEngine;

/// <summary>
/// The popup game menu of P101: its camera and home buttons raise OnClickTakePhoto and
/// OnClickGoHome.
/// </summary>
public class PopupMenu : MonoBehaviour
{
    public event Action OnClickTakePhoto;
    public event Action OnClickGoHome;

    void Awake()
    {
        WJUtils.FindComponent<UIButton>(gameObject, "Camera").onClick.Add(new EventDelegate(this, "OnClickCameraButton"));
        WJUtils.FindComponent<UIButton>(gameObject, "Home").onClick.Add(new EventDelegate(this, "OnClickHomeButton"));
    }

    void OnClickCameraButton()
    {
        if (OnClickTakePhoto != null)
            OnClickTakePhoto();
    }

    void OnClickHomeButton()
    {
        if (OnClickGoHome != null)
            OnClickGoHome();
    }
}
