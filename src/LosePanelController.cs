/*
 * Runs the lose screen: on enable it slides in the backdrop and panel, picks a random message
 * based on how many times the player has lost, and shows one of two buttons. Its actions either
 * restart the level in place, return to level select after the game's exit animation, or open the
 * skip confirmation. Each of these hides native ads first. DisplayNativeAds places ads relative to
 * the logo and alternates fetching with showing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LosePanelController : MonoBehaviour {

    public GUIAnim m_BlackBg;
    public GUIAnim m_LosePanelGroup;
    int curLevel, curChapter;
    public GameObject obj_SkipButton;
    public string[] loseStr1;
    public string[] loseStr2;
    public Text m_loseText;    
	public Image img_LogoEdge;

    public GameObject[] showBtns;

    private bool isDown;
    private float lastIsDownTime;
    private float delay = 0.7f;

    //---Singleton----//
    public static LosePanelController s_instance = null;

    public static LosePanelController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<LosePanelController>();
            }
            return s_instance;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// From the second loss a message comes from loseStr2 instead of loseStr1. Random.Range(0, 3)
    /// with ints gives 0 to 2, so each array needs at least three keys.
    /// </summary>
    void OnEnable()
    {
        TSUIController.Instance.UpdateThemeDisplay();
		TSUIController.Instance.ShowGoldGroup ();
		m_BlackBg.MoveIn (GUIAnimSystem.eGUIMove.Self);
		m_LosePanelGroup.MoveIn (GUIAnimSystem.eGUIMove.Self);

        if (GameManager.loseTime > 1)
        {
            m_loseText.text = MonoSingleton<LocalizationService> .Instance.GetTextByKey(loseStr2[Random.Range(0, 3)]);
        }
        else
        {
            m_loseText.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey(loseStr1[Random.Range(0, 3)]);
        }

        // Beyond three losses showBtns[1] is shown instead of showBtns[0]; they are swapped by
        // scale, not by active state.
        if (GameManager.loseTime > 3)
        {
            showBtns[1].transform.localScale = Vector3.one;
            showBtns[0].transform.localScale = Vector3.zero;
        }
        else
        {
            showBtns[0].transform.localScale = Vector3.one;
            showBtns[1].transform.localScale = Vector3.zero;
        }
    }


    /// <summary>
    /// Gives the ad the logo's distance from the canvas top as a share of the canvas height; e.g. a
    /// height of 1334 and logo y 300 give (667 - 300) / 1334 ≈ 0.275. On counts 0, 3, 6 and so on
    /// the ad is fetched, and otherwise it is shown.
    /// </summary>
    void DisplayNativeAds() {
		float tempYPos = img_LogoEdge.transform.localPosition.y;
		float canvasHeight = GameManager.Instance.mainCanvas.gameObject.GetComponent<RectTransform> ().rect.height;
		tempYPos = (canvasHeight / 2.0f) - tempYPos ;

		float fRateY = tempYPos / canvasHeight;

		if (GameManager.Instance.i_NativeAdsCount % 3 == 0) {
			ADSController.Instance.FetchNativeAds (fRateY);
		} else {
			ADSController.Instance.ShowNativeAds (fRateY);
		}
		GameManager.Instance.i_NativeAdsCount ++;
    }

    void OnDisable()
    {

    }
    void Update()
    {
    }
    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Resets the lose counter so the next loss shows the first-loss text again.
    /// </summary>
    public void BackLevelBtnClick()
    {

        ADSController.Instance.HidehNativeAds();
        GameManager.loseTime = 0;
        StartCoroutine(GamePanelController.Instance.GameEndAni());
        StartCoroutine(StartBackToLevel());
    }



    public void AskFriend()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        NorvaZoUtils.Instance.Share("AskFriendShare");
    }




    public void RestartBtnClick()
    {
        ADSController.Instance.HidehNativeAds();
        AnimationMoveOut();
        StartCoroutine(StartRestartGame());
    }
    /// <summary>
    /// The level reloads immediately behind the panel, and the panel closes after one second.
    /// </summary>
    IEnumerator StartRestartGame()
    {
        GamePanelController.Instance.Reload();
        GameManager.Instance.is_canTouch = true;
        yield return new WaitForSeconds(1.0f);
		TSUIController.Instance.HideGoldGroup();
		ClosePanel();
    }
    public void SkipBtnClick()
    {
        ADSController.Instance.HidehNativeAds();
        TSUIController.Instance.ShowConfirm(TSConfirmPanel.CONFIRM_TYPE_SKIPLEVEL);
    }
    /// <summary>
    /// Restores normal time scale before the 0.5 s wait, because WaitForSeconds uses scaled time
    /// and a scale of 0 would stop it.
    /// </summary>
    IEnumerator StartBackToLevel()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK_REVERSE);
        Time.timeScale = 1;
        AnimationMoveOut();
        yield return new WaitForSeconds(0.5f);

        TSUIController.Instance.ShowGoldGroup();
        TSUIController.Instance.ShowLevelSelect(GameManager.Instance.currentLevel);
        GameManager.Instance.is_canTouch = true;
        GameManager.Instance.arrowRotation.z = 0;
        GameManager.Instance.dottedLine.SetActive(false);
        ClosePanel();
    }
    /// <summary>
    /// When closeAfterEnd is set, ClosePanel is run 0.2 s later through Invoke.
    /// </summary>
    public void AnimationMoveOut(bool closeAfterEnd = false)
    {
        m_BlackBg.MoveOut (GUIAnimSystem.eGUIMove.Self);
		m_LosePanelGroup.MoveOut (GUIAnimSystem.eGUIMove.Self);
        if (closeAfterEnd)
        {
            Invoke("ClosePanel", 0.2f);
        }
    }


    public void ShowAds()
    {
    }
}
