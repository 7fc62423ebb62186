/*
 * Sets up a level scene. It spawns a coin under each coin anchor and an endpoint under the
 * endpoint holder, then plays an intro in which the coins, sight, endpoint and blocks scale up
 * from zero while guide graphics fade to half alpha. A stored coin status from GameManager decides
 * which coins lose their child objects, and GetLevelCoinStatus reads that state back in the same
 * -1/0/1/2 encoding. After the intro, movable blocks tween to positions kept in GameManager, which
 * NowMoveBlockPos can reset to zero. Other scripts reach the object through the static instance
 * set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LevelInfoController : MonoBehaviour {

	public int			i_MaxBounceCount;
	public GameObject	obj_EndPoint;
	public GameObject    obj_GiftBoxPos;
	/// <summary>
	/// Anchors for coins. Start puts one coin clone under each anchor and stores them in obj_Coins
	/// in the same order.
	/// </summary>
	public GameObject[]	obj_CoinsPos;
	[HideInInspector]
	public GameObject[] obj_Coins;
	public GameObject	prefab_Coin;
	public GameObject	prefab_EndPoint;
	public GameObject[] obj_Switchs;
	public GameObject[]	obj_NeedChange;
	public GameObject   sightObject;

	/// <summary>
	/// Paired by index with GameManager.Instance.list_moveBlock_Vec in savePos and NowMoveBlockPos,
	/// so that list needs at least as many entries as this one.
	/// </summary>
	public List<GameObject> list_moveBlock = new List<GameObject>();
	public static LevelInfoController instance;

	public GameObject[] GuideObject;
	public GUIAnim[] GuideAnim;
	public float HintRotation;

	public GameObject obj_SightareaMin;
	public GameObject obj_SightareaMax;



	void Start () {
		// Instantiate Coin
		obj_Coins = new GameObject[obj_CoinsPos.Length];
		for (int i = 0; i < obj_CoinsPos.Length; i++)
        {
            GameObject coin = Instantiate(prefab_Coin);
            // The parent is set before the local scale and position, so both are relative to the
            // anchor and the coin sits at its centre.
            coin.transform.parent = obj_CoinsPos[i].transform;
			coin.transform.localScale = Vector3.one;			
			coin.transform.localPosition = Vector3.zero;
			obj_Coins[i] = coin;
		}

		// Instantiate EndPoint
		GameObject endpointClone = Instantiate(prefab_EndPoint);
		endpointClone.transform.parent = obj_EndPoint.transform;
		endpointClone.transform.localScale = Vector3.one;
		// Made the first child so it comes before any siblings already under the endpoint holder.
		endpointClone.transform.SetAsFirstSibling();
		endpointClone.transform.localPosition = Vector3.zero;
		
		// Change EndPiont to sight
		endpointClone.transform.up = sightObject.transform.localPosition;

		// Show Ui
		GamePanelController.Instance.UpdateCountDownNum(i_MaxBounceCount);
		// reset hit count
        TSSoundController.Instance.ResetHitCount();

		// Runs after the coin loop because it indexes obj_Coins.
		InitCoinWithStatus(GameManager.Instance.currentChapter, GameManager.Instance.currentLevel);
        TSUIController.Instance.UpdateLevelThemeDisplay();
        StartCoroutine(showLevel());
    }
	
	/// <summary>
	/// Everything is first set to zero scale, then tweened back to one over 0.3 s. The 0.2 s wait
	/// means savePos starts its block moves before those scale tweens finish.
	/// </summary>
	IEnumerator showLevel()
	{
		GameObject Sight = GameObject.Find("Sight");
		// Found by the default clone name; renaming the prefab assigned to prefab_EndPoint breaks this lookup.
		GameObject Endpoint = GameObject.Find("Endpoint(Clone)");
		GameObject Endpoint_Particle = GameObject.Find("Endpoint_Particle");
		GameObject blockParent = GameObject.Find("BlockParent");

		for (int i = 0; i < obj_Coins.Length; i++)
		{
			obj_Coins[i].transform.localScale = Vector3.zero;
		}

		Sight.transform.localScale = Vector3.zero;
		Endpoint.transform.localScale = Vector3.zero;
		Endpoint_Particle.transform.localScale = Vector3.zero;

		for (int i = 0; i < blockParent.transform.childCount; i++)
		{
			GameObject go = blockParent.transform.GetChild(i).gameObject;
			go.transform.localScale = Vector3.zero;
			iTween.ScaleTo(go, iTween.Hash("local", true, "scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic));
		}

		GameObject[] Guides = GameObject.FindGameObjectsWithTag("Guide");

		for (int i = 0; i < Guides.Length; i++)
		{
			// Images fade to alpha 0.5 through iTween, while Text is snapped to alpha 0 and then
			// cross-faded to 0.5 over 0.3 s, so both end half transparent.
			if (Guides[i].GetComponent<Image>())
			{
				iTween.FadeTo(Guides[i], iTween.Hash("amount", 0.5, "time", 0.3f));
			}
			else if (Guides[i].GetComponent<Text>())
			{
				Guides[i].GetComponent<Text>().CrossFadeAlpha(0f, 0, false);
				Guides[i].GetComponent<Text>().CrossFadeAlpha(0.5f, 0.3f, false);
			}
		}
		

		iTween.ScaleTo(Sight, iTween.Hash("local", true, "scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo(Endpoint, iTween.Hash("local", true, "scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo(Endpoint_Particle, iTween.Hash("local", true, "scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
		for (int i = 0; i < obj_Coins.Length; i++)
		{
			iTween.ScaleTo(obj_Coins[i], iTween.Hash("local", true, "scale", Vector3.one, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
		}
		yield return new WaitForSeconds(0.2f);
		savePos();
	}


	public void InitCoinWithStatus(int iChapter, int iLevel)
	{
		// Case 0 acts on obj_Coins[0], case 1 on obj_Coins[1] and case 2 on both. A value of -1 or
		// any other value leaves the coins as spawned.
		int iLevelStatus = GameManager.Instance.s_aLevelStatus[iChapter][iLevel];
		LevelInfoController levelInfo = GetComponent<LevelInfoController>();
		switch (iLevelStatus)
		{
			// No Coin
			case -1:
				break;
			// Right Coin
			case 0:
				// GetComponentsInChildren includes the coin root itself, named Coin(Clone), so the
				// name check keeps the root and destroys every descendant. The coin is left with
				// no children, which is the state GetLevelCoinStatus counts.
				Transform[] childTrans = levelInfo.obj_Coins[0].GetComponentsInChildren<Transform>();
				foreach (var trans in childTrans)
				{
					if(trans.name != "Coin(Clone)")
						Destroy(trans.gameObject);
				}
				break;
			// Left Coin
			case 1:
				childTrans = levelInfo.obj_Coins[1].GetComponentsInChildren<Transform>();
				foreach (var trans in childTrans)
				{
					if(trans.name != "Coin(Clone)")
						Destroy(trans.gameObject);
				}
				break;
			// Both
			case 2:
				// Indexes obj_Coins[0] and obj_Coins[1], so at least two coins must exist for this
				// case.
				for (int i = 0; i < 2; i++)
				{
					childTrans = levelInfo.obj_Coins[i].GetComponentsInChildren<Transform>();
					foreach (var trans in childTrans)
					{
						if(trans.name != "Coin(Clone)")
							Destroy(trans.gameObject);
					}
				}
				break;
			default:
				break;
		}
	}

	public void hideBlockParent()
	{
		// Scales every block and coin to zero, and nothing here tweens them back.
		GameObject blockParent = GameObject.Find("BlockParent");
		for (int i = 0; i < blockParent.transform.childCount; i++)
		{
			GameObject go = blockParent.transform.GetChild(i).gameObject;
			iTween.ScaleTo(go, iTween.Hash("local", true, "scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic));
		}
		for (int i = 0; i < obj_Coins.Length; i++)
		{
			iTween.ScaleTo(obj_Coins[i], iTween.Hash("local", true, "scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
		}
	}

	/// <summary>
	/// Deactivates BlockParent rather than destroying it, and does nothing when no active object
	/// with that name is found.
	/// </summary>
	public void deletBlockParent()
	{
		GameObject blockParent = GameObject.Find("BlockParent");
		if (blockParent != null)
		{
			blockParent.SetActive(false);
		}
	}

	public void hideLevelObject()
	{
		// Deactivates only direct children, so the controller's own object stays active.
		for (int i = 0; i < transform.childCount; ++i)
		{
			GameObject go = transform.GetChild(i).gameObject;
			go.SetActive(false);
		}
	}

	/// <summary>
	/// Sets the stored vector of every movable block to zero, so the next savePos moves each block
	/// to its local origin.
	/// </summary>
	public void NowMoveBlockPos()
	{
		for (int i = 0; i < list_moveBlock.Count; ++i)
		{
			GameManager.Instance.list_moveBlock_Vec[i] = Vector3.zero;
		}
	}

	public void savePos()
	{
		for (int i = 0; i < list_moveBlock.Count; ++i)
		{
			
			// A local-space linear move over 0.15 s that ignores time scale, so it still runs when
			// Time.timeScale is 0.
			iTween.MoveTo(list_moveBlock[i] ,iTween.Hash("easeType",iTween.EaseType.linear,"isLocal",true,"position",GameManager.Instance.list_moveBlock_Vec[i],"time", 0.15f, "ignoretimescale", true));
		}

	}

	/// <summary>
	/// Counts the coins that have no children and maps the count. A count of 0 gives -1. A count of
	/// 1 gives 0 if obj_Coins[0] is the empty one, otherwise 1. A count of 2 gives 2, and more than
	/// two gives -1. Example: obj_Coins[0] has children and obj_Coins[1] has none, so the count is
	/// 1 and the result is 1.
	/// </summary>
	public int GetLevelCoinStatus()
	{
		int iCurrStatus = 0;
		int iCurrCoinCnt = 0;
		for (int i = 0; i < obj_Coins.Length; i++)
		{
			if (obj_Coins[i].transform.childCount == 0)
			{
				iCurrCoinCnt++;
			}
		}
		switch (iCurrCoinCnt)
		{
			case 0:
				iCurrStatus = -1;
				break;
			case 1:
				// right
				if (obj_Coins[0].transform.childCount == 0)
				{
					iCurrStatus = 0;
				}
				// left
				else
				{
					iCurrStatus = 1;
				}
				break;
			case 2:
				iCurrStatus = 2;
				break;
			default:
				iCurrStatus = -1;
				break;
		}
		return iCurrStatus;
	}


	void Update()
	{
		
	}

	void Awake()
	{
		// Set in Awake so that other scripts can use instance from their Start.
		instance = this;
	}

}
