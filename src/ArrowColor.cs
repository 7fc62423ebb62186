/*
 * When enabled, tints every listed image with theme colour index 3, fully opaque if isNormal is
 * set, otherwise at 0.4 alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowColor : MonoBehaviour {

	public bool isNormal;
	public Image[] ImageColor;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnEnable()
	{
		// The colour is read again on each enable, so a theme change shows the next time the
		// object is enabled.
		for(int i=0;i<ImageColor.Length;i++)
		{
			if(isNormal)
			{
				ImageColor[i].color=GameDataController.Instance.themeColors[GameManager.THEME_TYPE][3];
			}
			else
			{

				float r=GameDataController.Instance.themeColors[GameManager.THEME_TYPE][3].r;
				float g=GameDataController.Instance.themeColors[GameManager.THEME_TYPE][3].g;
				float b=GameDataController.Instance.themeColors[GameManager.THEME_TYPE][3].b;
				ImageColor[i].color=new Color(r,g,b, 0.4f);

			}
		}
	}
	void OnDisable()
	{
		
	}
}
