/*
 * Language picker popup. Opening it animates in and places the selection frame on the current
 * language's button. Choosing a language moves the frame, saves the index under
 * CurrentLanguageType, switches the localization, animates out, resets notifications and tells the
 * settings panel to update its rate button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 

public class LanguagePanelController : MonoBehaviour {
	public GUIAnim m_BlackBg;
	public GUIAnim m_LanguageGroup;
	
	public Button[] LanguageBtn; 
	public string[] languages; 
 
	public static int m_type;
	public Image img_Frame;  
	
	private bool isClose = true; 
	public static LanguagePanelController s_instance;  
	
	public static LanguagePanelController Instance
	{
		
		get
		{
			if (s_instance == null)
			{
				s_instance = GameObject.FindObjectOfType<LanguagePanelController>();
			}
			return s_instance;
		}
	}
	
	// Use this for initialization
	void Start () { 
		
	}
	
	// Update is called once per frame
	void Update () { 
		
	}
	
	void OnEnable()
	{
		TSUIController.Instance.UpdateThemeDisplay();
		m_BlackBg.MoveIn();
		m_LanguageGroup.MoveIn();
		MoveFrameToLanguage (GameManager.LANGUAGE_TYPE);
	}
	
	void OnDisable()
	{
		
	}
	
	IEnumerator closeSetting()
	{
		yield return new WaitForSeconds(1F);
		isClose = true;
	} 
	
	public void closeClick(){
		
		TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK_REVERSE);
		// closeClick only animates out; ClosePanel is what deactivates the object.
		m_BlackBg.MoveOut();
		m_LanguageGroup.MoveOut ();
	}
	
	public void chooseLanguage(int type)
	{
		
		TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK_PAPER); 
		
		MoveFrameToLanguage (type);
		 
		// type indexes both LanguageBtn and languages, so the two arrays must line up and cover
		// every stored LANGUAGE_TYPE.
		GameManager.LANGUAGE_TYPE = type;
		PlayerPrefs.SetInt ("CurrentLanguageType", GameManager.LANGUAGE_TYPE); 
		
		MonoSingleton<LocalizationService>.Instance.Localization = languages[type];

		closeClick ();
		TSNotification.Instance.ResetAllNoti ();

		TSUIController.Instance.settingPanel.SendMessage ("updateRateBtn");
	} 
	
	private void MoveFrameToLanguage(int type){ 
		 
		// Reparenting the frame under the chosen button and zeroing localPosition centres the
		// frame on that button.
		img_Frame.transform.parent = LanguageBtn[type].transform;
		img_Frame.transform.localPosition = Vector3.zero;
	}

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }


}  
