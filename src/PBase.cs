/*
 * Abstract page controller that every scene's script derives from, driven by the page number the
 * subclass returns. On Awake it builds shared NGUI pieces under "UI Root": snapshot panel,
 * watermark, a full-screen touch-blocking event mask, a popup or back/camera menu, and a next
 * button. Which pieces a page gets depends on that page number. On Start it shows or hides ads,
 * starts polling timers that move anchors around the ad and detect the end of loading, and plays
 * the page's music. The end of loading triggers OnFinishLoading and its analytics. Store and
 * reward events are subscribed in SuperAwake and removed in SuperDestroy, so overrides of either
 * must call base.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public abstract class PBase : MonoBehaviour
{
	//GameMenu
	protected Snapshot mSnapshot;
	/// <summary>
	/// Watermark layout object kept inactive except while a capture is being composed; it is passed
	/// to AppendWatermarkTemplate.
	/// </summary>
	protected GameObject mSnapshotWaterMark;

	/// <summary>
	/// Input blocker: while its GameObject is active, its huge trigger collider sits above
	/// everything and swallows touches; SetSceneTouchEnable toggles it inversely.
	/// </summary>
	protected UIPanel mEventMask;
	
	/// <summary>
	/// Holds either the PopupMenu (P101) or the back/camera menu from CreateGameMenu; each re-init
	/// destroys the previous one so only one exists.
	/// </summary>
	protected GameObject mGameMenu;
	/// <summary>
	/// Set to Bottom here only for P102; AutoInitTopAnchor reads it, so any other value must be in
	/// place before SuperAwake reaches that call.
	/// </summary>
	protected Common.AdsPosition mAdPos;
	/// <summary>
	/// The anchor whose pixelOffset.y OnCheckAdTimer compares with the ad height to decide whether
	/// anchors still need moving.
	/// </summary>
	protected UIAnchor mAdsReferenceAnchor;
	
	protected GameObject mNextBtn;
	
	/// <summary>
	/// Cleared only for P201 in SuperStart; it gates every later ShowAds and the re-show after a
	/// snapshot closes.
	/// </summary>
	private bool mNeedShowAds = true;
	
	/// <summary>
	/// Nearly every branch in this class keys off this value, so a subclass must return a stable
	/// page number from Awake onward.
	/// </summary>
	protected abstract PageNumber GetPageNum ();

	void Awake ()
	{
		// The camera rect is set before anything else reads Camera.main.rect, which DoSnapshot
		// later uses to clip letterboxed captures.
		CandyUtils.SetCameraRect ();
		
		//游戏入口初始化FPS计数器
		if (GameObject.Find ("FPS Counter") && !Camera.main.gameObject.GetComponent<GUILayer> ()) {
			Camera.main.gameObject.AddComponent<GUILayer> ();
		}
		
		Common.SetGetFreeType1 ();
			
		//有些子类的内容要延后初始化，把初始化放到这个函数里
		this.SuperAwake ();
	}
	
	void Start ()
	{
		SuperStart ();
	}
	
	void OnDestroy ()
	{
		SuperDestroy ();
	}

	/// <summary>
	/// Menu selection by page: P101 gets the popup menu; P104–P106 get only the next button; P201
	/// and P107 get neither; every other page gets BackAndCamera plus the next button. P201 also
	/// skips the snapshot objects.
	/// </summary>
	protected virtual void SuperAwake ()
	{	
		CloseTheMultiTouch ();

		if (GetPageNum () != PageNumber.P201) {
			AutoInitSnapShot ();
			AutoInitSnapShotWatermark ();
		}
		if (GetPageNum () == PageNumber.P101) {
			AutoInitGameMenu ();
		} else if (GetPageNum () != PageNumber.P201 && GetPageNum () != PageNumber.P107) { //home,shoppingmall
			if (GetPageNum () == PageNumber.P104 || GetPageNum () == PageNumber.P105 || GetPageNum () == PageNumber.P106) {
				AutoInitNextButton ();
			} else {
				CreateGameMenu ("UI/GeneralUI/Prefabs/BackAndCamera");
				AutoInitNextButton ();
			}
		}
		// This must come before AutoInitTopAnchor, which picks Screen_Bottom or Screen_Top from
		// mAdPos.
		if (GetPageNum () == PageNumber.P102) {
			mAdPos = Common.AdsPosition.Bottom;
		}
		
		// The mask is created active, so touches stay blocked until OnIsLoadingCheck sees loading
		// finish and hides it.
		AutoInitEventMask ();
		AutoInitTopAnchor ();
		
		// Static events outlive this page, so SuperDestroy removes these same handlers.
		WJUtils.OnGetFreeRewardVideoClose += this.OnNotityGetFree;
		Store.OnStorePurchasedCallback += this.OnNotityPurchased;
	}
	
	protected virtual void SuperStart ()
	{
		if (GetPageNum () == PageNumber.P201) {
			mNeedShowAds = false;
		}
		if (mNeedShowAds) {
			Common.ShowAds (mAdPos);
		} else {
			WJUtils.HideAds ();
		}

		//把所有轮询，放到1/10秒倒计时里，避免每个.update()都挂在进程里，有些轮询按设计并不是6秒6次
		this.InvokeRepeating ("OnCheckAdTimer", 0.1f, 0.25f); //6秒24次
		this.InvokeRepeating ("OnIsLoadingCheck", 0.1f, 0.1f);

		//GameMenu放到256Layer层，不正确的nearfarClipPlane，会造成Layer256被剔除，导致GameMenu消失
		UICamera.mainCamera.nearClipPlane = -10.0f;
		UICamera.mainCamera.farClipPlane = 10.0f;
		
		PlayBackgroundMusic ();
	}
	
	/// <summary>
	/// Runs once, from OnIsLoadingCheck; overrides should call base or the entry analytics are
	/// skipped.
	/// </summary>
	protected virtual void OnFinishLoading ()
	{
		UmengGameIn ();
	}
	
	protected virtual void SuperDestroy ()
	{
		Store.OnStorePurchasedCallback -= this.OnNotityPurchased;
		
		WJUtils.OnGetFreeRewardVideoClose -= this.OnNotityGetFree;
		
		// KillAll is global: every running tween in the app is stopped, not completed, including
		// ones owned by other objects.
		DOTween.KillAll (false);
		
		WJSound2D.StopAllEffect ();
	}
	
	protected void AutoInitTopAnchor ()
	{
		// Top ads move the top anchors, so the reference is Screen_Top; every other position uses
		// Screen_Bottom.
		mAdsReferenceAnchor = GameObject
			.Find (mAdPos == Common.AdsPosition.Top ? "UI Root/Screen_Top" : "UI Root/Screen_Bottom")
                                		.GetComponent<UIAnchor> ();
	}
	
	protected void AutoInitEventMask ()
	{
		if (mEventMask != null) {
			GameObject.Destroy (mEventMask);
		}
		
		// Depth 9999 on both the panel and the widget keeps the mask above other panels, and the
		// 9999×9999 trigger collider covers any screen size.
		mEventMask = NGUITools.AddChild<UIPanel> (GameObject.Find ("UI Root"));
		mEventMask.name = "Event Mask";
		mEventMask.depth = 9999;
		mEventMask.gameObject.SetActive (true);
		
		UIWidget childWidget = NGUITools.AddChild<UIWidget> (mEventMask.gameObject);
		childWidget.gameObject.AddComponent<BoxCollider2D> ().size = new Vector3 (9999, 9999);
		childWidget.gameObject.GetComponent<BoxCollider2D> ().isTrigger = true;
		childWidget.depth = 9999;
	}
	
	
	//GameMenu
	protected void AutoInitGameMenu ()
	{
		// The popup's photo and home events are routed to this page's handlers.
		if (mGameMenu != null) {
			GameObject.Destroy (mGameMenu);
		}
		
		mGameMenu = NGUITools.AddChild (GameObject.Find ("UI Root"),
			Resources.Load ("UI/GeneralUI/Prefabs/PopupMenu") as GameObject);
		mGameMenu.name = "GameMenu";
		
		PopupMenu popMenu = mGameMenu.GetComponent<PopupMenu> ();
		popMenu.OnClickTakePhoto += this.OnClickTakePhoto;
		popMenu.OnClickGoHome += this.OnClickGohome;
	}
	
	protected void AutoInitSnapShot ()
	{
		// The panel is created hidden; its close event leads to OnNotifySnapshotClose. The
		// capture-flash object used by CaptureFlash is created alongside it.
		if (mSnapshot != null) {
			GameObject.Destroy (mSnapshot.gameObject);
		}
		
		GameObject snap = NGUITools.AddChild (GameObject.Find ("UI Root"), Resources.Load ("UI/GeneralUI/Prefabs/Snapshot") as GameObject);
		snap.name = "Snapshot";
		mSnapshot = snap.GetComponent<Snapshot> ();
		mSnapshot.OnClickClose += this.OnSnapshotClickClose;
		snap.SetActive (false);
		
		captureFlash = NGUITools.AddChild (GameObject.Find ("UI Root"), Resources.Load ("UI/GeneralUI/Prefabs/CaptureFlash") as GameObject);
	}

	/// <summary>
	/// The watermark stays inactive; its anchor is bound to the UI camera and its icon gets the
	/// language-specific app icon, resized pixel-perfect.
	/// </summary>
	protected void AutoInitSnapShotWatermark ()
	{
		if (mSnapshotWaterMark != null) {
			GameObject.Destroy (mSnapshotWaterMark.gameObject);
		}

		string path = "UI/GeneralUI/Prefabs/SnapshotWaterMark";
		
		mSnapshotWaterMark = NGUITools.AddChild (GameObject.Find ("UI Root"), Resources.Load (path) as GameObject);
		mSnapshotWaterMark.name = "SnapshotWaterMark";
		mSnapshotWaterMark.SetActive (false);
		UIAnchor anchor = CandyUtils.FindGameObject (mSnapshotWaterMark, "WatermarkAnc").GetComponent<UIAnchor> ();
		anchor.uiCamera = UICamera.mainCamera;
		GameObject wmIcon = WJUtils.FindGameObjectByNameInAllChildren (mSnapshotWaterMark, "WatermarkIcon");
		wmIcon.GetComponent<UISprite> ().spriteName = CandyUtils.GetSpriteNameByLang ("appIcon");
		wmIcon.GetComponent<UISprite> ().MakePixelPerfect ();
	}
	
	/// <summary>
	/// The button is parented under Screen_TopRight but keeps the prefab's own local position,
	/// which is saved as the target ShowNextBtn slides back to.
	/// </summary>
	protected void AutoInitNextButton ()
	{
		if (mNextBtn != null) {
			GameObject.Destroy (mNextBtn);
		}
		
		string path = "UI/GeneralUI/Prefabs/NextBtn";
		
		GameObject next = Resources.Load (path) as GameObject;
		mNextBtn = NGUITools.AddChild (GameObject.Find ("UI Root/Screen_TopRight"), next);
		//每个关卡编辑好TopRight的NextButton，把NextButton在Prefabs/NextBtn的transform值记在自己
		//记录这个点用来动画新创建的NextButton
		mNextBtn.transform.localPosition = next.transform.localPosition;
		
		Transform nextForClick = mNextBtn.transform.Find ("Next");
		// The handler is bound by method name, so renaming OnClickNextButton silently breaks the
		// click.
		nextForClick.GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnClickNextButton"));
		
		DataManagerShortcuts.SaveCurrentLocalPosition (mNextBtn);
		
		mNextBtn.SetActive (false);
	}
	
	private GameObject captureFlash;
	
	/// <summary>
	/// All three keys are ignored while a scene is loading. Escape on P201 calls native action 16,
	/// on P101 goes home, does nothing on P107, and goes back everywhere else. F5 reloads the
	/// current page's scene.
	/// </summary>
	void LateUpdate ()
	{
		if (Input.GetKeyUp (KeyCode.Escape) && !LoadingScene.IsLoading) {
			if (GetPageNum () == PageNumber.P201) {
				WJUtils.CallAction_Void (16, string.Empty);
			} else if (GetPageNum () == PageNumber.P101) {
				OnClickGohome ();
			} else if (GetPageNum () != PageNumber.P107) { //shoppingmall
				OnClickGoback ();
			}
					
		}
		
		//加载下一个主要场景F5
		if (Input.GetKeyUp (KeyCode.F5)
				&& !LoadingScene.IsLoading) {
			LoadingScene.GotoScene (Singleton<GameManager>.Instance.GetSceneName (GetPageNum ()), "Loading2", 1.0f);
		}
		
		//GameMenu F1
		if (Input.GetKeyUp (KeyCode.F1)
				&& !LoadingScene.IsLoading) {
			TestGameMenu.ShowDialog ();
		}
	}

	/// <summary>
	/// The flag is true while the anchor offset has not reached its target for the current ad
	/// state. Example, bottom ad 100 px tall and visible: offset 40 &lt; 99 starts AdsUpdate;
	/// offset 100 stops it. With the ad hidden, offset 50 &gt; 1 starts it until the offset falls
	/// to 1 or below. Top uses the same logic with negative offsets.
	/// </summary>
	protected void OnCheckAdTimer ()
	{
		float adReferenceAnchorOffsetY = mAdsReferenceAnchor.pixelOffset.y;
		bool flag;
	
		if (mAdPos == Common.AdsPosition.Top) {
			flag = (adReferenceAnchorOffsetY > (-Common.GetAdsRealSize ().y + 1.0f) && Common.IsAdsReallyVisible ())
								|| (adReferenceAnchorOffsetY < -1.0f && !Common.IsAdsReallyVisible ());
		} else {
			flag = (adReferenceAnchorOffsetY < (Common.GetAdsRealSize ().y - 1.0f) && Common.IsAdsReallyVisible ())
								|| (adReferenceAnchorOffsetY > 1.0f && !Common.IsAdsReallyVisible ());
		}
		
		if (flag) {
			// The IsInvoking guards keep exactly one 0.03 s AdsUpdate repeat at most, instead of
			// stacking one per check.
			if (!IsInvoking ("AdsUpdate")) {
				InvokeRepeating ("AdsUpdate", 0.03f, 0.03f);
			}
		} else {
			if (IsInvoking ("AdsUpdate")) {
				CancelInvoke ("AdsUpdate");
			}
		}
	}
	
	/// <summary>
	/// Hides the mask and fires OnFinishLoading exactly once, at the first tick after loading ends.
	/// </summary>
	protected void OnIsLoadingCheck ()
	{
		if (!LoadingScene.IsLoading) {
			if (mEventMask) {
				mEventMask.gameObject.SetActive (false);
			}
			CancelInvoke ("OnIsLoadingCheck");
			OnFinishLoading ();
		}
	}
	
	protected void AdsUpdate ()
	{
		// Only anchors on the ad's side are shifted; with top ads the GameMenu is included too.
		if (mAdPos == Common.AdsPosition.Top) {
			string[] subGoNames = {"GameMenu", "Screen_Top", "Screen_TopRight", "Screen_TopLeft"};
			Common.SetUIAnchorOffsetByAds (subGoNames);
		} else {
			string[] subGoNames = {"Screen_Bottom", "Screen_BottomRight", "Screen_BottomLeft"};
			Common.SetUIAnchorOffsetByAds (subGoNames);
		}
	}
	
	protected void OnClickTakePhoto ()
	{
		DoSnapshot ();
		
		// Touch stays blocked once the capture starts.
		SetSceneTouchEnable (false);
	}
	
	protected void OnSnapshotClickClose ()
	{
		OnNotifySnapshotClose ();
	}
	
	protected void OnClickGohome ()
	{
		// A 0.5 s debounce under the key "gohome" stops double taps from starting two loads. P102
		// returns to P101; every other page goes to P201.
		if (WJUtils.CanClick ("gohome", 0.5f)) {
			Common.PlaySoundEffect ("Common:button");

			if (GetPageNum () == PageNumber.P102) {
				GotoScene (Singleton<GameManager>.Instance.GetSceneName (PageNumber.P101), "Loading2");
			} else {
				GotoScene (Singleton<GameManager>.Instance.GetSceneName (PageNumber.P201), "Loading2");
			}
		}
	}
	
	//next button in right-top
	protected virtual void OnClickNextButton ()
	{
		// Overrides should call base so the button hides and the click sound plays.
		HideNextBtn ();
		Common.PlaySoundEffect ("Common:button");
	}
	
	public virtual void ShowNextBtn ()
	{
		// The button only animates if it exists and is hidden. It starts 200 units above its saved
		// spot and slides back over 0.3 s with OutBack. Its collider stays disabled until
		// OnComplete, so it cannot be tapped mid-slide.
		if (mNextBtn && !mNextBtn.activeSelf) {
			WJUtils.FindComponent<BoxCollider2D>(mNextBtn, "Next").enabled = false;
			mNextBtn.SetActive (true);
			mNextBtn.transform.localPosition += new Vector3 (0.0f, 200.0f, 0.0f);
			mNextBtn.transform.DOLocalMove (DataManagerShortcuts.GetSavedLocalPositon (mNextBtn), 0.3f)
				.SetEase (Ease.OutBack)
				.OnComplete (() => {
					WJUtils.FindComponent<BoxCollider2D> (mNextBtn, "Next").enabled = true;
				});
		}
	}
	
	public virtual void HideNextBtn ()
	{
		if (mNextBtn && mNextBtn.activeSelf) {
			// Killing the tween first means a pending slide's OnComplete cannot re-enable the
			// collider after hiding.
			mNextBtn.transform.DOKill ();
			mNextBtn.SetActive (false);
			WJUtils.FindComponent<BoxCollider2D> (mNextBtn, "Next").enabled = false;
		}
	}
	
	/// <summary>
	/// Ads, the AdsMask, touch and the menu are removed from the screen before capture. Touch and
	/// the AdsMask come back in OnNotifySnapshotAfter; ads and the menu only on close.
	/// </summary>
	protected virtual void OnNotifySnapshotBefore ()
	{
		HideAds ();
		
		GameObject AdsMask = WJUtils
			.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "AdsMask");
		if (AdsMask != null) {
			AdsMask.SetActive (false);
		}
		
		SetSceneTouchEnable (false);
		
		if (mGameMenu) {
			mGameMenu.SetActive (false);
		}
	}
	
	protected virtual void OnNotifySnapshotAfter ()
	{
		GameObject AdsMask = WJUtils
			.FindGameObjectByNameInAllChildren (GameObject.Find ("UI Root"), "AdsMask");
		if (AdsMask != null) {
			AdsMask.SetActive (true);
		}
		
		SetSceneTouchEnable (true);
	}
	
	/// <summary>
	/// Frees the last screenshot, re-shows ads at their last position if this page allows ads, and
	/// restores the menu hidden before capture.
	/// </summary>
	protected virtual void OnNotifySnapshotClose ()
	{
		WJUtils.ReleaseLastScreenshot ();
		
		if (mNeedShowAds) {
			Common.ShowAdsLastPos ();
		}
		
		Common.ShowChartBoost (true);
		
		if (mGameMenu) {
			mGameMenu.SetActive (true);
		}
	}
	
	/// <summary>
	/// Hook for subclasses; it is invoked from the store's static purchase event subscribed in
	/// SuperAwake.
	/// </summary>
	protected virtual void OnNotityPurchased ()
	{
	}
	
	/// <summary>
	/// Hook for subclasses, called when the reward video closes, with the lock key and reward
	/// value.
	/// </summary>
	protected virtual void OnNotityGetFree (string getFreeLockKey, int rewarded)
	{
	}
	
	public PageNumber GetPageNumPublic ()
	{
		return GetPageNum ();
	}
	
	public string QueryCurrentPage ()
	{
		return GetPageNum ().ToString ();
	}
	
	protected virtual void CreateGameMenu (string prefabName)
	{
		if (mGameMenu != null) {
			GameObject.Destroy (mGameMenu);
		}
		
		// Back and Camera are bound by child name and handler name. The camera button stays
		// visible only on P031 and P015.
		mGameMenu = NGUITools.AddChild (GameObject.Find ("UI Root/Screen_TopLeft"), Resources.Load (prefabName) as GameObject);
		mGameMenu.name = "GameMenu";
		
		WJUtils.FindGameObjectByName (mGameMenu, "Back").GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnClickGoback"));
		WJUtils.FindGameObjectByName (mGameMenu, "Camera").GetComponent<UIButton> ().onClick.Add (new EventDelegate (this, "OnClickTakePhoto"));
		//测试场景处理
		if (GetPageNum () != PageNumber.P031 && GetPageNum () != PageNumber.P015) {
			WJUtils.FindGameObjectByName (mGameMenu, "Camera").SetActive (false);
		}
	}
	
	public void SetSceneTouchEnable (bool enable)
	{
		// Inverted on purpose: enable=true deactivates the mask. mEventMask must already exist
		// from SuperAwake.
		mEventMask.gameObject.SetActive (!enable);
	}
	
	// SnapShot（截图@桥接到native）
	protected virtual void DoSnapshot ()
	{
		// Sequence: hide overlays, play the shutter, capture Camera.main, copy the pixels into
		// GameManager's own texture, then compose the watermark. Its callback clips and shows the
		// result.
		OnNotifySnapshotBefore ();
		
		WJSound2D.PlayEffectOneShot ("camera", 1.0f);
		
		// Every bit is set except the UI layer's. If UI is layer 5, this is ~32.
		int excludeLayer = ~(1 << LayerMask.NameToLayer ("UI"));
		
		//直接截出伸展camera，包含camrect底色
		Texture2D tex2d = WJUtils.CaptureScreen (Camera.main, false, excludeLayer);

		// A fresh mipmap-free texture of the same size and format gets the pixels, so the stored
		// copy is independent of the capture texture.
		Singleton<GameManager>.Instance.lastSnapShotNoWatermark =
			new Texture2D (tex2d.width, tex2d.height, tex2d.format, false);
			
		Color[] c = tex2d.GetPixels ();
		Singleton<GameManager>.Instance.lastSnapShotNoWatermark.SetPixels (c);
		Singleton<GameManager>.Instance.lastSnapShotNoWatermark.Apply ();

		WJUtils.AppendWatermarkTemplate (mSnapshotWaterMark, (Texture2D tex2d2) => {
			OnNotifySnapshotAfter ();
			
			Rect customCamRect = Camera.main.rect;
			// Runs only for a letterboxed camera. Rect x 0.125 and width 0.75 on a 1280 px screen
			// give bounds x=160, width=960, full height.
			if (customCamRect.width != 1) {
				Rect bouns = new Rect (Screen.width * customCamRect.x, 0, Screen.width * customCamRect.width, Screen.height);
				tex2d = WJUtils.ClipCaptureScreenTexture ((int)bouns.x, (int)bouns.y, (int)bouns.width, (int)bouns.height);
			}
				
			Singleton<GameManager>.Instance.lastSnapShotNoWatermark = CandyUtils.ClipCaptureTexture (Singleton<GameManager>.Instance.lastSnapShotNoWatermark);

			LBSnapshot.Current.ShowSnapshot (Singleton<GameManager>.Instance.lastSnapShotNoWatermark);
			
			mSnapshotWaterMark.SetActive (false);
			
			WJUtils.UmengEvent ("useCamera");
		}, 0.1f);
	}
	
	protected void CaptureFlash ()
	{
		// The flash fades from 0 to 1 and back to 0 over 0.2 s in total.
		var sp = captureFlash.GetComponent<UISprite> ();
		sp.alpha = 0;
		
		var sq = DOTween.Sequence ();
		sq.Append (DOTween.ToAlpha (() => sp.color, x => sp.color = x, 1, 0.1f));
		sq.Append (DOTween.ToAlpha (() => sp.color, x => sp.color = x, 0, 0.1f));
	}
	
	protected void ShowAds ()
	{
		if (mNeedShowAds) {
			Common.ShowAds (mAdPos);
		}
	}
	
	protected void HideAds ()
	{
		WJUtils.HideAds ();
	}
	
	protected void OpenTheMultiTouch ()
	{
		// Only UICameras existing at call time are changed; cameras created later keep their own
		// setting.
		UICamera[] cams = GameObject.FindObjectsOfType<UICamera> ();
		for (int i = 0; i < cams.Length; ++i) {
			cams [i].allowMultiTouch = true;
		}
	}
	
	protected void CloseTheMultiTouch ()
	{
		UICamera[] cams = GameObject.FindObjectsOfType<UICamera> ();
		for (int i = 0; i < cams.Length; ++i) {
			cams [i].allowMultiTouch = false;
		}
	}
	
	public void GotoScene (string sceneName, string loadingSceneName = "Loading2")
	{
		// Touch is blocked after the load starts and stays blocked until the scene is replaced.
		HideAds ();
		
		LoadingScene.GotoScene (sceneName, loadingSceneName, 1.0f);
		
		SetSceneTouchEnable (false);
	}
	
	protected virtual void OnClickGoback ()
	{
		// Same 0.5 s debounce as going home, under its own key. P031, P013–P015 and P102 return to
		// P101 without touching game state. Other pages mark the current game Delete, then go to
		// P102 for Adventure or to P101 otherwise.
		if (WJUtils.CanClick ("back", 0.5f)) {
			Common.PlaySoundEffect ("Common:button");

			if (GetPageNum () == PageNumber.P031
							|| GetPageNum () == PageNumber.P013
							|| GetPageNum () == PageNumber.P014
							|| GetPageNum () == PageNumber.P015
							|| GetPageNum () == PageNumber.P102) {
				//do not record history
				GotoScene (Singleton<GameManager>.Instance.GetSceneName (PageNumber.P101), "Loading2");
			} else {
				Singleton<GameManager>.Instance.GetGameInfo ().gameStatus = GameManager.GameStatus.Delete;
				if (Singleton<GameManager>.Instance.GetGameInfo ().gameType == GameManager.GameType.Adventure) {
					GotoScene (Singleton<GameManager>.Instance.GetSceneName (PageNumber.P102), "Loading2");
				} else {	//Quiz
					GotoScene (Singleton<GameManager>.Instance.GetSceneName (PageNumber.P101), "Loading2");
				}
			}
			
		}
	}
	
	/* === Games Lock ======================================== */
	protected void CheckGameLock ()
	{
		// Locked pages open their group's mini store, and closing the store re-runs this check, so
		// it repeats until the page is free. A locked page outside the three groups gets no store,
		// and GameRealStart is not called.
		PageNumber num = GetPageNum ();
		
		if (!Singleton<GameManager>.Instance.IsGameFree (GetPageNum ())) {
			Store store = null;
			if (num == PageNumber.P005 || num == PageNumber.P006) {
				store = Store.ShowMiniStore (Store.StoreKey [Store.StoreType.Clean]);
			} else if (num == PageNumber.P009 || num == PageNumber.P010) {
				store = Store.ShowMiniStore (Store.StoreKey [Store.StoreType.Run]);
			} else if (num == PageNumber.P011 || num == PageNumber.P012 || num == PageNumber.P011_1 || num == PageNumber.P012_1) {
				store = Store.ShowMiniStore (Store.StoreKey [Store.StoreType.Bubble]);
			}
			
			if (store != null) {
				store.SetStoreCloseEnd (() => {
					CheckGameLock ();
				});
			}
		} else {
			GameRealStart ();
		}
	}
	
	protected virtual void GameRealStart ()
	{	
	}

	/* === Umeng ======================================== */
	private void UmengGameIn ()
	{
		// Counts only when arriving from P101 or P102, for pages ≤P015, P031 or ≥P202 by enum
		// order. Pack pages and free pages log different events; a page that is not free logs
		// nothing but still increments gameInCount.
		PageNumber num = GetPageNum ();
		if (Singleton<GameManager>.Instance.PrevPageNumber == PageNumber.P101 || Singleton<GameManager>.Instance.PrevPageNumber == PageNumber.P102) {
			if (num <= PageNumber.P015 || num == PageNumber.P031 || num >= PageNumber.P202) {
				//启动
				if (Singleton<GameManager>.Instance.IsGameFree (num)) {
					if (num == PageNumber.P005 || num == PageNumber.P006 || num == PageNumber.P006_1 || num == PageNumber.P009 || num == PageNumber.P010 || num == PageNumber.P010_1 || num == PageNumber.P011 || num == PageNumber.P012 || num == PageNumber.P011_1 || num == PageNumber.P012_1) {
						WJUtils.UmengEvent ("gameIn_pack", Singleton<GameManager>.Instance.GetSceneName (num));
					} else {
						WJUtils.UmengEvent ("gameIn_free", Singleton<GameManager>.Instance.GetSceneName (num));
					}
				}
							
				//总参与次数
				int gameInCount = PlayerPrefs.GetInt ("gameInCount", 0);
				++gameInCount;
				PlayerPrefs.SetInt ("gameInCount", gameInCount);
			}
		}
	}

	public void UmengGameFinish ()
	{
		PageNumber num = GetPageNum ();
		if (num <= PageNumber.P015 || num == PageNumber.P031 || num >= PageNumber.P202) {
			//统计完成的游戏
			if (num == PageNumber.P005 || num == PageNumber.P006 || num == PageNumber.P006_1 || num == PageNumber.P009 || num == PageNumber.P010 || num == PageNumber.P010_1 || num == PageNumber.P011 || num == PageNumber.P012 || num == PageNumber.P011_1 || num == PageNumber.P012_1) {
				WJUtils.UmengEvent ("gameFinish_pack", Singleton<GameManager>.Instance.GetSceneName (num));
			} else {
				WJUtils.UmengEvent ("gameFinish_free", Singleton<GameManager>.Instance.GetSceneName (num));
			}
		}
		//总完成数
		UmengGameFirstFinishDay ();
	}

	/// <summary>
	/// The key is the system date string plus "Passed". The first finish on each new day increments
	/// realDayCount and logs it; a third distinct day logs "day3".
	/// </summary>
	protected void UmengGameFirstFinishDay ()
	{
		string keyDay = WJUtils.GetSystemYMD ();
		keyDay += "Passed";
		if (PlayerPrefs.GetInt (keyDay, 0) == 0) {
			int realDayCount = PlayerPrefs.GetInt ("realDayCount", 0);
			++realDayCount;
			PlayerPrefs.SetInt (keyDay, 1);
			PlayerPrefs.SetInt ("realDayCount", realDayCount);
			WJUtils.UmengEvent ("gameDay", "day" + realDayCount);
		}
	}
	
	protected void UmengGameBack ()
	{
	}

	protected void UmengLevelUp ()
	{
		// A per-level flag in PlayerPrefs makes each house level report at most once.
		int level = Singleton<GameManager>.Instance.GetHouseLevel ();
		if (PlayerPrefs.GetInt ("umenglevel" + level, 0) == 0) {
			PlayerPrefs.SetInt ("umenglevel" + level, 1);
			WJUtils.UmengEvent ("playerlevel", level.ToString ());
		}
	}

	/* === Music ======================================== */
	protected void PlayBackgroundMusic ()
	{
		// Pages not listed get no PlayBackground call.
		PageNumber num = GetPageNum ();
		if (num == PageNumber.P001) {
			Common.PlayBackground ("BGM:bgm1");
		} else if (num == PageNumber.P003) {
			Common.PlayBackground ("BGM:bgm2");
		} else if (num == PageNumber.P007 || num == PageNumber.P011 || num == PageNumber.P011_1) {
			Common.PlayBackground ("BGM:bgm3");
		} else if (num == PageNumber.P013 || num == PageNumber.P014 || num == PageNumber.P015) {
			Common.PlayBackground ("BGM:bgm4");
		} else if (num == PageNumber.P005) {
			Common.PlayBackground ("BGM:bgm6");
		} else if (num == PageNumber.P201 || num == PageNumber.P101 || num == PageNumber.P102) {
			Common.PlayBackground ("BGM:bgm5");
		} else if (num == PageNumber.P002 || num == PageNumber.P004 || num == PageNumber.P006 || num == PageNumber.P008 || num == PageNumber.P012) {
			Common.PlayBackground ("BGM:bgm7");
		}
	}

	/* === Testing ======================================== */
	public bool CheckCanTakePhoto ()
	{
		// True only for non-Adventure game info whose photo has not been taken yet and whose photo
		// page is this page.
		GameManager.GameInfo gameInfo = Singleton<GameManager>.Instance.GetGameInfo ();
		if (gameInfo == null) {
			return false;
		}
		if (gameInfo.gameType == GameManager.GameType.Adventure) {
			//在不同的拍照模式下更换代码
			return false;
		}
		if (gameInfo.isTakePhoto) {
			return false;
		}
		if (gameInfo.takePhotoGameNumber != GetPageNum ()) {
			return false;
		}
		return true;
	}

	public void TakePhotoInGame ()
	{
		// Sets isTakePhoto first, so CheckCanTakePhoto returns false afterwards. The capture
		// matches DoSnapshot but without the shutter sound or preview, and its callback restores
		// ads and the menu itself.
		Debug.Log ("TakePhotoInGame");
		
		GameManager.GameInfo gameInfo = Singleton<GameManager>.Instance.GetGameInfo ();
		if (gameInfo != null) {
			gameInfo.isTakePhoto = true;
		}

		OnNotifySnapshotBefore ();
		
		int excludeLayer = ~(1 << LayerMask.NameToLayer ("UI"));
		
		Texture2D tex2d = WJUtils.CaptureScreen (Camera.main, false, excludeLayer);

		Singleton<GameManager>.Instance.lastSnapShotNoWatermark =
			new Texture2D (tex2d.width, tex2d.height, tex2d.format, false);
			
		Color[] c = tex2d.GetPixels ();
		Singleton<GameManager>.Instance.lastSnapShotNoWatermark.SetPixels (c);
		Singleton<GameManager>.Instance.lastSnapShotNoWatermark.Apply ();

		WJUtils.AppendWatermarkTemplate (mSnapshotWaterMark, (Texture2D tex2d2) => {
			OnNotifySnapshotAfter ();
			
			Rect customCamRect = Camera.main.rect;
			if (customCamRect.width != 1) {
				Rect bouns = new Rect (Screen.width * customCamRect.x, 0, Screen.width * customCamRect.width, Screen.height);
				tex2d = WJUtils.ClipCaptureScreenTexture ((int)bouns.x, (int)bouns.y, (int)bouns.width, (int)bouns.height);
			}
				
			Singleton<GameManager>.Instance.lastSnapShotNoWatermark = CandyUtils.ClipCaptureTexture (Singleton<GameManager>.Instance.lastSnapShotNoWatermark);

			mSnapshotWaterMark.SetActive (false);
			if (mNeedShowAds) {
				Common.ShowAdsLastPos ();
			}
			if (mGameMenu) {
				mGameMenu.SetActive (true);
			}
		}, 0.1f);
	}
	
	public IEnumerator TestTakePhoto ()
	{
		// Test sequence: after 1 s, set three hearts and capture; after another 1 s, load the P021
		// scene additively on top.
		yield return new WaitForSeconds (1.0f);
		Singleton<GameManager>.Instance.TempHeartNum = 3;
		TakePhotoInGame ();
		
		yield return new WaitForSeconds (1.0f);
		SceneManager.LoadSceneAsync (Singleton<GameManager>.Instance.GetSceneName (PageNumber.P021), LoadSceneMode.Additive);
	}

	/* ============================= */
	protected int CaculateGetHeartNumber ()
	{
		// Adventure always earns 1 heart; every other type is scored per page. Game info is read
		// here without a null check.
		GameManager.GameInfo game = Singleton<GameManager>.Instance.GetGameInfo ();
		if (game.gameType == GameManager.GameType.Adventure) {
			return 1;
		} else {
			//Quiz game need caculat
			return CaculateBattleHeartNumber ();
		}
	}
	
	protected virtual int CaculateBattleHeartNumber ()
	{
		// Each case reads the stat its page recorded and zeroes it, so a result counts once. P002
		// with 12 hits scores 2 (over 10, not over 15); P006 with 150 s scores 2. Pages not listed
		// score 1.
		int getNum = 1;
		switch (GetPageNum ()) {
		case PageNumber.P002:
		case PageNumber.P002_1:
			int p001hitNess = Singleton<GameManager>.Instance.P001HitTime;
			Singleton<GameManager>.Instance.P001HitTime = 0;
			if (p001hitNess <= 10) {
				getNum = 3;
			} else if (p001hitNess <= 15) {
				getNum = 2;
			} else {
				getNum = 1;
			}
			break;
		
		case PageNumber.P004:
		case PageNumber.P004_1:
			int p003score = Singleton<GameManager>.Instance.P003Score;
			Singleton<GameManager>.Instance.P003Score = 0;
			if (p003score >= 80) {
				getNum = 3;
			} else if (p003score >= 60) {
				getNum = 2;
			} else {
				getNum = 1;
			}
			break;
		
		case PageNumber.P006:
		case PageNumber.P006_1:
			float p005time = Singleton<GameManager>.Instance.P005Time;
			Singleton<GameManager>.Instance.P005Time = 0.0f;
			if (p005time <= 130.0f) {
				getNum = 3;
			} else if (p005time <= 180.0f) {
				getNum = 2;
			} else {
				getNum = 1;
			}
			break;
		
		case PageNumber.P008:
		case PageNumber.P008_1:
			float p007time = Singleton<GameManager>.Instance.P007FindTime;
			Singleton<GameManager>.Instance.P007FindTime = 0.0f;
			if (p007time <= 100.0f) {
				getNum = 3;
			} else if (p007time <= 130.0f) {
				getNum = 2;
			} else {
				getNum = 1;
			}
			break;
			
		case PageNumber.P010:
		case PageNumber.P010_1:
			int p009hit = Singleton<GameManager>.Instance.P009HitTime;
			Singleton<GameManager>.Instance.P009HitTime = 0;
			if (p009hit <= 15) {
				getNum = 3;
			} else if (p009hit <= 25) {
				getNum = 2;
			} else {
				getNum = 1;
			}
			break;
		
		case PageNumber.P012:
		case PageNumber.P012_1:
			float p011time = Singleton<GameManager>.Instance.P011Time;
			Singleton<GameManager>.Instance.P011Time = 0.0f;
			if (p011time <= 180) {
				getNum = 3;
			} else if (p011time <= 210) {
				getNum = 2;
			} else {
				getNum = 1;
			}
			break;
		}

		return getNum;
	}

	public void FinishGame ()
	{
		GameManager.GameInfo gameInfo = Singleton<GameManager>.Instance.GetGameInfo ();
		// Hearts are computed only once the game list is empty.
		if (gameInfo != null && gameInfo.mGameList.Count == 0) {
			Singleton<GameManager>.Instance.TempHeartNum = CaculateGetHeartNumber ();
		}
		
		Singleton<GameManager>.Instance.LastFinishGameNumber = GetPageNum ();
		
		// Returns to P101 directly; every other page goes on through PlayOrFinishGame.
		if (GetPageNum () == PageNumber.P013
						|| GetPageNum () == PageNumber.P014
						|| GetPageNum () == PageNumber.P015) {//消除游戏比较特殊，不需要经过拍照游戏
			GotoScene (Singleton<GameManager>.Instance.GetSceneName (PageNumber.P101), "Loading2");
			return;
		}
		Singleton<GameManager>.Instance.PlayOrFinishGame ();
	}
}
