/*
 * Drives a modal yes/no confirmation dialog held as a scene singleton. ShowConfirmPanelContent
 * picks a localisation key for the confirm type, using a default when none is given. UpdatePanelUI
 * shows that text and binds both buttons to ConfirmButtonClick with the type's yes or no index. A
 * click stores the index and starts the background move-out animations; MoveOutEnd then acts on
 * the stored index and asks TSUIController to hide the dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TSConfirmPanel : MonoBehaviour {

	public Image bg;
	public GUIAnim blackBg;
	public GUIAnim blackBg1;
	public Text txt_Content;
	public Button yesBtn;
	public Button noBtn;

	/// <summary>
	/// Written by ConfirmButtonClick and read by MoveOutEnd, so it carries the choice across the
	/// animation; it keeps its last value between showings.
	/// </summary>
	private int iBtnIndex;
	private Vector3 bgStartPos;
	private int storeOpenType;

	/// <summary>
	/// Each no code is the negated confirm type and each yes code equals it, e.g.
	/// CONFIRM_TYPE_SKIPLEVEL 10 pairs with -10 and 10.
	/// </summary>
	private const int GT_NO_BTN=-2;
	private const int GH_NO_BTN=-3;
	private const int EG_NO_BTN=-4;
	private const int UH_NO_BTN=-5;
	private const int GS_NO_BTN=-6;
	private const int FF_NO_BTN=-7;
	private const int BH_NO_BTN=-8;
	private const int RG_NO_BTN=-9;
    private const int SL_NO_BTN=-10;
    private const int QT_NO_BTN=-11;
    private const int RN_NO_BTN = -12;
    private const int CN_NO_BTN = -13;

    private const int GT_YES_BTN=2;
	private const int GH_YES_BTN=3;
	private const int EG_YES_BTN=4;
	private const int UH_YES_BTN=5;
	private const int GS_YES_BTN=6;
	private const int FF_YES_BTN=7;
	private const int BH_YES_BTN=8;
	private const int RG_YES_BTN=9;
    private const int SL_YES_BTN = 10;
    private const int QT_YES_BTN = 11;
    private const int RN_YES_BTN = 12;
    private const int CN_YES_BTN = 13;
    public const int CONFIRM_TYPE_GETTIME=2;
	public const int CONFIRM_TYPE_GETHINT=3;
	public const int CONFIRM_TYPE_EXITGAME=4;
	public const int CONFIRM_TYPE_USEHINT=5;
	public const int CONFIRM_TYPE_GOTOSTORE=6;
	public const int CONFIRM_TYPE_FOLLOWFB=7;
	public const int CONFIRM_TYPE_BUYHINTIAP=8;
	public const int CONFIRM_TYPE_RESTARTGAME=9;
    public const int CONFIRM_TYPE_SKIPLEVEL = 10;
    public const int CONFIRM_TYPE_QUITGAME = 11;
    public const int CONFIRM_TYPE_REQUESTNOTIFICATION = 12;
    public const int CONFIRM_TYPE_CLOSENOTIFICATION = 13;

    public static TSConfirmPanel s_instance = null;
	
	public static TSConfirmPanel Instance
	{
		get {
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(TSConfirmPanel)) as TSConfirmPanel;
			}
			return s_instance;
		}
	}

	/// <summary>
	/// An unmatched confirmType hits default and leaves the previous text and button listeners in
	/// place.
	/// </summary>
	public void ShowConfirmPanelContent( int confirmType, string textKey="")
	{
		switch (confirmType) 
		{
			case CONFIRM_TYPE_GETTIME:
			{
				// An empty textKey selects this type's default key; a non-empty key is shown
				// instead, with the same button indices.
				textKey=(textKey==string.Empty)?"CTGT":textKey;
				UpdatePanelUI(textKey, CONFIRM_TYPE_GETTIME, GT_NO_BTN);
				break;
			}
			case CONFIRM_TYPE_GETHINT:
			{
				textKey=(textKey==string.Empty)?"CTGH":textKey;
				UpdatePanelUI(textKey, CONFIRM_TYPE_GETHINT, GH_NO_BTN);
				break;
			}
			case CONFIRM_TYPE_EXITGAME:
			{
				textKey=(textKey==string.Empty)?"CTEG":textKey;
				UpdatePanelUI(textKey, CONFIRM_TYPE_EXITGAME, EG_NO_BTN);
				break;
			}
			case CONFIRM_TYPE_USEHINT:
			{
				textKey=(textKey==string.Empty)?"CTUH":textKey;
				UpdatePanelUI(textKey, CONFIRM_TYPE_USEHINT, UH_NO_BTN);
				break;
			}
			case CONFIRM_TYPE_GOTOSTORE:
			{
				textKey=(textKey==string.Empty)?"CTGS":textKey;
				UpdatePanelUI(textKey, CONFIRM_TYPE_GOTOSTORE, GS_NO_BTN);
				break;
			}
			case CONFIRM_TYPE_FOLLOWFB:
			{
				textKey=(textKey==string.Empty)?"CTFF":textKey;
				UpdatePanelUI(textKey, CONFIRM_TYPE_FOLLOWFB, FF_NO_BTN);
				break;
			}
			case CONFIRM_TYPE_BUYHINTIAP:
			{
				textKey=(textKey==string.Empty)?"CTIAP":textKey;
				UpdatePanelUI(textKey, CONFIRM_TYPE_BUYHINTIAP, BH_NO_BTN);
				break;
			}
			case CONFIRM_TYPE_RESTARTGAME:
			{
				textKey=(textKey==string.Empty)?"CTRG":textKey;
				UpdatePanelUI(textKey, CONFIRM_TYPE_RESTARTGAME, RG_NO_BTN);
				break;
			}
            case CONFIRM_TYPE_SKIPLEVEL:
            {
                textKey = (textKey == string.Empty) ? "CTSL" : textKey;
                UpdatePanelUI(textKey, CONFIRM_TYPE_SKIPLEVEL, SL_NO_BTN);
                break;
            }
            case CONFIRM_TYPE_QUITGAME:
            {
                textKey = (textKey == string.Empty) ? "CTQT" : textKey;
                UpdatePanelUI(textKey, CONFIRM_TYPE_QUITGAME, QT_NO_BTN);
                break;
            }
            case CONFIRM_TYPE_REQUESTNOTIFICATION:
            {
                textKey = (textKey == string.Empty) ? "CTRN" : textKey;
                UpdatePanelUI(textKey, CONFIRM_TYPE_REQUESTNOTIFICATION, RN_NO_BTN);
                break;
            }
            case CONFIRM_TYPE_CLOSENOTIFICATION:
            {
                textKey = (textKey == string.Empty) ? "CTCN" : textKey;
                UpdatePanelUI(textKey, CONFIRM_TYPE_CLOSENOTIFICATION, CN_NO_BTN);
                break;
            }
            default:
				break;
		}
	}

	/// <summary>
	/// The previous showing's listeners are removed, so one click invokes ConfirmButtonClick once,
	/// with this showing's index.
	/// </summary>
	private void UpdatePanelUI( string txtKey, int yesBtnIndex, int noBtnIndex )
	{
		txt_Content.text = MonoSingleton<LocalizationService> .Instance.GetTextByKey (txtKey);
		
		yesBtn.onClick.RemoveAllListeners();
		noBtn.onClick.RemoveAllListeners();
		yesBtn.onClick.AddListener (() => ConfirmButtonClick (yesBtnIndex));
		noBtn.onClick.AddListener(() => ConfirmButtonClick(noBtnIndex));
	}

	/// <summary>
	/// Starts both black backgrounds moving out; a click triggers no other action until MoveOutEnd
	/// runs.
	/// </summary>
	void BeginAnmiOut()
	{
		blackBg.MoveOut(GUIAnimSystem.eGUIMove.Self);;
		blackBg1.MoveOut(GUIAnimSystem.eGUIMove.Self);
	}

	public void MoveInEnd()
	{
	}

	/// <summary>
	/// Each activation refreshes the theme, which needs TSUIController present, and moves both
	/// backgrounds in.
	/// </summary>
	void OnEnable()
	{
        TSUIController.Instance.UpdateThemeDisplay();

        blackBg.MoveIn(GUIAnimSystem.eGUIMove.Self);
		blackBg1.MoveIn(GUIAnimSystem.eGUIMove.Self);
	}

	/// <summary>
	/// Plays the click sound, then starts the coroutine named AppearOut with param, looked up by
	/// name on this component.
	/// </summary>
	public void MoveOut(string param)
	{
			TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
			StartCoroutine ("AppearOut", param);
	}

	//confirm buttons click
	public void ConfirmButtonClick(int whichBtn) 
	{
		iBtnIndex = whichBtn;

		BeginAnmiOut ();
	}

	public void MoveOutEnd()
	{
		// Every no index and most yes indices only close the dialog; only skip level, quit,
		// request notifications and close notifications act.
		switch(iBtnIndex)
		{
            case CN_NO_BTN:
            case RN_NO_BTN:
            case QT_NO_BTN:
            case SL_NO_BTN:
            case RG_NO_BTN:
            case BH_NO_BTN:
            case FF_NO_BTN:
            case GS_NO_BTN:
            case UH_NO_BTN:
            case EG_NO_BTN:
            case GH_NO_BTN:
            case GT_NO_BTN:
                {
                    break;
                }
            case GT_YES_BTN:
			{
				break;
			}
			case GH_YES_BTN:
			{
				break;
			}
			case EG_YES_BTN:
			{
				break;
			}
			case UH_YES_BTN:
			{
				break;
			}
			case GS_YES_BTN:
			{
				break;
			}
			case FF_YES_BTN:
			{
				break;
			}
			case BH_YES_BTN:
			{
				break;
			}
			case RG_YES_BTN:
			{
				break;
			}
            case SL_YES_BTN:
            {
                // This check needs at least 500 gold but deducts none here.
                if(GameManager.Instance.GoldCount >= 500)
                {
                    GamePanelController.Instance.SkipLevel();
                }
                else
                {
                    TSUIController.Instance.ShowTipWithKey("Uncoin");
                }
                break;
            }
            case QT_YES_BTN:
            {
                // Application.Quit has no effect in the Unity Editor.
                Application.Quit();
                break;
            }
            case RN_YES_BTN:
            {
                // Acts only while notifications are off, so confirming again reschedules nothing.
                // Existing notifications are cancelled before the three are created, which avoids
                // duplicates.
                if (PlayerPrefs.GetInt("UseNoti", 0) == 0)
                {
                    TSNotification.Instance.CancelAll();
                    TSNotification.Instance.InitNoti();
                    TSNotification.Instance.CreateLocalNotificationById(TSNotification.DAILY_GIFT);
                    TSNotification.Instance.CreateLocalNotificationById(TSNotification.DAILY_CALL);
                    TSNotification.Instance.CreateLocalNotificationById(TSNotification.TIMELIMIT_GIFT);
                    PlayerPrefs.SetInt("UseNoti", 1);
                    GameManager.Instance.bUseNoti = 1;
                    // The settings button is refreshed only while that panel is visible.
                    if (TSUIController.Instance.settingPanel.activeInHierarchy)
                    {
                        SettingPanelController.Instance.updateButtonType();
                    }
                    // Registers the message handlers; a pair already there is replaced, not added to.
                    TSAppEventTrackerController.Instance.InitFirebaseMessaging();
                }
                break;
            }
            case CN_YES_BTN:
            {
                // Clears the stored flag and the in-memory flag together, then cancels scheduled
                // notifications; the messaging handlers stay registered.
                PlayerPrefs.SetInt("UseNoti", 0);
                GameManager.Instance.bUseNoti = 0;
                SettingPanelController.Instance.updateButtonType();
                TSNotification.Instance.CancelAll();
                break;
            }
		}
		
		// Runs for every index, including ones that no case matches.
		TSUIController.Instance.HideConfirm();
	}

	/// <summary>
	/// Waits twice the transition block time, then ends with no further action.
	/// </summary>
	IEnumerator StartEGYesBtnOver()
	{
		yield return new WaitForSeconds (Transitioner.Instance._transitionBlockAnimationTime * 2);
	}
}
