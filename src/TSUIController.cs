/*
 * Runs the game's UI panels from one scene component. Most methods turn a GameObject assigned in
 * the Inspector on or off. Others decide what the main screen offers (gift box, newcomer offer or
 * an interstitial ad), play a fade overlay, and recolour tagged scene objects with the current
 * theme. Other code reaches it through the lazily found static Instance, and it reads and writes
 * shared static state on GameManager, ShopPanelController and ThemePanelController. ReFreshUI
 * builds level buttons whose click handlers call back into ShowGame, which loads the level and may
 * open a guide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Networking;

public class TSUIController : MonoBehaviour {
    bool faded;

    /// <summary>
    /// Transition system whose prefab wipe direction TransitionCameraStart changes before playing
    /// an out-and-in transition in the same scene.
    /// </summary>
    public Transitioner transitioner;

    public GameObject mainPanel;
    public GameObject levelSelectPanel;

    public GameObject pausePanel;
    public GameObject winPanel;
    public GameObject losePanel;

    public GameObject tipPanel;
    public GameObject confirmPanel;

    public GameObject gamePanel;
    public GameObject sharePanel;
    /// <summary>
    /// Overlay panel used by the camera fade: its children are faded in and out by FadeCameraStart
    /// and FadeCameraOver, and the panel is active only while that runs.
    /// </summary>
    public GameObject translatePanel;
    public GameObject adsPanel;
    public GameObject creditsPanel;
    public GameObject giftBoxPanel;
    public GameObject NewComerPanel;
    public GameObject TimeLimitPanel;

    public GameObject soundPanel;
    public GameObject musicPanel;
    public GameObject languagePanel;
    public GameObject skinPanel;
    public GameObject settingPanel;
    public GameObject optionPropPanel;
    public GameObject shopPanel;
    public GameObject guidePanel;
    public GameObject taskPanel;
    public GameObject ratePanel;
    public GameObject debugColorPanel;
    public GameObject rewardGuidePanel;
    /// <summary>
    /// Container for the level buttons built by ReFreshUI; every child it has is destroyed at the
    /// start of each rebuild.
    /// </summary>
    public GameObject grid;

    public GameObject obj_GoldGroup;
    /// <summary>
    /// Prefab that ReFreshUI copies once per level, with a Text child used both for display and to
    /// decide which level a click opens.
    /// </summary>
    public Button levelBtn;

    public Material BgMaterial;
    /// <summary>
    /// Canvas whose CanvasScaler setting CheckIsPad reads to decide the layout kind.
    /// </summary>
    public Canvas canvas_MainUICanvas;

    /// <summary>
    /// Cache behind Instance; it is public, so code elsewhere may assign it directly and bypass the
    /// lookup.
    /// </summary>
    public static TSUIController s_instance;

    public static TSUIController Instance {
        get {
            if (s_instance == null) {
                // The scene is searched only while the cache is null, so with no TSUIController in
                // the scene the getter returns null and searches again on each access.
                s_instance = FindObjectOfType<TSUIController> ();
            }

            return s_instance;
        }
    }

    /// <summary>
    /// Reports a tablet-style layout when the main canvas scaler matches by height. The float is
    /// cast to int, which truncates: 1.0 gives true, while 0.5 or 0.99 become 0 and give false.
    /// With no canvas assigned the result is false.
    /// </summary>
    public bool CheckIsPad () {
        if (canvas_MainUICanvas) {
            CanvasScaler scaler = canvas_MainUICanvas.gameObject.GetComponent<CanvasScaler> ();
            if ((int)scaler.matchWidthOrHeight == 1) {
                return true;
            } else {
                return false;
            }
        } else {
            return false;
        }

    }

    /// <summary>
    /// Sets the shared transition block time to 0.2 seconds, then starts the overlay fade
    /// coroutine. That time also drives the waits in TransitionCameraStart.
    /// </summary>
    public void FadeCamera (int iChangeDir) {
        Transitioner.Instance._transitionBlockAnimationTime = 0.2f;

        StartCoroutine (FadeCameraStart ());
    }
    /// <summary>
    /// Maps 0 to a right-side wipe, 1 to left, 2 to top and 3 to bottom; any other value leaves the
    /// prefab's current start side as it was. The side is written on the prefab, so it stays in
    /// effect for later transitions too.
    /// </summary>
    IEnumerator TransitionCameraStart (int iChangeDir) {
        if (iChangeDir == 0) {
            transitioner._transitionOrderPrefab.GetComponent<TransitionOrderSideWipe> ()._startSide = TransitionStartSide.Right;
        } else if (iChangeDir == 1) {
            transitioner._transitionOrderPrefab.GetComponent<TransitionOrderSideWipe> ()._startSide = TransitionStartSide.Left;
        } else if (iChangeDir == 2) {
            transitioner._transitionOrderPrefab.GetComponent<TransitionOrderSideWipe> ()._startSide = TransitionStartSide.Top;
        } else if (iChangeDir == 3) {
            transitioner._transitionOrderPrefab.GetComponent<TransitionOrderSideWipe> ()._startSide = TransitionStartSide.Bottom;
        }
        Transitioner.Instance.TransitionOutWithoutChangingScene ();
        // The wait is twice the block animation time plus a small margin. With the 0.2 set by
        // FadeCamera that is 0.5 seconds, long enough for the out transition to finish before the
        // in transition starts.
        yield return new WaitForSeconds (Transitioner.Instance._transitionBlockAnimationTime * 2 + 0.1f);
        Transitioner.Instance.TransitionInWithoutChangingScene ();
        yield return new WaitForSeconds (Transitioner.Instance._transitionBlockAnimationTime * 2);

    }
    /// <summary>
    /// Shows the overlay, fades each child up to full opacity, holds, fades them back out, then
    /// hides the panel. The order matters: the panel must be active before iTween can animate its
    /// children.
    /// </summary>
    IEnumerator FadeCameraStart () {
        translatePanel.SetActive (true);
        foreach (Transform child in translatePanel.transform) {
            iTween.FadeTo (child.gameObject, iTween.Hash ("amount", 1, "time", 0.2f));
            // Yields one frame per child, so the fades start staggered by a frame each rather than
            // all at once.
            yield return 1;
        }
        yield return new WaitForSeconds (0.5f);
        FadeCameraOver ();
        // Waits as long as the 0.2 second fade-out in FadeCameraOver so the children reach
        // transparency before the panel is switched off.
        yield return new WaitForSeconds (0.2f);
        translatePanel.SetActive (false);

    }
    /// <summary>
    /// Starts a 0.2 second fade to zero opacity on every child of the overlay; it does not wait, so
    /// the caller handles the delay before hiding.
    /// </summary>
    void FadeCameraOver () {
        foreach (Transform child in translatePanel.transform) {
            iTween.FadeTo (child.gameObject, iTween.Hash ("amount", 0, "time", 0.2f));
        }
    }

    public void ShowMenuMode () {

        levelSelectPanel.SetActive (false);
        mainPanel.SetActive (false);
        gamePanel.SetActive (false);
    }

    public void ShowLevelSelect (int iLevel) {
        levelSelectPanel.SetActive (true);
        mainPanel.SetActive (false);
        gamePanel.SetActive (false);
    }

    public void ShowRewardGuide () {
        rewardGuidePanel.SetActive (true);
    }

    public void ShowDebugColor () {
        debugColorPanel.SetActive (true);
    }

    public void HideDebugColor () {
        debugColorPanel.SetActive (false);
    }

    //------
    public void ShowPause () {
        pausePanel.SetActive (true);
    }

    public void HidePause () {
        pausePanel.SetActive (false);
    }

    public void ShowCredits () {

        creditsPanel.SetActive (true);
    }

    public void HideCredits () {

        creditsPanel.SetActive (false);
    }
    public void ShowGiftBox () {
        giftBoxPanel.SetActive (true);
    }

    public void HideGiftBox () {
        giftBoxPanel.SetActive (false);
    }
    public void ShowNewComer () {
        // The newcomer panel opens only while the start panel's second gift button has a non-zero
        // scale, so collapsing that button to zero scale suppresses the panel. This method is also
        // run by name through Invoke in ShowMain, so renaming it breaks those delayed calls.
        Vector3 secondGiftScale = StartPanelController.Instance.secondGiftBtn.transform.localScale;
        if (secondGiftScale != Vector3.zero) {
            NewComerPanel.SetActive (true);
        }
    }
    public void HideNewComer () {
        NewComerPanel.SetActive (false);
    }
    public void ShowTimeLimit () {
        TimeLimitPanel.SetActive (true);
    }

    public void HideTimeLimit () {
        TimeLimitPanel.SetActive (false);
    }
    public void ShowShop () {
        shopPanel.SetActive (true);
    }

    /// <summary>
    /// Prepares shop state and opens the shop. The static item types are set before the panel is
    /// activated, but m_type is set after ShowShop. Any OnEnable on the shop panel runs inside
    /// SetActive, so it would still see the previous m_type.
    /// </summary>
    public void openShopView (int index) {
        TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK_COMMERCIAL);
        ShopPanelController.itemType = index;
        ThemePanelController.itemType = 0;
        ShowShop ();
        ShopPanelController.m_type = 1;
    }
    // Win and lose panel!
    public void ShowWin () {
        winPanel.SetActive (true);
    }

    public void ShowLose () {
        losePanel.SetActive (true);
    }

    public void ShowGoldGroup () {
        // Tweens GameManager's gold group, not this class's obj_GoldGroup field, to local position
        // (289, 614) over 0.5 seconds. Ignoring the time scale lets it animate while the game is
        // paused with a time scale of 0.
        iTween.MoveTo (GameManager.Instance.obj_GoldGroup, iTween.Hash ("easeType", iTween.EaseType.easeInOutBack, "isLocal", true, "position", new Vector3 (289, 614, 0), "time", 0.5f, "ignoretimescale", true));
    }
    public void HideGoldGroup () {
        // Moves the same object up to y 1000, above its shown position, in a slightly faster 0.4
        // second tween that also runs while paused.
        iTween.MoveTo (GameManager.Instance.obj_GoldGroup, iTween.Hash ("easeType", iTween.EaseType.easeInOutBack, "isLocal", true, "position", new Vector3 (289, 1000, 0), "time", 0.4f, "ignoretimescale", true));

    }
    public void HideWin () {
        winPanel.SetActive (false);
    }

    public void HideLose () {
        losePanel.SetActive (false);
    }

    public void HideTip () {
        tipPanel.SetActive (false);
    }

    public void ShowTip (string str) {
        // The panel is activated before its text is set. The text is read from the
        // TipPanelController on the panel object itself.
        tipPanel.SetActive (true);
        tipPanel.GetComponent<TipPanelController> ().txt_TipText.text = str;
    }

    public void ShowTipWithKey (string key) {
        tipPanel.SetActive (true);
        // Same as ShowTip, but the text is looked up by key through the localization service in
        // the current language.
        tipPanel.GetComponent<TipPanelController> ().txt_TipText.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey (key);
    }
    //------
    public void ShowAdsPanel (int iWhichType) {

    }

    /// <summary>
    /// Opens the main screen and may schedule an offer or show an ad. Outside first login, a gift
    /// time at or below zero opens the gift box 1.2 seconds later. Otherwise, with no-ads not
    /// bought, a login shows the newcomer offer, while other returns may show an interstitial. With
    /// no-ads bought, the offer depends on a stored purchase flag.
    /// </summary>
    public void ShowMain (bool bIsLogin = false) {
        mainPanel.SetActive (true);
        levelSelectPanel.SetActive (false);
        gamePanel.SetActive (false);
        if (!GameManager.isFirstLogin) {

            if (GameManager.i_Gift_time <= 0) {
                // Invoke runs the method by name after a delay, so the panel opens 1.2 seconds
                // after the main panel appears.
                Invoke ("ShowGiftBox", 1.2f);
            } else if (!ADSController.Instance.IsNoAdsInAppPurchased ()) {

                if (bIsLogin) {
                    if (GameManager.i_Gift_time <= 0) {
                        Invoke ("ShowGiftBox", 1.2f);
                    } else {
                        // iStartPanelGiftShowCount caps automatic newcomer offers at three: values
                        // 0, 1 and 2 pass and each shown offer adds one.
                        if (GameManager.Instance.iStartPanelGiftShowCount < 3) {
                            Invoke ("ShowNewComer", 1.2f);
                            GameManager.Instance.iStartPanelGiftShowCount += 1;
                        }
                    }
                } else {
                    // The remote config value is a probability from 0 to 1. For example, 0.3
                    // becomes 30, so random values 0 to 29 pass and about 30 percent of returns to
                    // the main screen become eligible.
                    double back_probability = TSAppEventTrackerController.Instance.GetDoubleRemoteConfigValueByKey ("interstitial_back_all");
                    int back_random_value = UnityEngine.Random.Range (0, 100);
                    if (back_random_value < (int) (back_probability * 100)) {
                        // Eligibility is logged before the readiness check, so the event counts
                        // chances to show an ad even when no ad is loaded.
                        TSAppEventTrackerController.Instance.LogEventStaticAds (TSAppEventTrackerController.LOG_STATICADS_ELIGIBLE, "interstitial_back");
                        if (ADSController.Instance.isADSStaticReady ()) {
                            ADSController.Instance.ShowInterstitialAD (ADSController.TYPE_BACK_MAIN, "interstitial_back", -1, Vector3.zero);
                        }

                    }
                }
            } else {
                // With no-ads bought, the newcomer offer is considered only while the
                // AlreadyBuyToday preference is 0 or absent, since the default is 0.
                int nNoInAppBuytime = PlayerPrefs.GetInt ("AlreadyBuyToday", 0);
                if (nNoInAppBuytime == 0) {
                    if (GameManager.Instance.iStartPanelGiftShowCount < 3) {
                        Invoke ("ShowNewComer", 1.2f);
                        GameManager.Instance.iStartPanelGiftShowCount += 1;
                    }
                }
            }
        } else {
            if (!GameManager.isFirstLogin) {

                if (GameManager.i_Gift_time <= 0) {
                    Invoke ("ShowGiftBox", 1f);
                }
            }
        }

    }

    //------
    public void ShowConfirm (int confirmType, string textKey = "") {
        // Plays the click sound, activates the panel, then fills it through
        // TSConfirmPanel.Instance. Activating first lets that instance exist and be enabled when
        // the content call arrives.
        TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK_PAPER);

        confirmPanel.SetActive (true);
        TSConfirmPanel.Instance.ShowConfirmPanelContent (confirmType, textKey);

    }

    /// <summary>
    /// A call with only a confirm type binds to this overload, not to the one with a defaulted
    /// textKey, because C# prefers the candidate that needs no default arguments. Both pass an
    /// empty key on that path.
    /// </summary>
    public void ShowConfirm (int confirmType) {
        TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK_PAPER);

        confirmPanel.SetActive (true);
        TSConfirmPanel.Instance.ShowConfirmPanelContent (confirmType, "");
    }

    public void HideConfirm () {
        confirmPanel.SetActive (false);
    }

    //------

    public void ShowGame (int iChapter, int iLevel) {
        mainPanel.SetActive (false);
        levelSelectPanel.SetActive (false);
        gamePanel.SetActive (true);

        GameManager.Instance.InstantiateNewLevel (iChapter, iLevel);
        if (iLevel == 0) {
            ShowGuide (1);
        } else if (iLevel == 1) {
            
        } else if (iLevel == 36) {
            ShowGuide (2);
        } else {

        }
    }

    public void HideGame () {
        gamePanel.SetActive (false);
    }

    //------

    public void ShowShare () {
        sharePanel.SetActive (true);
    }

    public void HideShare () {
        sharePanel.SetActive (false);
    }

    //------

    public void ShowOptionProp () {
        optionPropPanel.SetActive (true);
    }

    public void HideOptionProp () {
        optionPropPanel.SetActive (false);
    }
    //------
    public void ShowSound () {
        soundPanel.SetActive (true);
    }

    public void ShowMusic () {
        musicPanel.SetActive (true);
    }

    public void ShowLanguage () {
        languagePanel.SetActive (true);
    }

    public void ShowSkin () {
        skinPanel.SetActive (true);
    }

    public void ShowRate () {
    }

    public void ShowSetting () {
        settingPanel.SetActive (true);
    }

    /// <summary>
    /// Activates the guide panel before calling its controller, so the controller's Instance is
    /// enabled when it is told which page to show.
    /// </summary>
    public void ShowGuide (int iIndex) {
        guidePanel.SetActive (true);

        GuidePanelController.Instance.ShowPanelWithIndex (iIndex);
    }

    //-----
    public void UpdateMusic () {
        int BGMusicSwitch = PlayerPrefs.GetInt ("MusicType", 1);
    }
    public void UpdateSound () {
        int iSoundType = PlayerPrefs.GetInt ("SoundType", 1);
    }
    /// <summary>
    /// Looks up the active ball by the name Unity gives clones of a ShootBall prefab. Only the
    /// first match is updated, and nothing happens when no ball is in the scene.
    /// </summary>
    public void UpdateBall () {
        GameObject ball = GameObject.Find ("ShootBall(Clone)");
        if (ball) {
            // Loads the sprite from Resources using the ball type as a suffix; for example,
            // BALL_TYPE 3 loads "ball/ball3". The tint is colour 1 of the current theme's row.
            ball.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("ball/ball" + GameManager.BALL_TYPE);
            ball.GetComponent<Image> ().color = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][1];
        }
    }
    public void ShowTask () {
        taskPanel.SetActive (true);
    }
    public void HideTask () {
        taskPanel.SetActive (false);
    }
    /// <summary>
    /// Recolours every active object carrying one of the theme tags. Tag index i pairs with colour
    /// index i of the current theme, so each theme row needs at least as many colours as there are
    /// tags. Each object keeps its own alpha, so faded elements stay faded.
    /// </summary>
    public void UpdateThemeDisplay () {
        int count = GameDataController.Instance.listThemeTags.Count;
        for (int i = 0; i < count; i++) {
            // FindGameObjectsWithTag returns only active objects, so hidden panels keep their old
            // colours until this runs again after they are shown.
            GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag (GameDataController.Instance.listThemeTags[i]);
            for (int j = 0; j < taggedObjects.Length; j++) {
                Color nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][i];
                // Image is checked before Text, so an object with both gets only its Image tinted,
                // and an object with neither is skipped.
                if (taggedObjects[j].GetComponent<Image> ()) {
                    nowColor.a = taggedObjects[j].GetComponent<Image> ().color.a;
                    taggedObjects[j].GetComponent<Image> ().color = nowColor;
                } else if (taggedObjects[j].GetComponent<Text> ()) {
                    nowColor.a = taggedObjects[j].GetComponent<Text> ().color.a;
                    taggedObjects[j].GetComponent<Text> ().color = nowColor;
                }
            }
        }
    }

    /// <summary>
    /// ContextMenu adds this to the component's Inspector menu. It forces theme 0 and calls AddList
    /// before recolouring. count is read before AddList runs, so the loop covers the tag count from
    /// before that call.
    /// </summary>
    [ContextMenu ("UpdateThemeDisplay1")]
    public void UpdateThemeDisplay1 () {
        GameManager.THEME_TYPE = 0;
        int count = GameDataController.Instance.listThemeTags.Count;
        GameDataController.Instance.AddList ();
        for (int i = 0; i < count; i++) {
            GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag (GameDataController.Instance.listThemeTags[i]);
            for (int j = 0; j < taggedObjects.Length; j++) {
                Color nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][i];
                if (taggedObjects[j].GetComponent<Image> ()) {
                    nowColor.a = taggedObjects[j].GetComponent<Image> ().color.a;
                    taggedObjects[j].GetComponent<Image> ().color = nowColor;
                } else if (taggedObjects[j].GetComponent<Text> ()) {
                    nowColor.a = taggedObjects[j].GetComponent<Text> ().color.a;
                    taggedObjects[j].GetComponent<Text> ().color = nowColor;
                }
            }
        }
    }

    /// <summary>
    /// Inspector-menu version of UpdateLevelThemeDisplay that first forces theme 0 and calls
    /// AddList. For colour types 1 to 3 it keeps the alpha of the saw object's own Image, while
    /// UpdateLevelThemeDisplay keeps the alpha of m_normalArea's Image.
    /// </summary>
    [ContextMenu ("UpdateLevelThemeDisplay1")]
    public void UpdateLevelThemeDisplay1 () {
        GameManager.THEME_TYPE = 0;
        GameDataController.Instance.AddList ();

        GameObject[] block_reflect_collider = GameObject.FindGameObjectsWithTag ("Block_reflect_collider");
        GameObject[] Block_sawtooth_collider = GameObject.FindGameObjectsWithTag ("Block_sawtooth_collider");
        GameObject[] Dianfengshan = GameObject.FindGameObjectsWithTag ("Dianfengshan");
        GameObject[] FireEmitter = GameObject.FindGameObjectsWithTag ("FireEmitter");
        GameObject[] EndPoint = GameObject.FindGameObjectsWithTag ("EndPoint");
        GameObject[] Sight = GameObject.FindGameObjectsWithTag ("Sight");
        GameObject[] Switch = GameObject.FindGameObjectsWithTag ("Switch");
        GameObject[] Guide = GameObject.FindGameObjectsWithTag ("Guide");
        GameObject[] sawtooth = GameObject.FindGameObjectsWithTag ("Block_sawtooth");
        GameObject[] Sawtooth_Color = GameObject.FindGameObjectsWithTag ("Sawtooth_Color");
        GameObject[] Switch_type = GameObject.FindGameObjectsWithTag ("Switch_type");

        Color nowColor;
        for (int i = 0; i < block_reflect_collider.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][2];
            nowColor.a = block_reflect_collider[i].GetComponent<Image> ().color.a;
            block_reflect_collider[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < Block_sawtooth_collider.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][5];
            Block_sawtooth_collider[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < Dianfengshan.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][2];
            Dianfengshan[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < FireEmitter.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][5];
            FireEmitter[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < EndPoint.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][3];
            EndPoint[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < Sight.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][3];
            Sight[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < Switch.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][7];
            Switch[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < Guide.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][3];
            if (Guide[i].GetComponent<Image> ()) {
                nowColor.a = 0f;
                Guide[i].GetComponent<Image> ().color = nowColor;
            } else if (Guide[i].GetComponent<Text> ()) {
                nowColor.a = 0.60f;
                Guide[i].GetComponent<Text> ().color = nowColor;
            }

        }
        for (int i = 0; i < sawtooth.Length; i++) {
            SawToothSharpController sharpSaw = sawtooth[i].GetComponent<SawToothSharpController>();
            if (sharpSaw.iColorType == 1) {
                nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][12];
                // Alpha comes from the tagged saw object, but the colour is written to its
                // m_normalArea child.
                nowColor.a = sawtooth[i].GetComponent<Image>().color.a;
                sharpSaw.m_normalArea.GetComponent<Image>().color = nowColor;
            } else if (sharpSaw.iColorType == 2) {
                nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][13];
                nowColor.a = sawtooth[i].GetComponent<Image>().color.a;
                sharpSaw.m_normalArea.GetComponent<Image>().color = nowColor;
            } else if (sharpSaw.iColorType == 3) {
                nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][14];
                nowColor.a = sawtooth[i].GetComponent<Image>().color.a;
                sharpSaw.m_normalArea.GetComponent<Image>().color = nowColor;
            } else if (sharpSaw.iColorType == 4) {
                nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][14];
                Image[] childImages = sharpSaw.upObject.GetComponentsInChildren<Image>();
                for (int j = 0; j < childImages.Length; j++) {
                    if (childImages[j].name == "sawTooth(Clone)") {
                        nowColor.a = childImages[j].color.a;
                        childImages[j].color = nowColor;
                    }
                }
                childImages = sharpSaw.downObject.GetComponentsInChildren<Image>();
                for (int j = 0; j < childImages.Length; j++) {
                    if (childImages[j].name == "sawTooth(Clone)") {
                        nowColor.a = childImages[j].color.a;
                        childImages[j].color = nowColor;
                    }
                }
                childImages = sharpSaw.leftObject.GetComponentsInChildren<Image>();
                for (int j = 0; j < childImages.Length; j++) {
                    if (childImages[j].name == "sawTooth(Clone)") {
                        nowColor.a = childImages[j].color.a;
                        childImages[j].color = nowColor;
                    }
                }
                childImages = sharpSaw.rightObject.GetComponentsInChildren<Image>();
                for (int j = 0; j < childImages.Length; j++) {
                    if (childImages[j].name == "sawTooth(Clone)") {
                        nowColor.a = childImages[j].color.a;
                        childImages[j].color = nowColor;
                    }
                }
            }
        }
        for (int i = 0; i < Sawtooth_Color.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][12];
            Image[] childImages = Sawtooth_Color[i].GetComponentsInChildren<Image>();
            for (int j = 0; j < childImages.Length; j++) {
                if (childImages[j].name == "sawTooth(Clone)") {
                    nowColor.a = childImages[j].color.a;
                    childImages[j].color = nowColor;
                }
            }
        }
        for (int i = 0; i < Switch_type.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][14];
            Image[] childImages = Switch_type[i].GetComponentsInChildren<Image>();
            for (int j = 0; j < childImages.Length; j++) {
                nowColor.a = childImages[j].color.a;
                childImages[j].color = nowColor;
            }
        }
    }
    /// <summary>
    /// Recolours level objects by tag with fixed theme colour indices. Reflect blocks and
    /// Dianfengshan use 2, EndPoint, Sight and Guide use 3, saw colliders and FireEmitter use 5,
    /// Switch uses 7, and saw colours use 12 to 14. Only reflect blocks and the saw child images
    /// keep their existing alpha; the other tags take the theme colour's alpha as well.
    /// </summary>
    public void UpdateLevelThemeDisplay () {
        GameObject[] block_reflect_collider = GameObject.FindGameObjectsWithTag ("Block_reflect_collider");
        GameObject[] Block_sawtooth_collider = GameObject.FindGameObjectsWithTag ("Block_sawtooth_collider");
        GameObject[] Dianfengshan = GameObject.FindGameObjectsWithTag ("Dianfengshan");
        GameObject[] FireEmitter = GameObject.FindGameObjectsWithTag ("FireEmitter");
        GameObject[] EndPoint = GameObject.FindGameObjectsWithTag ("EndPoint");
        GameObject[] Sight = GameObject.FindGameObjectsWithTag ("Sight");
        GameObject[] Switch = GameObject.FindGameObjectsWithTag ("Switch");
        GameObject[] Guide = GameObject.FindGameObjectsWithTag ("Guide");
        GameObject[] sawtooth = GameObject.FindGameObjectsWithTag ("Block_sawtooth");
        GameObject[] Sawtooth_Color = GameObject.FindGameObjectsWithTag ("Sawtooth_Color");
        GameObject[] Switch_type = GameObject.FindGameObjectsWithTag ("Switch_type");
        Color nowColor;
        for (int i = 0; i < block_reflect_collider.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][2];
            nowColor.a = block_reflect_collider[i].GetComponent<Image> ().color.a;
            block_reflect_collider[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < Block_sawtooth_collider.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][5];
            Block_sawtooth_collider[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < Dianfengshan.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][2];
            Dianfengshan[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < FireEmitter.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][5];
            FireEmitter[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < EndPoint.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][3];
            EndPoint[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < Sight.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][3];
            Sight[i].GetComponent<Image> ().color = nowColor;
        }
        for (int i = 0; i < Switch.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][7];
            Switch[i].GetComponent<Image> ().color = nowColor;
        }
        // Guide images get alpha 0, which hides them while keeping the hue, and guide texts get a
        // fixed alpha of 0.6.
        for (int i = 0; i < Guide.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][3];
            if (Guide[i].GetComponent<Image> ()) {
                nowColor.a = 0f;
                Guide[i].GetComponent<Image> ().color = nowColor;
            } else if (Guide[i].GetComponent<Text> ()) {
                nowColor.a = 0.60f;
                Guide[i].GetComponent<Text> ().color = nowColor;
            }

        }
        // iColorType selects the colour. Types 1, 2 and 3 tint m_normalArea with colours 12, 13
        // and 14. Type 4 tints the teeth on all four sides with colour 14. Any other value leaves
        // the saw unchanged.
        for (int i = 0; i < sawtooth.Length; i++) {
            SawToothSharpController sharpSaw = sawtooth[i].GetComponent<SawToothSharpController> ();
            if (sharpSaw.iColorType == 1) {
                nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][12];
                nowColor.a = sharpSaw.m_normalArea.GetComponent<Image> ().color.a;
                sharpSaw.m_normalArea.GetComponent<Image> ().color = nowColor;
            } else if (sharpSaw.iColorType == 2) {
                nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][13];
                nowColor.a = sharpSaw.m_normalArea.GetComponent<Image> ().color.a;
                sharpSaw.m_normalArea.GetComponent<Image> ().color = nowColor;
            } else if (sharpSaw.iColorType == 3) {
                nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][14];
                nowColor.a = sharpSaw.m_normalArea.GetComponent<Image> ().color.a;
                sharpSaw.m_normalArea.GetComponent<Image> ().color = nowColor;
            } else if (sharpSaw.iColorType == 4) {
                nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][14];
                // GetComponentsInChildren includes the side object's own Image and only active
                // children; the name check keeps the recolour to spawned teeth named
                // "sawTooth(Clone)".
                Image[] childImages = sharpSaw.upObject.GetComponentsInChildren<Image> ();
                for (int j = 0; j < childImages.Length; j++) {
                    if (childImages[j].name == "sawTooth(Clone)") {
                        nowColor.a = childImages[j].color.a;
                        childImages[j].color = nowColor;
                    }
                }
                childImages = sharpSaw.downObject.GetComponentsInChildren<Image> ();
                for (int j = 0; j < childImages.Length; j++) {
                    if (childImages[j].name == "sawTooth(Clone)") {
                        nowColor.a = childImages[j].color.a;
                        childImages[j].color = nowColor;
                    }
                }
                childImages = sharpSaw.leftObject.GetComponentsInChildren<Image> ();
                for (int j = 0; j < childImages.Length; j++) {
                    if (childImages[j].name == "sawTooth(Clone)") {
                        nowColor.a = childImages[j].color.a;
                        childImages[j].color = nowColor;
                    }
                }
                childImages = sharpSaw.rightObject.GetComponentsInChildren<Image> ();
                for (int j = 0; j < childImages.Length; j++) {
                    if (childImages[j].name == "sawTooth(Clone)") {
                        nowColor.a = childImages[j].color.a;
                        childImages[j].color = nowColor;
                    }
                }
            }
        }
        // Tinted with colour 12 like type 1 saws, but only the teeth named "sawTooth(Clone)" are
        // changed, not the holder's other images.
        for (int i = 0; i < Sawtooth_Color.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][12];
            Image[] childImages = Sawtooth_Color[i].GetComponentsInChildren<Image> ();
            for (int j = 0; j < childImages.Length; j++) {
                if (childImages[j].name == "sawTooth(Clone)") {
                    nowColor.a = childImages[j].color.a;
                    childImages[j].color = nowColor;
                }
            }
        }
        // Every Image under each Switch_type object, including its own, gets colour 14 with its
        // alpha kept; there is no name filter here.
        for (int i = 0; i < Switch_type.Length; i++) {
            nowColor = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][14];
            Image[] childImages = Switch_type[i].GetComponentsInChildren<Image> ();
            for (int j = 0; j < childImages.Length; j++) {
                nowColor.a = childImages[j].color.a;
                childImages[j].color = nowColor;
            }
        }
    }

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// Rebuilds one chapter's level buttons from GameManager's per-chapter data. With iLast 5,
    /// labels 1 to 4 are green and clickable, label 5 keeps the prefab colour and is clickable, and
    /// labels 6 and up are red, disabled and get no listener.
    /// </summary>
    public void ReFreshUI (int iChapter) {
        for (int i = 0; i < grid.transform.childCount; i++) {
            // Destroy is deferred to the end of the frame, so childCount does not drop during this
            // loop and the old buttons still exist while the new ones are added.
            Destroy (grid.transform.GetChild (i).gameObject);
        }

        int iLast = GameManager.Instance.s_aLastLevel[iChapter];

        for (int i = 0; i < GameManager.Instance.designLevel[iChapter]; i++) {
            Button button = Instantiate (levelBtn);
            // Setting parent keeps the world position, so localPosition is reset to zero
            // afterwards to place the button at the grid's origin.
            button.transform.parent = grid.transform;
            button.transform.localPosition = Vector3.zero;
            button.GetComponentInChildren<Text> ().text = (i + 1).ToString ();
            if (button.GetComponent<GUIAnim>()) {
                button.GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren);
            }
            if (i + 1 > iLast) {
                // Setting enabled to false turns off the Button component, so the locked level
                // cannot be clicked even though it stays visible.
                button.enabled = false;
                button.GetComponentInChildren<Text> ().color = Color.red;
            } else {

                if (i + 1 < iLast) {
                    button.GetComponentInChildren<Text> ().color = Color.green;
                }
                button.onClick.AddListener (delegate {
                    // The level number is read back from the button label, so the label must stay
                    // a plain number; a label of "3" opens level index 2. The button variable is
                    // declared inside the loop, so each listener captures its own button.
                    ShowGame (iChapter, int.Parse (button.GetComponentInChildren<Text> ().text) - 1);
                });
            }
        }
    }
}
