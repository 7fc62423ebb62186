/*
 * Level-select button that shows one state panel from obj_Panels, starts its level when clicked,
 * and animates a saw or pass-panel markers in and out. The static PANEL_ values are indexes into
 * obj_Panels, so its order must match them: cannot, pass0, pass1, pass2 and skip at 1 to 5.
 * PANEL_CURR is static, shared by every button, and starts at 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml.Serialization;

public class LevelBtnController : MonoBehaviour {
	public Text txt_Level;
	
	public static int PANEL_CANNOT = 1;
	
	public static int PANEL_PASS0 = 2;
	public static int PANEL_PASS1 = 3;
	public static int PANEL_PASS2 = 4;
	public static int PANEL_SKIP = 5;
	
	public SawToothSharpController stsc;
	public GameObject saw;

	public static int PANEL_CURR; 
	public GameObject[] obj_Panels; 
	/// <summary>
	/// Activates only obj_Panels[iIndex] and deactivates the rest. When that index is PANEL_CURR,
	/// it also resets the panel's rotation and lets its RotatingOffset update. An out-of-range
	/// index hides every panel.
	/// </summary>
	public void ShowPanelWithIndex(int iIndex)
	{
		for (int i = 0; i < obj_Panels.Length; i++) {
			if (i == iIndex) {
				obj_Panels [i].SetActive (true);

				if (iIndex == PANEL_CURR) {
					
					obj_Panels[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
					
					obj_Panels[i].GetComponent<RotatingOffset>().bCanUpdate = true;
				}
					
					
			} else {
				obj_Panels [i].SetActive (false);
			}
		} 
	} 

	void Start () {
		
	}
	
	void Update () {
		

	}
	
	void OnEnable(){
		// Re-enables the button each time it is shown, undoing the lock set in LevelBtnClick.
		GetComponent<Button>().interactable = true; 
	}
	
	public void LevelBtnClick(){

        // Locking first stops repeated clicks from starting the game twice.
        GetComponent<Button>().interactable = false; 

		TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.FIRE_BALL);
		
		
		
		obj_Panels [PANEL_CURR].GetComponent<RotatingOffset>().bCanUpdate = false;
		
		txt_Level.transform.localScale = Vector3.zero;
		
		LevelInfoController.instance.NowMoveBlockPos ();

        LevelPanelController.Instance.DisableClickEvent();
        // The label holds the 1-based level number, so "5" starts level index 4; non-numeric text
        // makes int.Parse throw.
        LevelPanelController.Instance.GotoGame(int.Parse(txt_Level.text) - 1);
	}
	
	//關卡狀態 
	public void UpdateLevelBtnStatus(int iStatus)
	{
		// Status -1 shows pass0, 0 or 1 show pass1, 2 shows pass2, and 5 shows the skip panel;
		// other values, including 3 and 4, leave the panels unchanged.
		if (iStatus == -1) {
			ShowPanelWithIndex (PANEL_PASS0);
			
		} else if (iStatus == 0 || iStatus == 1) {


			ShowPanelWithIndex (PANEL_PASS1);
		} else if (iStatus == 2) {
			//至少兩星

 
			ShowPanelWithIndex (PANEL_PASS2);

        } else if (iStatus == PANEL_SKIP)
        {
            ShowPanelWithIndex(PANEL_SKIP);
        }
	}
	 
	/// <summary>
	/// When the current panel is active, the saw scales to full size over 0.2 s. Otherwise the
	/// first active pass panel (checked pass0, then pass1, then pass2) fades itself and every
	/// descendant not named center to full alpha over 0.1 s.
	/// </summary>
	public void ShowSaw(){ 
	    
		if(obj_Panels[PANEL_CURR].activeInHierarchy)
		{
			Hashtable scaleArgs = new Hashtable();
			scaleArgs.Add("time",0.2f);
			scaleArgs.Add("easeType", iTween.EaseType.linear);

			scaleArgs.Add ("islocal", true);  
			
			scaleArgs.Add("scale", Vector3.one);
			iTween.ScaleTo(saw,scaleArgs);
		}
		else if(obj_Panels[PANEL_PASS0].activeInHierarchy 
		        || obj_Panels[PANEL_PASS1].activeInHierarchy
		        || obj_Panels[PANEL_PASS2].activeInHierarchy)
		{
			
			GameObject passPanel = null;
			
			if(obj_Panels[PANEL_PASS0].activeInHierarchy)
			{
				passPanel = obj_Panels[PANEL_PASS0];
			}
			else if(obj_Panels[PANEL_PASS1].activeInHierarchy)
			{
				passPanel = obj_Panels[PANEL_PASS1];
			}
			else if(obj_Panels[PANEL_PASS2].activeInHierarchy)
			{
				passPanel = obj_Panels[PANEL_PASS2];
			} 
			if(passPanel != null) 
			{

				Transform[] trsPoints = passPanel.GetComponentsInChildren<Transform> ();
				foreach (Transform pt in trsPoints) 
				{
					if(pt.name != "center")
						iTween.FadeTo(pt.gameObject,1f,0.1f);
				}
			} 
		} 
	}
	/// <summary>
	/// Reverses ShowSaw: the saw scales to zero, or only the descendant named leap0, leap1 or leap2
	/// that matches the active pass panel fades out.
	/// </summary>
	public void HideSaw(){ 
	    
		if(obj_Panels[PANEL_CURR].activeInHierarchy)
		{
			Hashtable scaleArgs = new Hashtable();
			scaleArgs.Add("time",0.2f);
			scaleArgs.Add("easeType", iTween.EaseType.linear);
			
			scaleArgs.Add ("islocal", true); 
			
			scaleArgs.Add("scale", Vector3.zero);
			iTween.ScaleTo(saw,scaleArgs);
		}
		else if(obj_Panels[PANEL_PASS0].activeInHierarchy 
		        || obj_Panels[PANEL_PASS1].activeInHierarchy
		        || obj_Panels[PANEL_PASS2].activeInHierarchy)
		{
			
			GameObject passPanel = null;
			
			string leapName = string.Empty;
			
			if(obj_Panels[PANEL_PASS0].activeInHierarchy)
			{
				passPanel = obj_Panels[PANEL_PASS0];
				
				leapName = "leap0";
			}
			else if(obj_Panels[PANEL_PASS1].activeInHierarchy)
			{
				passPanel = obj_Panels[PANEL_PASS1];
				
				leapName = "leap1";
			}
			else if(obj_Panels[PANEL_PASS2].activeInHierarchy)
			{
				passPanel = obj_Panels[PANEL_PASS2];
				
				leapName = "leap2";
			} 
			if(passPanel != null)
			{
				Transform[] trsPoints = passPanel.GetComponentsInChildren<Transform> ();
				foreach (Transform pt in trsPoints) 
				{

					if(pt.name == leapName)
						iTween.FadeTo(pt.gameObject,0,0.1f);
				}
			} 
		} 
	} 
	
	public void SetLevelText(string strLevel){
		txt_Level.text = strLevel;
	}

}
