/*
 * Sets game state and recolors the centre ball for an animated object; Start records this object
 * as BallObject, which AreaController later uses to reach its Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimEvents : MonoBehaviour {
		public GameObject BallObject;
		public static AnimEvents s_instance;

		public static AnimEvents Instance
		{
		get {
				if (s_instance == null) {
						s_instance = FindObjectOfType<AnimEvents> ();
				}
				return s_instance;
		}
		}
		// Use this for initialization
		void Start () {
		BallObject = gameObject;
		}

		// Update is called once per frame
		void Update () {
	
		}
		public void showMsg()
		{
				GameManager.Instance.isCanShowArrow = true;
		}
		/// <summary>
		/// Keeps the RGB of theme colour index 3 but sets alpha to 0, so the "centerball" image
		/// goes invisible without losing its tint.
		/// </summary>
		public void hideBall()
		{
		Color themeColor = GameDataController.Instance.themeColors [GameManager.THEME_TYPE] [3];
		GameObject.Find ("centerball").GetComponent<Image> ().color = new Color (themeColor.r, themeColor.g, themeColor.b, 0f);
		}


}
