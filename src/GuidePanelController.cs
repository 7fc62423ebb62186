/*
 * Guide popup that switches between a description view and a move-block view and hides itself on
 * close; enabling it refreshes the theme and starts a one-second timer that sets isClose.
 */
using UnityEngine;
using System.Collections;

public class GuidePanelController : MonoBehaviour {
	
	

	private bool isClose;

	public GameObject obj_DescPanel;
	public GameObject obj_MoveBlockPanel;

	public static GuidePanelController s_instance;
	
	public static GuidePanelController Instance
	{ 
		get
		{
			if(s_instance == null)
			{
				s_instance = GameObject.FindObjectOfType<GuidePanelController>();
			}
			return s_instance;
		}
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () { 



	}
	
	void OnEnable()
	{
		TSUIController.Instance.UpdateThemeDisplay();

		// Restarts the timer on every enable; deactivating the object stops the coroutine.
		StartCoroutine (closeSetting ());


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


		gameObject.SetActive (false); 
	}



	/// <summary>
	/// 1 shows the description and 2 the move-block panel; other values change nothing.
	/// </summary>
	public void ShowPanelWithIndex(int iIndex)
	{
		if (iIndex == 1) {

			obj_DescPanel.SetActive(true);
			obj_MoveBlockPanel.SetActive(false);

		} else if (iIndex == 2)
		{
			
			obj_DescPanel.SetActive(false);
			obj_MoveBlockPanel.SetActive(true);

		}
	}


}
