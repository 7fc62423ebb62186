/*
 * Runs the in-level HUD: it shows chapter and level numbers and slides a bottom bar in and out. It
 * routes hint, skip, pause, rewarded-video and switch actions to GameManager, TSUIController,
 * ADSController and the BallController found by tag. Each enable resets layout, text alpha and the
 * hint and video buttons, then starts a once-per-second poll for a ready rewarded video. The poll
 * stops when a video is ready, when ads are removed, or when the panel is disabled. Win, skip and
 * reload run as coroutines with short waits, so the level is rebuilt only after the hide tweens
 * have had time to play.
 */
using System;
using System.Collections;
using eageramoeba.Lasers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePanelController : MonoBehaviour
{
    public Button btn_Exitgame;

    public GameObject obj_AskFriend;

    public Button btn_UseHint;

    public Button btn_SkipLevel;

    public Button Btn_Watchvideo;

    public Text txt_HintCount;

    public Text txt_currLevel;

    public Text txt_currChapter;

    public Text txt_currCountDown;

    public Text txt_freecount;

    public GameObject obj_GiftBox;

    /// <summary>
    /// Pulsed in early levels by GuideToRecommend and moved to x = 0 by RefreshFreeCountText when
    /// the no-ads purchase exists.
    /// </summary>
    public GameObject PauseBtn;

    public GameObject watchVideoObject;

    public Image img_ConverImg;

    /// <summary>
    /// Its gravityScale switches between 40 and 4 through AddRotateSpeed and SubRotateSpeed.
    /// </summary>
    public Rigidbody2D rigi_Rotate;

    private int currCountDownNum;

    public bool bIsDebug;

    /// <summary>
    /// The bottom bar: GameStartAni eases it to local y = -521 and GameEndAni eases it down to y =
    /// -952.
    /// </summary>
    public GameObject DownObject;
    /// <summary>
    /// Reset to local x = 300 each time StartReload builds a level.
    /// </summary>
    public GameObject slideObject;
    public GameObject PreciseShot;

    public static GamePanelController s_instance;

    /// <summary>
    /// Lazily finds the first GamePanelController in the scene when the static field is empty.
    /// Unity's overloaded == also treats a destroyed instance as null, so a destroyed panel is
    /// looked up again.
    /// </summary>
    public static GamePanelController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<GamePanelController>();
            }

            return s_instance;
        }
    }

    /// <summary>
    /// Runs once per component lifetime, so the enter-game event is logged once, while OnEnable's
    /// refresh runs every time the panel is shown.
    /// </summary>
    private void Start()
    {
        TSAppEventTrackerController.Instance.LogEventBehavior(TSAppEventTrackerController.LOG_INTOGAME, string.Empty, string.Empty, string.Empty);
    }

    public void RefreshLevelDisplay()
    {
        // Chapter and level are zero-based, so they are shown plus one and padded to two digits:
        // currentLevel 4 becomes "05".
        this.txt_currChapter.text = String.Format("{0:D2}", GameManager.Instance.currentChapter + 1);
        this.txt_currLevel.text = String.Format("{0:D2}", GameManager.Instance.currentLevel + 1);
        // The large faint countdown text shows the same level number as txt_currLevel.
        this.txt_currCountDown.text = String.Format("{0:D2}", GameManager.Instance.currentLevel + 1);
        this.btn_UseHint.interactable = true;
    }

    private void OnEnable()
    {
        TSUIController.Instance.UpdateThemeDisplay();
        // Color is a struct, so c is a copy and must be assigned back for the alpha change to
        // show. Theme 2 uses alpha 0.04 and every other theme uses 0.02.
        Color c = this.txt_currCountDown.color;
        if (GameManager.THEME_TYPE == 2)
        {
            c.a = 0.04f;
            this.txt_currCountDown.color = c;
        }
        else
        {
            c.a = 0.02f;
            this.txt_currCountDown.color = c;
        }
        TSUIController.Instance.HideGoldGroup();
        this.RefreshLevelDisplay();
        GameManager.Instance.RefreshGoldText();
        this.GuideToRecommend();
        this.RefreshFreeCountText();
        StartCoroutine(GameStartAni());
        GameManager.i_FreeCoinTime = GameManager.Instance.GetFreeCoinTime();
        // The video button starts disabled and only CheckAdsReady turns it on.
        this.Btn_Watchvideo.interactable = false;
        // Cancelling first keeps repeated enables from stacking several polls. When no free views
        // remain, no poll starts and the button stays disabled.
        CancelInvoke("CheckAdsReady");
        if (GameManager.i_FreeCoinTime > 0) InvokeRepeating("CheckAdsReady", 1.0f, 1.0f);
        this.btn_UseHint.interactable = true;
    }

    private void OnDisable()
    {
        // Stops the ad poll while the panel is hidden; OnEnable starts it again.
        CancelInvoke("CheckAdsReady");
    }

    /// <summary>
    /// Puts the four buttons at local y = 10 on tablet layouts and at y = 0 otherwise, then eases
    /// the bottom bar up into view over 0.5 s.
    /// </summary>
    IEnumerator GameStartAni()
    {
        Vector3 tempVec = Vector3.zero;

        if (TSUIController.Instance.CheckIsPad())
        {
            tempVec = this.btn_UseHint.transform.localPosition;
            tempVec.y = 10.0f;
            this.btn_UseHint.transform.localPosition = tempVec;

            tempVec = this.Btn_Watchvideo.transform.localPosition;
            tempVec.y = 10.0f;
            this.Btn_Watchvideo.transform.localPosition = tempVec;

            tempVec = this.obj_AskFriend.transform.localPosition;
            tempVec.y = 10.0f;
            this.obj_AskFriend.transform.localPosition = tempVec;

            tempVec = this.PauseBtn.transform.localPosition;
            tempVec.y = 10.0f;
            this.PauseBtn.transform.localPosition = tempVec;
        }
        else
        {
            tempVec = this.btn_UseHint.transform.localPosition;
            tempVec.y = 0.0f;
            this.btn_UseHint.transform.localPosition = tempVec;

            tempVec = this.Btn_Watchvideo.transform.localPosition;
            tempVec.y = 0.0f;
            this.Btn_Watchvideo.transform.localPosition = tempVec;

            tempVec = this.obj_AskFriend.transform.localPosition;
            tempVec.y = 0.0f;
            this.obj_AskFriend.transform.localPosition = tempVec;

            tempVec = this.PauseBtn.transform.localPosition;
            tempVec.y = 0.0f;
            this.PauseBtn.transform.localPosition = tempVec;
        }
        iTween.MoveTo(DownObject, iTween.Hash("easeType", iTween.EaseType.easeInOutBack, "isLocal", true, "position", new Vector3(0, -521f, 0f), "time", 0.5f));
        // CrossFadeAlpha tweens the CanvasRenderer alpha, which is separate from the colour alpha
        // set in OnEnable, so the text comes back after HideLevelAni faded it to 0 while keeping
        // its faint theme alpha.
        this.txt_currCountDown.CrossFadeAlpha(5f, 0.5f, false);
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Sends the bottom bar below its shown position, then after 0.1 s starts hiding the level
    /// objects.
    /// </summary>
    public IEnumerator GameEndAni()
    {
        iTween.MoveTo(DownObject, iTween.Hash("easeType", iTween.EaseType.easeInOutBack, "isLocal", true, "position", new Vector3(0, -952f, 0f), "time", 0.5f));
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(HideLevelAni());
    }

    /// <summary>
    /// Looks up the level objects by name and tag; any of them may be missing, so each one is
    /// checked before it is tweened.
    /// </summary>
    public IEnumerator HideLevelAni()
    {
        this.txt_currCountDown.CrossFadeAlpha(0f, 0.5f, false);
        GameObject Sight = GameObject.Find("Sight");
        GameObject Endpoint = GameObject.Find("Endpoint(Clone)");
        GameObject Endpoint_Particle = GameObject.Find("Endpoint_Particle");
        GameObject blockParent = GameObject.Find("BlockParent");
        GameObject ShootBall = GameObject.Find("ShootBall(Clone)");

        GameObject[] Coins = GameObject.FindGameObjectsWithTag("Coin");

        // The ball is hidden at once, while the other objects shrink to zero scale over 0.3 s.
        if (ShootBall)
        {
            ShootBall.SetActive(false);
        }
        if (blockParent)
        {
            // Only direct children of BlockParent are scaled; deeper children shrink along with
            // their parent.
            for (int i = 0; i < blockParent.transform.childCount; i++)
            {
                GameObject child = blockParent.transform.GetChild(i).gameObject;
                iTween.ScaleTo(child, iTween.Hash("local", true, "scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeOutCubic));
            }
        }
        if (Sight)
        {
            iTween.ScaleTo(Sight, iTween.Hash("local", true, "scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        }
        if (Endpoint)
        {
            iTween.ScaleTo(Endpoint, iTween.Hash("local", true, "scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        }
        if (Endpoint_Particle)
        {
            iTween.ScaleTo(Endpoint_Particle, iTween.Hash("local", true, "scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
        }
        if (Coins.Length > 0)
        {
            for (int j = 0; j < Coins.Length; j++)
            {
                iTween.ScaleTo(Coins[j], iTween.Hash("local", true, "scale", Vector3.zero, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
            }
        }
        // 隐藏新手引导UI图节点
        GameObject[] Guides = GameObject.FindGameObjectsWithTag("Guide");
        if (Guides.Length > 0)
        {
            for (int j = 0; j < Guides.Length; j++)
            {
                // Image guides fade through iTween and Text guides through CrossFadeAlpha; a guide
                // object with neither component is left as it is.
                if (Guides[j].GetComponent<Image>())
                {
                    iTween.FadeTo(Guides[j], iTween.Hash("amount", 0, "time", 0.3f));
                }
                else if (Guides[j].GetComponent<Text>())
                {
                    Guides[j].GetComponent<Text>().CrossFadeAlpha(0.0f, 0.3f, false);
                }
            }
        }

        // Yields for a single frame, so the coroutine ends without waiting for the 0.3 s tweens.
        yield return 1;
    }

    /// <summary>
    /// Without the no-ads purchase, the free-video counter is shown, and the whole video object is
    /// hidden when the count reaches 0. With the purchase, the video button is disabled and scaled
    /// to zero, and the pause button is moved to x = 0.
    /// </summary>
    public void RefreshFreeCountText()
    {
        if (!ADSController.Instance.IsNoAdsInAppPurchased())
        {
            GameManager.i_FreeCoinTime = GameManager.Instance.GetFreeCoinTime();
            if (GameManager.i_FreeCoinTime > 0)
            {
                this.watchVideoObject.SetActive(true);
                this.txt_freecount.text = GameManager.i_FreeCoinTime.ToString();
            }
            else
            {
                this.txt_freecount.text = "0";
                this.watchVideoObject.SetActive(false);
            }
        }
        else
        {
            this.Btn_Watchvideo.interactable = false;
            this.Btn_Watchvideo.transform.localScale = Vector3.zero;
            Vector3 vtemp_pos = this.PauseBtn.transform.localPosition;
            vtemp_pos.x = 0f;
            this.PauseBtn.transform.localPosition = vtemp_pos;
        }
    }

    /// <summary>
    /// Raises the gravity scale to 40 and schedules the reset to 4 after 2 s. A second call within
    /// that window schedules another reset.
    /// </summary>
    private void AddRotateSpeed()
    {
        this.rigi_Rotate.gravityScale = 40.0f;
        Invoke("SubRotateSpeed", 2.0f);
    }

    private void SubRotateSpeed()
    {
        this.rigi_Rotate.gravityScale = 4.0f;
    }

    /// <summary>
    /// Called every second by InvokeRepeating. While no video is ready it keeps polling. Once a
    /// video is ready it enables the button only if free views remain, then stops polling. With the
    /// no-ads purchase it stops without enabling anything.
    /// </summary>
    void CheckAdsReady()
    {
        if (!ADSController.Instance.IsNoAdsInAppPurchased())
        {
            if (ADSController.Instance.isADSRewardVideoReady())
            {
                if (GameManager.Instance.GetFreeCoinTime() > 0)
                {
                    this.Btn_Watchvideo.interactable = true;
                }
                CancelInvoke("CheckAdsReady");
            }
        }
        else
        {
            CancelInvoke("CheckAdsReady");
        }
    }
	
    void Update()
    {
    }

    /// <summary>
    /// For level indexes 0 to 2 the pause button pulses between scale 1 and 1.15 every second. From
    /// index 3 on, all its iTween tweens are stopped and its scale is reset to 1.
    /// </summary>
    public void GuideToRecommend()
    {
        if (GameManager.Instance.currentLevel < 3)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("islocal", true);
            hashTable.Add("scale", new Vector3(1.15f, 1.15f, 1f));
            hashTable.Add("time", 1.0f);
            hashTable.Add("loopType", "pingPong");
            hashTable.Add("easeType", iTween.EaseType.linear);
            iTween.ScaleTo(PauseBtn, hashTable);
        }
        else
        {
            iTween.Stop(PauseBtn);
            PauseBtn.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    /// <summary>
    /// The cover image stays active during StartDoWinAction's 0.5 s wait and is turned off only
    /// after the win screen is shown.
    /// </summary>
    public void DoWinAction()
    {
        EnableConverImg();
      StartCoroutine(StartDoWinAction());
    }

    public void EnableConverImg()
    {
        this.img_ConverImg.gameObject.SetActive(true);
    }

    public void DisableConverImg()
    {
        this.img_ConverImg.gameObject.SetActive(false);
    }

    private IEnumerator StartDoWinAction()
    {

        yield return new WaitForSeconds(0.5f);
        GameManager.Instance.ReportScore();

        TSUIController.Instance.ShowWin();
        LevelInfoController.instance.hideLevelObject();

        DisableConverImg();
    }

    /// <summary>
    /// Unlike a win, a loss shows its screen at once, with no delay, and adds one to the loss
    /// counter.
    /// </summary>
    public void DoLoseAction()
    {
        GameManager.Instance.iLoseTimes++;
        TSUIController.Instance.ShowLose();
        LevelInfoController.instance.hideLevelObject();
    }

    /// <summary>
    /// StartCoroutine runs StartReload up to its first yield straight away, so the dotted line is
    /// hidden now, while the level itself is built 0.5 s later. The display refresh below uses the
    /// unchanged current level.
    /// </summary>
    public void Reload()
    {
        this.btn_UseHint.interactable = true;
        StartCoroutine(this.StartReload());
        this.RefreshLevelDisplay();
        this.GuideToRecommend();
    }


    public void RefreshHintText()
    {
        this.txt_HintCount.text = GameManager.Instance.HintCount.ToString();
    }

    /// <summary>
    /// designLevel holds the level count per chapter, and s_aLastLevel holds the one-based furthest
    /// unlocked level. With 40 levels, CurrLevel 39 gives 41 &gt; 40 and shows the last-level tip.
    /// With s_aLastLevel 10, CurrLevel 5 gives 6 &lt; 10, so play moves on for free. In any other
    /// case the skip costs 500 gold.
    /// </summary>
    public void SkipLevel()
    {
        int currentChapter_LevelCount = GameManager.Instance.designLevel[GameManager.Instance.currentChapter];
        int CurrLevel = GameManager.Instance.currentLevel;
        int currentChapter = GameManager.Instance.currentChapter;

        //最后一关
        if (CurrLevel + 2 > currentChapter_LevelCount)
        {
            TSUIController.Instance.ShowTip(MonoSingleton<LocalizationService>.Instance.GetTextByKey("LastLevel"));
        }
        //直接进下一关
        else if (CurrLevel + 1 < GameManager.Instance.s_aLastLevel[currentChapter])
        {
            LosePanelController.Instance.AnimationMoveOut(true);
            GameManager.Instance.NextBtnClick();
        }
        //跳过下一关
        else
        {
            GameManager.loseTime = 0;//重置复活状态
            GameManager.Instance.SubGoldCount(500);
            LosePanelController.Instance.AnimationMoveOut(true);
            GamePanelController.Instance.DoSkipLevel();
        }
    }

    /// <summary>
    /// Marks the current level with status -1 and one star, and unlocks one more level before
    /// saving. For example, CurrLevel 9 with s_aLastLevel 10 becomes s_aLastLevel 11 and
    /// currentLevel 10.
    /// </summary>
    public void DoSkipLevel()
    {
        int currentChapter_LevelCount = GameManager.Instance.designLevel[GameManager.Instance.currentChapter];
        int CurrLevel = GameManager.Instance.currentLevel;
        int currentChapter = GameManager.Instance.currentChapter;

        GameManager.Instance.s_aLevelStatus[currentChapter][CurrLevel] = -1;
        GameManager.Instance.s_aLevelStars[currentChapter][CurrLevel] = 1;
        GameManager.Instance.s_aLastLevel[currentChapter] += 1;
        GameManager.Instance.RefreshPrefData();

        GameManager.Instance.currentLevel = GameManager.Instance.s_aLastLevel[currentChapter] - 1;
        GameManager.Instance.is_canTouch = true;
        // Zeroes each stored moving-block vector in place; the list keeps its length.
        for (int i = 0; i < GameManager.Instance.list_moveBlock_Vec.Count; i++)
        {
            GameManager.Instance.list_moveBlock_Vec[i] = new Vector3(0f, 0f, 0f);
        }
        // Reload type 1 makes StartReload refresh the level text and the pause-button guide
        // itself, because currentLevel has just changed.
        StartCoroutine(this.StartReload(1));
    }

    /// <summary>
    /// A hint can be taken once while isUseHint is false. With at least 25 gold it sets the flag
    /// and saves the arrow position, and SubGoldCount(25) follows the check in both branches. While
    /// the flag is true, each call only shows the HintTips message.
    /// </summary>
    public void CheckGetOrUseHint()
    {
        if (!GameManager.Instance.isUseHint)
        {
            if (GameManager.Instance.GoldCount >= 25)
            {
                GameManager.Instance.isUseHint = true;
                GameManager.Instance.saveArrowPos();
            }
            GameManager.Instance.SubGoldCount(25);
        }
        else
        {
            TSUIController.Instance.ShowTip(MonoSingleton<LocalizationService>.Instance.GetTextByKey("HintTips"));
        }
    }

    /// <summary>
    /// The event is logged and the gold display shown before the balance check, so both happen even
    /// when the shop opens instead.
    /// </summary>
    public void DoHintAction()
    {
        TSAppEventTrackerController.Instance.LogEventBehavior(TSAppEventTrackerController.LOG_USEHINT, string.Empty, string.Empty, string.Empty);
        TSUIController.Instance.ShowGoldGroup();
        if (GameManager.Instance.GoldCount >= 100)
        {
            LevelInfoController levelInfo = GameObject.FindGameObjectWithTag("Level").GetComponent<LevelInfoController>();
            GameObject obj_SightareaMin = levelInfo.obj_SightareaMin;
            GameObject obj_SightareaMax = levelInfo.obj_SightareaMax;


            float areaMinAngle = obj_SightareaMin.transform.eulerAngles.z;
            float areaMaxAngle = obj_SightareaMax.transform.eulerAngles.z;

            // Makes a 30-degree window around HintRotation with its centre shifted at random. For
            // example, HintRotation 120 and offset 15 give 105 to 135, so the true angle always
            // lies 10 to 25 degrees above the lower edge.
            float hintOffset = UnityEngine.Random.Range(10.0f, 25.0f);

            float hintMinAngle = levelInfo.HintRotation - hintOffset;
            float hintMaxAngle = levelInfo.HintRotation + (30.0f - hintOffset);

            // eulerAngles.z lies in [0, 360), so a lower edge above 270 means the sight area wraps
            // past 0. The hint minimum is compared in that shifted range and then returned below
            // 0: area minimum 300 with hint minimum -100 gives 260 <= 300, so it is clamped to
            // -60. In this case the maximum is not clamped.
            if (areaMinAngle > 270.0f)
            {
                hintMinAngle = hintMinAngle + 360f;
                if (hintMinAngle <= areaMinAngle)
                {
                    hintMinAngle = areaMinAngle - 360f;
                }
                else
                {
                    hintMinAngle = hintMinAngle - 360f;
                }
            }
            else
            {
                // Without wrap, both edges are clamped into the level's sight area.
                if (hintMinAngle <= areaMinAngle)
                {
                    hintMinAngle = areaMinAngle;
                }
                if (hintMaxAngle >= areaMaxAngle)
                {
                    hintMaxAngle = areaMaxAngle;
                }
            }
            levelInfo.obj_SightareaMin.transform.localScale = Vector3.one;
            levelInfo.obj_SightareaMax.transform.localScale = Vector3.one;

            iTween.RotateTo(levelInfo.obj_SightareaMin,iTween.Hash("rotation",new Vector3(0f, 0f, hintMinAngle),"easetype",iTween.EaseType.easeInOutSine,"time",0.9f));
            iTween.RotateTo(levelInfo.obj_SightareaMax, iTween.Hash("rotation", new Vector3(0f, 0f, hintMaxAngle), "easetype", iTween.EaseType.easeInOutSine, "time", 0.9f));
            GameManager.Instance.SubGoldCount(100);
            // The hint button stays disabled until Reload, RefreshLevelDisplay or OnEnable enables
            // it again.
            this.btn_UseHint.interactable = false;
            StartCoroutine(HideGold());
        }
        else
        {
            TSUIController.Instance.openShopView(0);
        }
    }
    
    /// <summary>
    /// Builds the level for the current chapter and level after a 0.5 s pause. Level index 0 shows
    /// guide 1 and index 36 shows guide 2.
    /// </summary>
    private IEnumerator StartReload(int reloadType = 0)
    {
        GameManager.Instance.dottedLine.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        GamePanelController.Instance.txt_currCountDown.CrossFadeAlpha(5f, 0.5f, false);
        GameManager.Instance.InstantiateNewLevel(GameManager.Instance.currentChapter, GameManager.Instance.currentLevel);
		if(GameManager.Instance.currentLevel == 0){
			TSUIController.Instance.ShowGuide(1);
		}else if(GameManager.Instance.currentLevel == 36){
			TSUIController.Instance.ShowGuide(2);
		}
        this.slideObject.GetComponent<RectTransform>().localPosition = new Vector3(300f, 0f, 0f);
        PreciseShot.SetActive(false);
        // Type 1 (skip) refreshes the level display here. Type 0 waits another 0.5 s so that
        // saveArrowPos runs against the newly created level.
        if (reloadType == 1)
        {
            GameManager.Instance.dottedLine.SetActive(false);
            RefreshLevelDisplay();
            GuideToRecommend();
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            GameManager.Instance.saveArrowPos();
        }
    }

    public void UpdateCountDownNum(int iDownNum)
    {
    }

    public void SubCountDownNum()
    {
    }

    /// <summary>
    /// Maps a one-letter code to a scene: "m" and "l" both load main2d, "x" loads xzscene, and any
    /// other string does nothing.
    /// </summary>
    public void ShootBall(string str)
    {
        Debug.Log("xzz  teest");
        if (str == "m")
        {
            SceneManager.LoadScene("main2d");

        }
        if (str == "l")
        {
            SceneManager.LoadScene("main2d");

        }

        if (str == "x")
        {
            SceneManager.LoadScene("xzscene");
        }
    }

    /// <summary>
    /// Removes the first object tagged PlayerTrigger and lets the player drag and touch again. It
    /// needs an object tagged BallController in the scene.
    /// </summary>
    public void RefreshCurrLevel()
    {
        Destroy(GameObject.FindGameObjectWithTag("PlayerTrigger"));
        GameObject ballController = GameObject.FindGameObjectWithTag("BallController");
        BallController currBallController = ballController.GetComponent<BallController>();
        currBallController.canDragAndRelease = true;
        GameManager.Instance.is_canTouch = true;
    }

    public void ReFreshSceneBlocks()
    {
        GameObject ballController = GameObject.FindGameObjectWithTag("BallController");
        BallController currBallController = ballController.GetComponent<BallController>();
        currBallController.canDragAndRelease = true;
        Debug.Log("xzz  teest");
        currBallController.canDragAndRelease = true;
        Debug.Log(currBallController.canDragAndRelease);

        // Existing blocks are deleted before ReCreateBlocks2 builds them again.
        currBallController.DeleteBlocks();
        currBallController.ReCreateBlocks2();


    }

    /// <summary>
    /// The BallController flag and the laser's onM are flipped separately, so if they start out of
    /// step they stay out of step.
    /// </summary>
    public void ControllDisplayLaser()
    {
        GameObject ballController = GameObject.FindGameObjectWithTag("BallController");
        BallController currBallController = ballController.GetComponent<BallController>();
        currBallController.bIsDisplayLaser = !currBallController.bIsDisplayLaser;

        currBallController.laserSys.GetComponent<laser>().onM = !currBallController.laserSys.GetComponent<laser>().onM;
    }

    /// <summary>
    /// Moves the sight to the second-ball marker and copies the marker's rotation. It then allows
    /// aiming 45 degrees either side: a z of 30 gives a range of -15 to 75 with bHasMinus set.
    /// Because z is below 360, a negative minimum happens only when z is below 45.
    /// </summary>
    public void InitSecondBallData()
    {
        GameObject ballController = GameObject.FindGameObjectWithTag("BallController");
        BallController currBallController = ballController.GetComponent<BallController>();

        currBallController.canDragAndRelease = true;
        SecondBallController currSecondBallController = ballController.GetComponent<SecondBallController>();
        currBallController.obj_Sight.transform.localPosition = currSecondBallController.obj_SecondBallPos.transform.localPosition;
        currBallController.obj_SightBall.transform.eulerAngles = currSecondBallController.obj_SecondBallPos.transform.eulerAngles;

        currBallController.fArrowRotateRangeMin = currBallController.obj_SightBall.transform.eulerAngles.z - 45;
        if (currBallController.fArrowRotateRangeMin < 0)
        {
            currBallController.bHasMinus = true;
        }
        else
        {
            currBallController.bHasMinus = false;
        }

        currBallController.fArrowRotateRangeMax = currBallController.obj_SightBall.transform.eulerAngles.z + 45;
        Vector3 vtempAngle = currSecondBallController.obj_SecondBallPos.transform.eulerAngles;
        vtempAngle.z = currBallController.fArrowRotateRangeMin;

        // The sight area keeps the marker's x and y angles and starts at the lower edge of the
        // range.
        currBallController.obj_SightArea.transform.eulerAngles = vtempAngle;
    }

    /// <summary>
    /// Only "Switch_reverse" has an effect here, and it acts on the whole scene.
    /// </summary>
    public void DoActionSwitch(string switchName)
    {
        Debug.Log(switchName);
        if (switchName == "Switch_reverse")
        {
            DoActionSwitchReverse();
        }
    }

    /// <summary>
    /// Acts only on the objects listed in the level's obj_NeedChange; names other than the two
    /// switches do nothing.
    /// </summary>
    public void DoActionSwitchWithController(string switchName, LevelInfoController lic)
    {
        Debug.Log(switchName);
        if (switchName == "Switch_fade")
        {
            DoActionSwitchFades(lic.obj_NeedChange); ;
        }
        else if (switchName == "Switch_reverse")
        {
            DoActionSwitchReverse(lic.obj_NeedChange);
        }
    }

    /// <summary>
    /// Each listed object must carry a SawToothSharpController.
    /// </summary>
    public void DoActionSwitchFades(GameObject[] changeObjs)
    {
        if (changeObjs.Length > 0)
        {
            for (int i = 0; i < changeObjs.Length; i++)
            {
                SawToothSharpController scc = changeObjs[i].GetComponent<SawToothSharpController>();
                scc.FadeNormal();
            }
        }
    }

    /// <summary>
    /// Flips each listed saw between shown and hidden according to its current isShowSaw.
    /// </summary>
    public void DoActionSwitchReverse(GameObject[] changeObjs)
    {
        if (changeObjs.Length > 0)
        {
            for (int i = 0; i < changeObjs.Length; i++)
            {
                SawToothSharpController scc = changeObjs[i].GetComponent<SawToothSharpController>();
                if (scc.isShowSaw)
                {
                    scc.hideSaw();
                }
                else
                {
                    scc.showSaw();
                }
            }
        }
    }

    /// <summary>
    /// Besides toggling every Block_sawtooth in the scene, this also runs FadeNormal on every
    /// Block_Fade object, which the list-based reverse does not.
    /// </summary>
    public void DoActionSwitchReverse()
    {
        GameObject[] goArrayToothSaw = GameObject.FindGameObjectsWithTag("Block_sawtooth");
        SawToothSharpController scc;
        for (int i = 0; i < goArrayToothSaw.Length; i++)
        {
            scc = goArrayToothSaw[i].GetComponent<SawToothSharpController>();
            if (scc.isShowSaw)
            {
                scc.hideSaw();
            }
            else
            {
                scc.showSaw();
            }
        }

        GameObject[] goArrayFade = GameObject.FindGameObjectsWithTag("Block_Fade");
        for (int i = 0; i < goArrayFade.Length; i++)
        {
            scc = goArrayFade[i].GetComponent<SawToothSharpController>();
            scc.FadeNormal();
        }
    }

    public void PauseClick()
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK_PAPER);
        if (!ADSController.Instance.IsNoAdsInAppPurchased())
        {
            double dProbability = TSAppEventTrackerController.Instance.GetDoubleRemoteConfigValueByKey("interstitial_pause_all");
			// roll is 0 to 99, so the remote value is a fraction. For example, 0.3 gives 30, an
			// ad chance of 30 in 100.
			int roll=UnityEngine.Random.Range(0, 100);
			// The cast truncates, so a value of 0.305 gives 30. The eligible event is logged even
			// when no interstitial is ready to show.
			if(roll<(int)(dProbability*100))
            {
                TSAppEventTrackerController.Instance.LogEventStaticAds(TSAppEventTrackerController.LOG_STATICADS_ELIGIBLE,
                "interstitial_pause");

                if (ADSController.Instance.isADSStaticReady())
                {
                    ADSController.Instance.ShowInterstitialAD(ADSController.TYPE_PAUSE,
                        "interstitial_pause", -1, Vector3.zero);
                }
            }
        }
        TSUIController.Instance.ShowPause();
        // Setting timeScale to 0 freezes scaled time, so WaitForSeconds coroutines such as
        // HideGold stay stalled until the time scale is raised again.
        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// The flags act once. A value of 1 turns the laser display on and resets the flag to 0, so the
    /// next call turns the display and the laser's onM off. The accurate-operation flag is only
    /// logged and cleared.
    /// </summary>
    public void RefreshOptionStatus()
    {
        if (FunctionSwitchController.Instance.bDisplayLaser == 1)
        {
            GameObject ballController = GameObject.FindGameObjectWithTag("BallController");
            BallController bc = ballController.GetComponent<BallController>();
            bc.bIsDisplayLaser = true;
            FunctionSwitchController.Instance.bDisplayLaser = 0;
        }
        else
        {
            GameObject ballController = GameObject.FindGameObjectWithTag("BallController");
            BallController bc = ballController.GetComponent<BallController>();
            bc.bIsDisplayLaser = false;
            bc.laserSys.GetComponent<laser>().onM = false;
        }

        if (FunctionSwitchController.Instance.bAccurateOperation == 1)
        {
            Debug.Log("xzz === jingxi caozuo open!");
            FunctionSwitchController.Instance.bAccurateOperation = 0;
        }
        else
        {
            Debug.Log("xzz === jingxi caozuo close!");
        }
    }

    public void AskFriend()
    {
        TSAppEventTrackerController.Instance.LogEventBehavior(TSAppEventTrackerController.LOG_ASKFRIEND, string.Empty, string.Empty, string.Empty);
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK_PAPER);

        // Opens a share using the "AskFriendShare" key through NorvaZoUtils.
        NorvaZoUtils.Instance.Share("AskFriendShare");
    }

    /// <summary>
    /// Does nothing when no rewarded video is ready.
    /// </summary>
    public void WatchFreeVideo()
    {
        if (ADSController.Instance.isADSRewardVideoReady())
        {
            ADSController.Instance.ShowVideoAds(ADSController.TYPE_GAMING_FREEVEDIO,
                "rewarded_gaming", -1, Vector3.zero);
        }
    }

    /// <summary>
    /// The button is disabled either way. If free views remain, polling restarts so the button
    /// comes back once the next video is ready.
    /// </summary>
    public void AfterWatchVideo()
    {
        CancelInvoke("CheckAdsReady");
        if (GameManager.Instance.GetFreeCoinTime() > 0)
        {
            this.Btn_Watchvideo.interactable = false;
            InvokeRepeating("CheckAdsReady", 1.0f, 1.0f);
        }
        else
        {
            this.Btn_Watchvideo.interactable = false;
        }
    }

    /// <summary>
    /// Grants the free-video reward, updates the remaining count, and shows the gold display for 3
    /// s.
    /// </summary>
    public void DoWatchFreeVideoAction()
    {
        TSUIController.Instance.ShowGoldGroup();
        GameManager.Instance.WatchFreeVideo();
        this.RefreshFreeCountText();
        StartCoroutine(HideGold());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so while the game is paused the gold display stays up until
    /// play resumes.
    /// </summary>
    private IEnumerator HideGold()
    {
        yield return new WaitForSeconds(3f);
        TSUIController.Instance.HideGoldGroup();
    }
}
