/*
 * Drives the level-select screen: on enable it lays out the level pages side by side, styles each
 * level button from saved progress, checks whether any finished page still has an unclaimed task,
 * and plays an entry animation that slides to the page holding the player's latest level. The
 * pages share one parent that is scrolled in steps of 750 units, and currPageNum records which
 * page is centred. Picking a level runs GotoGame, which stores the zero-based level and shrinks
 * the other buttons while a ball is fired at the chosen one. StartGotoGameCoroutine then plays the
 * exit animation and opens the game after a delay. Editor context-menu methods number the buttons,
 * and InitLevelPanel depends on that numbering.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LevelPanelController : MonoBehaviour
{
    public GameObject obj_Page1;
    public GameObject obj_Page2;
    public GameObject obj_Halo;
    public int iTotalLevelsNum;
    public Text txt_currChapter;
    public GameObject[] obj_LevelBtnPos;
    public Button btn_LevelBtn;
    public Button btn_NextBtn;
    public Button btn_BackBtn;
    public GameObject obj_Point0;
    public GameObject obj_Point1;
    public GameObject obj_Point2;
    public GameObject obj_ShootBall;

    public Transform tran_Shooter;

    public GameObject[] obj_Level_Pages;
    public GameObject obj_Level_Pages_Parent;
    public GameObject obj_LevelMaskPanel;
    public Text txt_CurrLevelMark;
    public Image RedPoint;

    public int currPageNum;

    /// <summary>
    /// Panel toggled in and out by ArchieveClick; m_Bottom_IsOn holds whether it is currently
    /// shown.
    /// </summary>
    public GUIAnim ArchieveObject;
    public Button ArchieveButton;
    private bool m_Bottom_IsOn = false;

    public GameObject RankingObject;
    public GameObject TaskObject;

    public GameObject MaskObject;
    public GameObject Sight;
	public GameObject Ball;

    /// <summary>
    /// Flips the stored state first, so the first click moves the panel in and the next one moves
    /// it back out.
    /// </summary>
    public void ArchieveClick()
    {
        m_Bottom_IsOn = !m_Bottom_IsOn;
        if (m_Bottom_IsOn) ArchieveObject.MoveIn(GUIAnimSystem.eGUIMove.SelfAndChildren); else ArchieveObject.MoveOut(GUIAnimSystem.eGUIMove.SelfAndChildren);
    }

    private void EnableArchieveButton()
    {
        ArchieveButton.interactable = true;
    }

    private void DisableArchieveButton()
    {
        ArchieveButton.interactable = false;
    }

    public void taskClick()
    {
        TSUIController.Instance.ShowTask();
    }

    //---Singleton----//
    public static LevelPanelController s_instance = null;

    /// <summary>
    /// Lazily finds the scene's instance on first use and caches it. If none exists the field stays
    /// null, so every later access searches the scene again.
    /// </summary>
    public static LevelPanelController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<LevelPanelController>();
            }
            return s_instance;
        }
    }


    // Use this for initialization
    void Start()
    {
        TSAppEventTrackerController.Instance.LogEventBehavior(TSAppEventTrackerController.LOG_INTOLEVEL_SELECT);
    }

    /// <summary>
    /// Input is re-enabled first, and the buttons are rebuilt by InitLevelPanel before the mask
    /// text is shown and the entry animation starts, so the animation always runs over up-to-date
    /// buttons.
    /// </summary>
    void OnEnable()
    {
        EnableClickEvent();
        TSUIController.Instance.UpdateThemeDisplay();
        tran_Shooter.up = new Vector3(0, 0, 0);
        InitLevelPanel();
        ShowLevelMaskPanel();
        GameManager.Instance.RefreshGoldText();
        checkTask();

        StartCoroutine(LevelStartAni());
    }


    /// <summary>
    /// Slides the mask and back button in, waits 0.2 s, brings the ranking and task objects in,
    /// then waits 0.3 s more before scrolling to a page; these positions are the reverse of those
    /// used in LevelEndAni.
    /// </summary>
    IEnumerator LevelStartAni()
    {
        TSUIController.Instance.ShowGoldGroup();

		Color ballColor = Ball.GetComponent<Image>().color;
		ballColor.a = 1.0f;
		Ball.GetComponent<Image>().color = ballColor;
        iTween.MoveTo(MaskObject, iTween.Hash("easeType", iTween.EaseType.easeInOutBack, "isLocal", true, "position", new Vector3(0, 0, 0), "time", 0.5f));
        iTween.MoveTo(btn_BackBtn.gameObject, iTween.Hash("easeType", iTween.EaseType.easeInOutBack, "isLocal", true, "position", new Vector3(-295, 602, 0), "time", 0.5f));
        Sight.GetComponent<Animator>().SetBool("PrepareAnimation", true);
        yield return new WaitForSeconds(0.2f);
        iTween.MoveTo(RankingObject, iTween.Hash("easeType", iTween.EaseType.linear, "isLocal", true, "position", new Vector3(-276, -372, 0), "time", 0.4f));
        iTween.MoveTo(TaskObject, iTween.Hash("easeType", iTween.EaseType.linear, "isLocal", true, "position", new Vector3(276, -372, 0), "time", 0.4f));
        yield return new WaitForSeconds(0.3f);

        // Chapter1_PageLevels holds each page's upper level bound. The first page whose bound is
        // at or above the last level gets the scroll; e.g. bounds {10, 20, 30} and last level 15
        // select page 1. If every bound is lower, the last page is used.
        bool isClear = true;
        for (int a = 0 ; a < GameManager.Instance.Chapter1_PageLevels.Length ; a ++ ) {

            if (GameManager.Instance.s_aLastLevel[0] <= GameManager.Instance.Chapter1_PageLevels[a])
            {
                Debug.Log("xzz ShowLevelSelect ==" + a);
                MoveToPage (a);
                isClear = false;
                break;
            }
        }

        if (isClear) {
            MoveToPage(GameManager.Instance.Chapter1_PageLevels.Length - 1);
        }

        txt_CurrLevelMark.CrossFadeAlpha(100, 0.5f, false);
    }




    /// <summary>
    /// Reverse of LevelStartAni: the mask goes up to y 1188, the back button goes off screen, and
    /// after 0.1 s ranking and task slide out to x ±770.
    /// </summary>
    IEnumerator LevelEndAni()
    {
        TSUIController.Instance.HideGoldGroup();

        iTween.MoveTo(MaskObject, iTween.Hash("easeType", iTween.EaseType.easeInOutBack, "isLocal", true, "position", new Vector3(0, 1188, 0), "time", 0.4f));
        iTween.MoveTo(btn_BackBtn.gameObject, iTween.Hash("easeType", iTween.EaseType.easeInOutBack, "isLocal", true, "position", new Vector3(-295, 1165, 0), "time", 0.4f));
        Sight.GetComponent<Animator>().SetBool("WithdrawAnimation", true);

        txt_CurrLevelMark.CrossFadeAlpha(0, 0.4f, true);
        yield return new WaitForSeconds(0.1f);
        iTween.MoveTo(RankingObject, iTween.Hash("easeType", iTween.EaseType.linear, "isLocal", true, "position", new Vector3(-770, -372, 0), "time", 0.4f));
        iTween.MoveTo(TaskObject, iTween.Hash("easeType", iTween.EaseType.linear, "isLocal", true, "position", new Vector3(770, -372, 0), "time", 0.4f));
    }

    /// <summary>
    /// Editor helper that adds up the level buttons across all pages and stores the total in
    /// iTotalLevelsNum.
    /// </summary>
    [ContextMenu("CalTotalNum")]
    public void CalTotalNum()
    {
        int iTotal = 0;

        for (int i = 0; i < obj_Level_Pages.Length; i++)
        {
            LevelPageProperty pageP = obj_Level_Pages[i].GetComponent<LevelPageProperty>();
            iTotal += pageP.obj_Levels.Length;
        }

        iTotalLevelsNum = iTotal;
    }

    /// <summary>
    /// Turns the red dot on if any page has every level in its range at status 2 and its list_task
    /// entry is 0. It starts hidden, so with no such page it stays off.
    /// </summary>
    public void checkTask()
    {
        RedPoint.gameObject.SetActive(false);

        for (int a = 0;a<GameManager.Instance.Chapter1_PageLevels.Length;a ++)
        {
            bool isAllpass = true;
            int iStartLevel = 0;
            // Page a covers the level indices from the previous page's bound (inclusive) up to its
            // own bound (exclusive); e.g. with bounds {10, 20}, page 1 checks indices 10 to 19 and
            // page 0 checks 0 to 9.
            int iEndLevel = GameManager.Instance.Chapter1_PageLevels[a];
            if (a > 0)
            {
                iStartLevel = GameManager.Instance.Chapter1_PageLevels[a - 1];
            }
            for (int c = iStartLevel; c < iEndLevel; c++)
            {
                if (GameManager.Instance.s_aLevelStatus[0][c] != 2)
                {
                    isAllpass = false;
                }
            }

            if (isAllpass)
            {
                if (GameManager.list_task[a] == 0)
                {
                    RedPoint.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Editor helper that numbers the buttons from 1 across pages in order and names them to match;
    /// e.g. two pages of 12 buttons each make the second page start at 13. InitLevelPanel parses
    /// these labels, so run this whenever buttons are added or reordered.
    /// </summary>
    [ContextMenu("ArrayLevels")]
    public void ArrayLevels()
    {
        int iCurrLevel = 0;

        for (int i = 0; i < obj_Level_Pages.Length; i++)
        {
            obj_Level_Pages[i].SetActive(true);

            Vector3 tempVecc = obj_Level_Pages[i].transform.localPosition;
            // Each page sits 750 units to the right of the one before it; the parent is shifted by
            // the same step to scroll between them.
            obj_Level_Pages[i].transform.localPosition = new Vector3(i * 750.0f, tempVecc.y, tempVecc.z);
            LevelPageProperty pageP = obj_Level_Pages[i].GetComponent<LevelPageProperty>();
            for (int b = 0; b < pageP.obj_Levels.Length; b++)
            {
                iCurrLevel += 1;
                Button bButton = pageP.obj_Levels[b].GetComponent<Button>();
                bButton.name = "LevelBtn (" + iCurrLevel + ")";
                bButton.GetComponent<LevelBtnController>().txt_Level.text = iCurrLevel.ToString();
                bButton.enabled = true;
            }
        }
    }

    /// <summary>
    /// Editor helper that activates every page and sends status -1 to each button.
    /// </summary>
    [ContextMenu("TestUpdateStatus")]
    public void TestUpdateStatus()
    {
        for (int i = 0; i < obj_Level_Pages.Length; i++)
        {
            obj_Level_Pages[i].SetActive(true);
            LevelPageProperty pageP = obj_Level_Pages[i].GetComponent<LevelPageProperty>();
            for (int b = 0; b < pageP.obj_Levels.Length; b++)
            {
                Button bButton = pageP.obj_Levels[b].GetComponent<Button>();
                bButton.GetComponent<LevelBtnController>().UpdateLevelBtnStatus(-1);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ShowLevelMaskPanel()
    {
        txt_CurrLevelMark.gameObject.SetActive(true);
    }

    public void HideLevelMaskPanel()
    {
        txt_CurrLevelMark.gameObject.SetActive(false);
    }

    /// <summary>
    /// iLevel is zero-based while button labels are one-based, so level 4 highlights the button
    /// labelled "5".
    /// </summary>
    public void GotoGame(int iLevel)
    {
        GameManager.Instance.currentLevel = iLevel;
        HideLevelMaskPanel();
        PlaySelectAni(iLevel + 1);
    }


    /// <summary>
    /// Only the buttons on the current page are searched, matched by their label text. Every other
    /// button shrinks to zero over 0.2 s and is then deactivated by the HideOtherLevelBtns
    /// callback.
    /// </summary>
    private void PlaySelectAni(int iLevel)
    {
        GameObject currentPage = obj_Level_Pages[currPageNum];
        GameObject[] levelBtns = currentPage.GetComponent<LevelPageProperty>().obj_Levels;

        for (int j = 0; j < levelBtns.Length; j++)
        {
            if (levelBtns[j].GetComponent<LevelBtnController>().txt_Level.text != iLevel.ToString())
            {
                iTween.ScaleTo(levelBtns[j].gameObject, iTween.Hash("local", true, "scale", Vector3.zero, "time", 0.2f, 
        "oncomplete", "HideOtherLevelBtns", "oncompletetarget", gameObject, "oncompleteparams", levelBtns[j].gameObject, "easetype", iTween.EaseType.easeInBack));
            }
            else
            {
                LevelBtnController chosenBtn = levelBtns[j].GetComponent<LevelBtnController>();

                chosenBtn.HideSaw();
                // The ball is created under the shooter's parent at the shooter's local position,
                // then pushed with a force of 10000 along the unit direction to the chosen button.
                GameObject firedBall = Instantiate(obj_ShootBall, tran_Shooter.parent);
                firedBall.transform.localPosition = tran_Shooter.localPosition;
                firedBall.GetComponent<Rigidbody2D>().AddForce((levelBtns[j].transform.position - tran_Shooter.position).normalized * 10000);
                // The shooter's up axis is turned to face the button, ignoring z so it stays in
                // the 2D plane.
                tran_Shooter.up = new Vector3((levelBtns[j].transform.position - tran_Shooter.position).x,
                    (levelBtns[j].transform.position - tran_Shooter.position).y, 0);

            }
        }
    }


    /// <summary>
    /// Called by name from the iTween oncomplete in PlaySelectAni, which passes the shrunken button
    /// as the argument.
    /// </summary>
    private void HideOtherLevelBtns(GameObject obj)
    {
        obj.SetActive(false);
    }


    /// <summary>
    /// Both coroutines start together; the game opens 0.6 s later, after the 0.4 s exit tweens have
    /// run.
    /// </summary>
    public void StartGotoGameCoroutine ()
    {
        StartCoroutine(LevelEndAni());
        StartCoroutine(StartGotoGame(GameManager.Instance.currentLevel));
    }

    /// <summary>
    /// The level is read from GameManager when the coroutine starts, and the lose counter is reset
    /// once the game has been shown.
    /// </summary>
    IEnumerator StartGotoGame(int iLevel)
    {
        yield return new WaitForSeconds(0.6f);
        TSUIController.Instance.ShowGame(GameManager.Instance.currentChapter, iLevel);
        GameManager.Instance.iLoseTimes = 0;
        yield return 1;

    }




    /// <summary>
    /// Rebuilds every button from progress. A button numbered above the chapter's last level is
    /// locked and disabled, the one equal to it becomes the current level and sets currPageNum, and
    /// lower ones show their stored status. A skip panel is shown instead of the status when the
    /// star entry is 1.
    /// </summary>
    public void InitLevelPanel()
    {
        int iLastLevel = GameManager.Instance.s_aLastLevel[GameManager.Instance.currentChapter];
        int iDesignLevel = GameManager.Instance.designLevel[GameManager.Instance.currentChapter];
        currPageNum = 0;
        for (int i = 0; i < obj_Level_Pages.Length; i++)
        {

            Vector3 tempVecc = obj_Level_Pages[i].transform.localPosition;
            obj_Level_Pages[i].transform.localPosition = new Vector3(i * 750.0f, tempVecc.y, tempVecc.z);
            LevelPageProperty pageP = obj_Level_Pages[i].GetComponent<LevelPageProperty>();



            // Buttons are made active and their scale reset first, undoing the shrinking and
            // deactivation from a previous PlaySelectAni.
            for (int b = 0; b < pageP.obj_Levels.Length; b++)
            {
                pageP.obj_Levels[b].SetActive(true);
                pageP.obj_Levels[b].transform.localScale = Vector3.one;

                LevelBtnController levelB = pageP.obj_Levels[b].GetComponent<LevelBtnController>();
                // int.Parse throws if a label is not an integer, so the labels must be the numbers
                // written by ArrayLevels.
                int iBtnLevel = int.Parse(levelB.txt_Level.text);

                if (iLastLevel < iBtnLevel)
                {
                    levelB.ShowPanelWithIndex(LevelBtnController.PANEL_CANNOT);
                    levelB.txt_Level.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                    levelB.txt_Level.color = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][1];
                    levelB.GetComponent<Button>().enabled = false;
                }
                else if (iLastLevel == iBtnLevel)
                {
                    levelB.ShowPanelWithIndex(LevelBtnController.PANEL_CURR);
                    levelB.ShowSaw();
                    currPageNum = i;
                    levelB.txt_Level.transform.localScale = Vector3.one * 1.2f;
                    levelB.txt_Level.color = Color.white;
                    levelB.GetComponent<Button>().enabled = true;
                }
                else if (iLastLevel > iBtnLevel)
                {
                    levelB.txt_Level.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                    levelB.txt_Level.color = Color.white;
                    levelB.GetComponent<Button>().enabled = true;
                    // Level numbers start at 1 and the progress arrays start at 0, so level n is
                    // read at index n - 1.
                    if (GameManager.Instance.s_aLevelStars[0][iBtnLevel - 1] == 1)
                    {
                        levelB.UpdateLevelBtnStatus(LevelBtnController.PANEL_SKIP);
                    }
                    else {
                        levelB.UpdateLevelBtnStatus(GameManager.Instance.s_aLevelStatus[0][iBtnLevel - 1]);
                    }
                    levelB.ShowSaw();
                }
            }
        }

        Vector3 tempVec = obj_Level_Pages_Parent.transform.localPosition;
        // Moving the parent by -currPageNum × 750 centres the current page; e.g. page 2 sits at x
        // 1500 and the parent moves to -1500.
        obj_Level_Pages_Parent.transform.localPosition = new Vector3(-currPageNum * 750.0f, tempVec.y, tempVec.z);

        // The indicator is one-based, so page index 2 of 5 shows "3 / 5".
        txt_CurrLevelMark.text = (currPageNum + 1).ToString() + " / " + obj_Level_Pages.Length.ToString();
    }

	public Image img_Cover;
    /// <summary>
    /// Disables the FingerEvent component and shows a cover image over the panel; EnableClickEvent
    /// reverses both.
    /// </summary>
    public void DisableClickEvent()
    {
		GetComponent<FingerEvent> ().enabled = false;
		img_Cover.gameObject.SetActive (true);
    }

    public void EnableClickEvent()
    {
		GetComponent<FingerEvent> ().enabled = true;
		img_Cover.gameObject.SetActive (false);
    }

    public void LeaderBoardBtnClick()
    {

        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK);
        NorvaZoUtils.Instance.ShowLeaderBoard();
        // Sets GameManager's waitForAds flag after opening the leaderboard.
        GameManager.Instance.waitForAds = true;
    }

    /// <summary>
    /// iDir 0 goes back a page and 1 goes forward; at either end the index stays the same and only
    /// the scroll sound plays.
    /// </summary>
    public void MoveToNextPage(int iDir)
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.SCROLL);

        if (iDir == 0 && currPageNum > 0)
        {

            currPageNum--;
            Debug.Log("xzz  currPageNum ==  " + currPageNum);
            // The start and complete callbacks lock the level buttons while the pages slide and
            // then update the page indicator.
            iTween.MoveTo(obj_Level_Pages_Parent, iTween.Hash("easeType",
                iTween.EaseType.easeInOutQuart, "isLocal", true, "onstart", "MoveNextPageAnimationStart", "onstarttarget", this.gameObject,
                "oncomplete", "MoveNextPageAnimationEnd", "oncompletetarget", this.gameObject, "position",
                new Vector3(-currPageNum * 750.0f, obj_Level_Pages_Parent.transform.localPosition.y, obj_Level_Pages_Parent.transform.localPosition.z), "time", 0.2f));
        }
        if (iDir == 1 && currPageNum < obj_Level_Pages.Length - 1)
        {
            currPageNum++;
			Debug.Log("xzz  currPageNum ==  " + currPageNum);
            iTween.MoveTo(obj_Level_Pages_Parent, iTween.Hash("easeType",
                iTween.EaseType.easeInOutQuart, "isLocal", true, "onstart", "MoveNextPageAnimationStart", "onstarttarget", this.gameObject,
                "oncomplete", "MoveNextPageAnimationEnd", "oncompletetarget", this.gameObject, "position",
                new Vector3(-currPageNum * 750.0f, obj_Level_Pages_Parent.transform.localPosition.y, obj_Level_Pages_Parent.transform.localPosition.z), "time", 0.2f));

        }
    }

    /// <summary>
    /// Jumps straight to a page over 0.4 s without a range check, so callers pass an index within
    /// obj_Level_Pages.
    /// </summary>
    public void MoveToPage(int page)
    {
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.SCROLL);

        currPageNum = page;
            iTween.MoveTo(obj_Level_Pages_Parent, iTween.Hash("easeType",
                iTween.EaseType.easeInOutQuart, "isLocal", true, "onstart", "MoveNextPageAnimationStart", "onstarttarget", this.gameObject,
                "oncomplete", "MoveNextPageAnimationEnd", "oncompletetarget", this.gameObject, "position",
                new Vector3(-currPageNum * 750.0f, obj_Level_Pages_Parent.transform.localPosition.y, obj_Level_Pages_Parent.transform.localPosition.z), "time", 0.4f));
        
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so hidden buttons are left as they are.
    /// </summary>
    void MoveNextPageAnimationStart()
    {
        GameObject[] allBtns = GameObject.FindGameObjectsWithTag("LevelBtn");
        for (int i = 0; i < allBtns.Length; i++)
        {

            allBtns[i].GetComponent<Button>().interactable = false;
        }
    }

    void MoveNextPageAnimationEnd()
    {
        GameObject[] allBtns = GameObject.FindGameObjectsWithTag("LevelBtn");
        for (int i = 0; i < allBtns.Length; i++)
        {

            allBtns[i].GetComponent<Button>().interactable = true;
        }

        txt_CurrLevelMark.text = (currPageNum + 1).ToString() + " / " + obj_Level_Pages.Length.ToString();
    }

    void EnableBtns()
    {
        btn_BackBtn.interactable = true;
    }
    void DisableBtns()
    {
        btn_BackBtn.interactable = false;
    }


    /// <summary>
    /// Uses the same pattern as StartGotoGameCoroutine, but the main screen opens after 0.5 s.
    /// </summary>
    public void GotoMain()
    {      
		TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.CLICK_REVERSE);
		StartCoroutine(LevelEndAni());
        StartCoroutine(StartGotoMain());
    }
    IEnumerator StartGotoMain()
    {      
        yield return new WaitForSeconds(0.5f);
        TSUIController.Instance.ShowMain(false);
    }
    /// <summary>
    /// Creates a halo centred on the given transform. Every object in it that has a GUIAnim, the
    /// root included, is tinted with theme colour 3 and played outward; each such object must also
    /// have an Image.
    /// </summary>
    public void DisplayBeatenLevelHalo(Transform trans)
    {
        GameObject aHalo = Instantiate(obj_Halo, trans);
        aHalo.transform.localPosition = Vector3.zero;

        Transform[] children = aHalo.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child.GetComponent<GUIAnim>())
            {
                child.GetComponent<Image>().color = GameDataController.Instance.themeColors[GameManager.THEME_TYPE][3];
                child.GetComponent<GUIAnim>().MoveOut(GUIAnimSystem.eGUIMove.SelfAndChildren);
            }
        }
    }
}
