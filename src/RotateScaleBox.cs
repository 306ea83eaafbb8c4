/*
 * Overlays an editing box on a UI widget so the user can drag it, or drag a handle to scale and
 * rotate it around its center. At start the box copies the target's position, rotation, scale and
 * size, and every drag writes the same transform to both box and target. Touching the mask
 * dismisses the box and restores the target's pivot. The close button removes the target with a
 * fade. OnMoveEnd fires when a move or scale gesture ends.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class RotateScaleBox : MonoBehaviour {

    public delegate void EventParams(RotateScaleBox script);


    public GameObject targetGo;
    public bool isMoveToFingerCenter;
    /// <summary>
    /// Bounds for the handle's uniform scale; a gesture outside them leaves the scale unchanged
    /// rather than clamping it.
    /// </summary>
    public float minScale = 0.5f;
    public float maxScale = 1.5f;
    
    private Transform targetTrans;

    private UIWidget targetWidget;
    private UIWidget.Pivot saveTargetPivot;

    private UIWidget boxWidget;
    private Transform scaleBoxTrans;
    private Transform rotateTrans;

    private UIWidget scaleWidget;

    private GameObject closeBtn;

    private GameObject scaleBtn;

    private float lastDegrees;
    private Vector3 startMovePos;
    private Vector3 startTouchPos;

    private Vector2 startBtnScale = Vector2.one;

    public event EventParams OnMoveEnd;

    /// <summary>
    /// Spawns the box prefab as a sibling of the target; targetGo is set here, before Start runs,
    /// because Start reads it.
    /// </summary>
    public static RotateScaleBox CreateRotateScaleBox(GameObject targetGameObject)
    {
        GameObject go = NGUITools.AddChild(targetGameObject.transform.parent.gameObject, Resources.Load("UI/GeneralUI/Prefabs/RotateScaleBox") as GameObject);
        RotateScaleBox script = go.GetComponent<RotateScaleBox>();
        script.targetGo = targetGameObject;
        return script;
    }
    
    protected virtual void Awake()
    {
        
    }

    /// <summary>
    /// Saves the target's scale and rotation, then forces a Center pivot so scaling and rotation
    /// happen around the widget's middle; the saved pivot comes back on a mask touch.
    /// </summary>
    protected virtual void Start()
    {
        targetTrans = targetGo.transform;
        DataManagerShortcuts.SaveCurrentLocalScale(targetGo);
        DataManagerShortcuts.SaveCurrentRotation(targetGo);

        targetWidget = targetGo.GetComponent<UIWidget>();
        saveTargetPivot = targetWidget.pivot;
        targetWidget.pivot = UIWidget.Pivot.Center;

        boxWidget = gameObject.GetComponent<UIWidget>();
        NGUIEventDelegate boxDele = WJUtils.FindGameObjectByName(gameObject, "ScaleBox").AddComponent<NGUIEventDelegate>();
        boxDele.OnTouchBegin += BoxDelegate_OnTouchBegin;

        boxDele.OnMoving += BoxDelegate_OnMoving;
        boxDele.OnTouchEnd += BoxDelegate_OnTouchEnd;
        scaleBoxTrans = WJUtils.FindGameObjectByName(gameObject, "ScaleBox").transform;
        rotateTrans = transform;
        scaleWidget = WJUtils.FindGameObjectByName(gameObject, "ScaleBox").GetComponent<UIWidget>();

        closeBtn = WJUtils.FindGameObjectByName(gameObject, "Close");
        NGUIEventDelegate closeDele = closeBtn.AddComponent<NGUIEventDelegate>();
        closeDele.OnSingleClick += OnClickClose;

        scaleBtn = WJUtils.FindGameObjectByName(gameObject, "Scale");
        NGUIEventDelegate scaleDele = scaleBtn.AddComponent<NGUIEventDelegate>();
        scaleDele.OnTouchBegin += ScaleDelegate_OnTouchBegin;
        scaleDele.OnMoving += ScaleDelegate_OnMoving;
        scaleDele.OnTouchEnd += ScaleDelegate_OnTouchEnd;

        GameObject maskGo = WJUtils.FindGameObjectByName(gameObject, "Mask");
        NGUIEventDelegate maskDele = maskGo.AddComponent<NGUIEventDelegate>();
        maskDele.OnTouchBegin += MaskDelegagte_OnTouchBegin;

        ResetBoxTrans();
    }

    /// <summary>
    /// Dismisses only the box; the target stays and gets its original pivot back.
    /// </summary>
    void MaskDelegagte_OnTouchBegin(NGUIEventDelegate sender)
    {
        targetWidget.pivot = saveTargetPivot;
        Destroy(gameObject);
    }

    public void BoxDelegate_OnTouchBegin(NGUIEventDelegate sender)
    {
        // Finger-center mode tweens box and target to the finger over 0.1 s, killing running
        // tweens so they don't fight; otherwise it records start points for offset dragging.
        if (isMoveToFingerCenter)
        {
            Vector3 tPos = UICamera.mainCamera.ScreenToWorldPoint(sender.PixelLastTouchPos);
            transform.DOKill();
            transform.DOMove(tPos, 0.1f);
            targetTrans.DOKill();
            targetTrans.DOMove(tPos, 0.1f);
        }
        else
        {
            startMovePos = targetTrans.position;
            startTouchPos = sender.PixelTouchBeginPos;
        }
        Common.PlaySoundEffect("Common:01");
    }

    void BoxDelegate_OnMoving(NGUIEventDelegate sender)
    {
        if (isMoveToFingerCenter)
        {
            Vector3 tPos = UICamera.mainCamera.ScreenToWorldPoint(sender.PixelLastTouchPos);
            transform.DOKill();
            targetTrans.DOKill();
            transform.position = tPos;
            targetTrans.position = tPos;
        }
        else
        {
            // Offset drag: a touch moving from world (0,0) to (0.2,0.1) with startMovePos (1,1)
            // puts both at (1.2,1.1), keeping the grab point under the finger.
            Vector3 start = UICamera.mainCamera.ScreenToWorldPoint(startTouchPos);
            Vector3 last = UICamera.mainCamera.ScreenToWorldPoint(sender.PixelLastTouchPos);
            Vector3 off = last - start;
            transform.position = startMovePos + off;
            targetTrans.position = startMovePos + off;
        }
        
    }

    void BoxDelegate_OnTouchEnd(NGUIEventDelegate sender)
    {
        if (OnMoveEnd != null)
            OnMoveEnd(this);

    }

    /// <summary>
    /// Matches the box to the target's size, position, rotation and scale so the handles start on
    /// the widget's outline.
    /// </summary>
    void ResetBoxTrans()
    {
        scaleWidget.width = targetWidget.width;
        scaleWidget.height = targetWidget.height;

        rotateTrans.position = targetTrans.position;
        rotateTrans.rotation = targetTrans.rotation;
        scaleBoxTrans.localScale = targetTrans.localScale;
    }

    void OnClickClose(NGUIEventDelegate sender)
    {
        Remove();
    }

    /// <summary>
    /// Scale and rotation gestures are relative to the values held when the handle was touched.
    /// </summary>
    void ScaleDelegate_OnTouchBegin(NGUIEventDelegate sender)
    {
        startBtnScale = scaleBoxTrans.localScale;
        lastDegrees = rotateTrans.eulerAngles.z;
    }

    void ScaleDelegate_OnMoving(NGUIEventDelegate sender)
    {
        Vector2 pos = scaleBoxTrans.position;
        Vector2 rotatePos = rotateTrans.position;
        Vector2 touchBeginPos = UICamera.mainCamera.ScreenToWorldPoint(sender.PixelTouchBeginPos);
        float distance1 = Vector2.Distance(touchBeginPos, pos);

        Vector2 touchLastPos = UICamera.mainCamera.ScreenToWorldPoint(sender.PixelLastTouchPos);
        float distance2 = Vector2.Distance(touchLastPos, pos);

        // Scale follows the ratio of finger-to-box distances: begin 0.5, now 0.75 and start scale
        // 1 give 1.5, which maxScale still allows.
        float ratio = distance2 / distance1;
        Vector2 targetScale = startBtnScale * ratio;

       
        // Only x is checked and applied to both axes, so the scale stays uniform.
        float scaleRatio = targetScale.x;
        if (scaleRatio < minScale || scaleRatio > maxScale)
        {

        }
        else
        {
            targetTrans.localScale = new Vector3(scaleRatio, scaleRatio, 1);
            scaleBoxTrans.localScale = targetTrans.localScale;
        }


        // Angles of the begin and current touch around the box center; z is zeroed so only the
        // direction in the screen plane counts.
        Vector3 rotatePoint1 = touchLastPos - rotatePos;
        rotatePoint1.z = 0;
        rotatePoint1.Normalize();

        Vector3 rotatePoint2 = touchBeginPos - rotatePos;
        rotatePoint2.z = 0;
        rotatePoint2.Normalize();

        float a1 = Mathf.Atan2(rotatePoint1.y, rotatePoint1.x) * Mathf.Rad2Deg;
        float a2 = Mathf.Atan2(rotatePoint2.y, rotatePoint2.x) * Mathf.Rad2Deg;

        // Equals lastDegrees plus the swept angle plus a full turn: begin at 0°, now at 90° and
        // lastDegrees 0 give 450, the same as 90°.
        float angel = 360 - (a2 - a1) + lastDegrees;

        targetTrans.rotation = Quaternion.Euler(0, 0, angel);
        rotateTrans.rotation = Quaternion.Euler(0, 0, angel);
    }


    void ScaleDelegate_OnTouchEnd(NGUIEventDelegate sender)
    {
        if (OnMoveEnd != null)
            OnMoveEnd(this);
    }

    /// <summary>
    /// Detaches the target's touch handler, fades its sprite to transparent over 0.2 s, then
    /// destroys it; the box is destroyed at once.
    /// </summary>
    public virtual void Remove()
    {
        Destroy(targetGo.GetComponent<NGUIEventDelegate>());
        UISprite sprite = targetGo.GetComponent<UISprite>();
        DOTween.ToAlpha(() => { return sprite.color; },
            x => { sprite.color = x; },
            0, 0.2f).OnComplete(() => NGUITools.Destroy(targetGo));
        Destroy(gameObject);
    }
}
