/*
 * Drives the in-game pause panel. Enabling it plays the slide-in animations, shows the gold
 * display, refreshes the free-video count and matches the sound and vibration icons to the
 * settings held on GameManager. Close, restart, back-to-main and back-to-level each set
 * Time.timeScale to 1 and play the slide-out animations, then deactivate the panel after a delay.
 * The sound and vibration toggles write 0 or 1 to PlayerPrefs and read the value back into
 * GameManager. The shop, theme, ball and shooter buttons open the shop view on tabs 0, 1, 3 and 2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PausePanelController : MonoBehaviour
{

    public static     PausePanelController s_instance;
    public static     PausePanelController Instance {
        get {
            // The scene is searched only while the cached field is null, and the result is cached.
            // Because the field is public, it can also be assigned directly.
            if ( s_instance == null ) {
                s_instance = FindObjectOfType<PausePanelController>();
            }

            return s_instance;
        }
    }

    public GUIAnim    m_BlackBg;
    public Text        txt_freecount;
    public Button      Btn_Watchvideo;
    public GameObject  watchVideoObject;
    public GameObject  GuideBtn;
    public Toggle[]    ToggleBtn;

    /// <summary>
    /// Attach black bg image component (Animator also)
    /// </summary>
    public Image       img_BlackBg;

    public GameObject  obj_PauseGroup;
    public Image[]     SoundImage;
    public Image[]     VirateImage;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// OnEnable runs on every activation, so each time the panel opens, its counts, icons and guide
    /// pulse are rebuilt from current state.
    /// </summary>
    void OnEnable() {
        TSUIController.Instance.UpdateThemeDisplay();
        TSUIController.Instance.ShowGoldGroup();

        img_BlackBg.GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);
        obj_PauseGroup.GetComponent<GUIAnim>().MoveIn(GUIAnimSystem.eGUIMove.Self);

        ToggleSwitch();
        GuideToRecommend();
        RefreshFreeCountText();
        updateButtonType();
    }

    void OnDisable() {
    }

    /// <summary>
    /// Copies GameManager's free-video count into the static field. A count above zero shows the
    /// watch-video group with the number and enables the button; zero or less hides it and disables
    /// the button. The game panel is then refreshed too, so both displays agree.
    /// </summary>
    public void RefreshFreeCountText() {
        GameManager.i_FreeCoinTime = GameManager.Instance.GetFreeCoinTime();
        if ( GameManager.i_FreeCoinTime > 0 ) {
            watchVideoObject.SetActive( true );
            txt_freecount.text = GameManager.i_FreeCoinTime.ToString();
            Btn_Watchvideo.interactable = true;
        } else {
            watchVideoObject.SetActive( false );
            Btn_Watchvideo.interactable = false;

        }

        GamePanelController.Instance.RefreshFreeCountText();
    }

    void AnimationMoveOut() {
        img_BlackBg.GetComponent<GUIAnim>().MoveOut(GUIAnimSystem.eGUIMove.Self);
        obj_PauseGroup.GetComponent<GUIAnim>().MoveOut(GUIAnimSystem.eGUIMove.Self);
    }

    public void GuideToRecommend() {
        // Levels below 3 pulse the guide button. For example, level 2 pulses and level 3 does not.
        // ignoretimescale keeps the pulse running even when Time.timeScale is zero.
        if ( GameManager.Instance.currentLevel < 3 ) {
            Hashtable ht = new Hashtable();
            ht.Add( "islocal", true );
            ht.Add( "scale", new Vector3( 1.1f, 1.1f, 1f ) );
            ht.Add( "time", 1.0f );
            ht.Add( "loopType", "pingPong" );
            ht.Add( "ignoretimescale", true );
            ht.Add( "easeType", iTween.EaseType.linear );

            iTween.ScaleTo( GuideBtn, ht );

        } else {
            // Stops any pulse left from an earlier opening and restores the scale, so the button
            // is not left enlarged mid-pulse.
            iTween.Stop( GuideBtn );
            GuideBtn.transform.localScale = new Vector3( 1, 1, 1 );
        }
    }

    public void CloseBtnClick() {
        TSSoundController.Instance.PlaySound( TSSoundController.SOUND_TYPE.CLICK_REVERSE );
        // Invoke counts scaled time, so the 0.2 second close below depends on timeScale being
        // restored first.
        Time.timeScale = 1;
        AnimationMoveOut();
        TSUIController.Instance.HideGoldGroup();
        Invoke( "ClosePanel", 0.2f );
    }

    public void RestartGame() {
        TSSoundController.Instance.PlaySound( TSSoundController.SOUND_TYPE.CLICK_PAPER );

        // FindGameObjectWithTag returns null when nothing carries the tag, and the check skips the
        // destroy in that case.
        GameObject playerTrigger = GameObject.FindGameObjectWithTag( "PlayerTrigger" );
        if ( playerTrigger ) {
            Destroy( playerTrigger );
        }
        Time.timeScale = 1;
        AnimationMoveOut();

        // Both coroutines run on this component, so the game panel's hide animation plays
        // alongside the reload.
        StartCoroutine( GamePanelController.Instance.HideLevelAni() );
        StartCoroutine( StartRestartGame() );

        TSUIController.Instance.HideGoldGroup();
    }


    // Reload Game Levels
    IEnumerator StartRestartGame() {
        // After the reload, it waits one second of scaled time before refreshing options,
        // re-enabling touch and closing the panel.
        GamePanelController.Instance.Reload();
        yield return new WaitForSeconds( 1 );
        GamePanelController.Instance.RefreshOptionStatus();
        GameManager.Instance.is_canTouch = true;
        ClosePanel();
    }

    public void BackToMain() {

        GameManager.loseTime = 0;

        StartCoroutine( GamePanelController.Instance.GameEndAni() );
        StartCoroutine( StartBackToMain() );
    }

    IEnumerator StartBackToMain() {

        TSSoundController.Instance.PlaySound( TSSoundController.SOUND_TYPE.CLICK_REVERSE );
        GameManager.Instance.dottedLine.SetActive( false );

        Time.timeScale = 1;
        AnimationMoveOut();

        // The 0.6 second wait lets the slide-out finish before the main screen appears.
        // WaitForSeconds uses scaled time, which is why timeScale is set to 1 above.
        yield return new WaitForSeconds( 0.6f );

        TSUIController.Instance.ShowMain( false );
        GameManager.Instance.is_canTouch = true;
        gameObject.SetActive( false );
    }

    public void BackToLevel() {
        GameObject playerTrigger = GameObject.FindGameObjectWithTag( "PlayerTrigger" );
        if ( playerTrigger ) {
            Destroy( playerTrigger );
        }

        // Clears the lose counter, as BackToMain does, before leaving the level.
        GameManager.loseTime = 0;
        StartCoroutine( GamePanelController.Instance.GameEndAni() );
        StartCoroutine( StartBackToLevel() );
    }

    IEnumerator StartBackToLevel() {
        TSSoundController.Instance.PlaySound( TSSoundController.SOUND_TYPE.CLICK_REVERSE );
        GameManager.Instance.dottedLine.SetActive( false );

        Time.timeScale = 1;
        AnimationMoveOut();

        yield return new WaitForSeconds( 0.6f );

        TSUIController.Instance.ShowLevelSelect( GameManager.Instance.currentLevel );
        GameManager.Instance.is_canTouch = true;
        gameObject.SetActive( false );
    }

    /// <summary>
    /// A stored value of 0 means off and shows image index 1; any other value means on and shows
    /// index 0. Sound also applies the matching mute state, so audio follows the saved setting.
    /// </summary>
    public void updateButtonType() {
        if ( GameManager.Instance.bUseVibrate == 0 ) {
            VirateImage[0].gameObject.SetActive( false );
            VirateImage[1].gameObject.SetActive( true );
        } else {
            VirateImage[0].gameObject.SetActive( true );
            VirateImage[1].gameObject.SetActive( false );
        }

        if ( GameManager.Instance.bUseSound == 0 ) {
            TSSoundController.Instance.MuteAllSound( true );
            SoundImage[0].gameObject.SetActive( false );
            SoundImage[1].gameObject.SetActive( true );
        } else {
            TSSoundController.Instance.MuteAllSound( false );
            SoundImage[0].gameObject.SetActive( true );
            SoundImage[1].gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Flips the setting from GameManager's current value and saves it, then reads PlayerPrefs back
    /// so GameManager holds the stored value. For example, bUseSound 0 stores 1, unmutes and shows
    /// SoundImage[0].
    /// </summary>
    public void SoundButtonCkick() {
        if ( GameManager.Instance.bUseSound == 0 ) {
            PlayerPrefs.SetInt( "UseSound", 1 );
            TSSoundController.Instance.MuteAllSound( false );
            SoundImage[0].gameObject.SetActive( true );
            SoundImage[1].gameObject.SetActive( false );

        } else {
            PlayerPrefs.SetInt( "UseSound", 0 );
            TSSoundController.Instance.MuteAllSound( true );

            SoundImage[0].gameObject.SetActive( false );
            SoundImage[1].gameObject.SetActive( true );
        }

        GameManager.Instance.bUseSound = PlayerPrefs.GetInt( "UseSound" );
    }

    public void VibrateButtonClick() {
        if ( GameManager.Instance.bUseVibrate == 0 ) {
            PlayerPrefs.SetInt( "UseVibrate", 1 );
            VirateImage[0].gameObject.SetActive( true );
            VirateImage[1].gameObject.SetActive( false );

            // A vibration plays only when the setting is switched on; switching it off does not
            // vibrate.
            NorvaZoUtils.Instance.PlayVibrate( false );
        } else {
            PlayerPrefs.SetInt( "UseVibrate", 0 );
            VirateImage[0].gameObject.SetActive( false );
            VirateImage[1].gameObject.SetActive( true );
        }

        GameManager.Instance.bUseVibrate = PlayerPrefs.GetInt( "UseVibrate" );
    }

    void ToggleSwitch() {

    }

    public void GuideBtnClick() {
        TSSoundController.Instance.PlaySound( TSSoundController.SOUND_TYPE.CLICK_PAPER );
        TSUIController.Instance.ShowGuide(1);
        TSUIController.Instance.HideGoldGroup();
    }

    /// <summary>
    /// The shop tab index comes from each button: shop 0, theme 1, shooter 2, ball 3.
    /// </summary>
    public void ShopBtnClick() {
        TSUIController.Instance.openShopView(0);
    }

    public void ThemeBtnClick() {
        TSUIController.Instance.openShopView(1);
    }

    public void BallBtnClick() {
        TSUIController.Instance.openShopView(3);
    }

    public void ShooterBtnClick() {
        TSUIController.Instance.openShopView(2);
    }

    public void WatchVideoBtnClick() {
        GameManager.Instance.WatchFreeVideo();
        // Refreshes straight after the call, so the count and button state follow whatever count
        // GameManager now reports.
        RefreshFreeCountText();
    }

    /// <summary>
    /// CloseBtnClick calls this through Invoke by its string name, so renaming it would silently
    /// stop the delayed close.
    /// </summary>
    public void ClosePanel() {
        this.gameObject.SetActive( false );
    }
}
