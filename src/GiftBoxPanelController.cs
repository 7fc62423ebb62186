/*
 * Runs a gift-box popup that picks a coin reward when it opens and pays it out through one of
 * three buttons. Enabling the panel first chooses a button group based on whether the no-ads
 * purchase exists. It then plays the move-in animations, shows the reward view and rolls
 * giftCoins; the button handlers read that same giftCoins later, so the roll must come before any
 * payout. Without the no-ads purchase, a once-a-second poll enables the double button when a
 * rewarded video is ready. Claiming a reward stores the next gift time, may schedule a
 * notification, shows an ad or pays directly, and then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI; 
using System;

public class GiftBoxPanelController : MonoBehaviour {

	public GUIAnim m_BlackBg;
	public GUIAnim m_Bg;

	public GameObject GetGiftObject; 
	public GameObject ChooseGiftObject;

	public GameObject obj_BtnGroupFree;
	public GameObject obj_BtnGroupDaily;
	public GameObject GiftObject;

	public int[] CoinCounts; 
	public Text CountText; 
	public Text GetCoinExplain;

	private int giftCoins;
	public Button btnGetDouble;
	public static GiftBoxPanelController s_instance; 

	/// <summary>
	/// Finds the scene instance on first access and caches it in s_instance; it returns null if
	/// none is found.
	/// </summary>
	public static GiftBoxPanelController Instance
	{
		
		get
		{
			if (s_instance == null)
			{
				s_instance = GameObject.FindObjectOfType<GiftBoxPanelController>();
			}
			return s_instance;
		}
	}
	
	void Start () {

	}
	
	void Update () { 

	}

	/// <summary>
	/// Index 1 shows the free group and 2 the daily group; any other value leaves both groups as
	/// they were.
	/// </summary>
	public void ShowBtnGroup (int iIndex)
	{
		//免費獎勵
		if (iIndex == 1) {


			obj_BtnGroupFree.SetActive(true);
			obj_BtnGroupDaily.SetActive(false);

		}
		//購買去廣告獎勵
		else if (iIndex == 2) {
			

			obj_BtnGroupFree.SetActive(false);
			obj_BtnGroupDaily.SetActive(true);

		}
		
	}
	
	
	public void showObject(){
		
		GetGiftObject.SetActive (true);
		ChooseGiftObject.SetActive (false);
		getGift ();
	} 

	/// <summary>
	/// A first login always gives 200 coins. Otherwise the reward is a random entry of CoinCounts,
	/// because the int Random.Range excludes its upper bound (for a 4-entry array it returns 0 to
	/// 3). An empty CoinCounts makes the index throw.
	/// </summary>
	private void getGift(){
		if (GameManager.isFirstLogin) {
			giftCoins = 200;
		} else {
			giftCoins = CoinCounts [UnityEngine.Random.Range (0, CoinCounts.Length)]; 
		}

		CountText.text = giftCoins.ToString (); 
		GetCoinExplain.text = MonoSingleton<LocalizationService>.Instance.GetTextByKey_1 ("GetCoin",giftCoins.ToString());
	}


	void OnEnable()
	{
		TSUIController.Instance.UpdateThemeDisplay();


		// Cancelling first stops a poll left from an earlier enable, so two repeating invokes
		// never stack.
		CancelInvoke ("CheckAdsReady");
		
		if (ADSController.Instance.IsNoAdsInAppPurchased()) {
			
			ShowBtnGroup(2);
			
		} else {

			ShowBtnGroup(1);
			// The double button stays disabled until CheckAdsReady sees a ready rewarded video;
			// the poll starts after 1 s and repeats every 1 s.
			btnGetDouble.interactable = false;
			InvokeRepeating ("CheckAdsReady",1f,1f);

		}
		//動畫


		m_BlackBg.MoveIn();
		m_Bg.MoveIn();
		// showObject runs last, so giftCoins is rolled afresh each time the panel opens.
		showObject();


	}
	
	void OnDisable()
	{

		// Stops the poll while the panel is hidden, since Invoke calls keep running on a disabled
		// behaviour.
		CancelInvoke ("CheckAdsReady");
		//動畫
		m_BlackBg.MoveOut();
		m_Bg.MoveOut();


		TSAppEventTrackerController.Instance.LogEventBehavior (TSAppEventTrackerController.LOG_GIFTBOX_SHOW, string.Empty, string.Empty, string.Empty);



	}


	/// <summary>
	/// This only ever turns the button on; once the no-ads purchase is seen, it cancels its own
	/// polling.
	/// </summary>
	public void CheckAdsReady()
	{
		if(!ADSController.Instance.IsNoAdsInAppPurchased())
		{
			if(ADSController.Instance.isADSRewardVideoReady())
			{
				btnGetDouble.interactable = true;
			}
		}
		else
		{
			CancelInvoke("CheckAdsReady");
		}
	}


	
	public void DisableBtns(){ 

	}
	
	public void EnableBtns(){ 

	}


	public void chooseClick (int type){

	}



	public void AnimationEnd(GameObject obj){
		ChooseGiftObject.SetActive(false);
		GetGiftObject.SetActive(true); 
	}

	/// <summary>
	/// Values other than 1, 2 or 3 only play the click sound.
	/// </summary>
	public void getGiftClick(int i){
		TSSoundController.Instance.PlaySound (TSSoundController.SOUND_TYPE.CLICK_PAPER);
		if (i == 1) {
			getGiftAnim(1);
		} else if (i == 2) {
			getGiftAnim (2);
		} else if (i == 3) {
			getGiftAnim (3);
		}
	}


	public void getGiftAnim (int iIndex) {

		// The Unix epoch is converted to local time and compared with local now, so the difference
		// is a count of epoch milliseconds. Integer division turns it into seconds, and i_Gift_CD
		// is added to give the next gift time. For example, 1,700,000,000,500 ms becomes
		// 1,700,000,000 s.
		DateTime UTCbaseTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
		DateTime currentTime = DateTime.Now;
		long millisecondsDiff = (long)Math.Round((currentTime - UTCbaseTime).TotalMilliseconds, MidpointRounding.AwayFromZero);		
		GameManager.i_Gift_time = (millisecondsDiff / 1000) + GameManager.i_Gift_CD;
		
		PlayerPrefs.SetString ("GiftTime",GameManager.i_Gift_time.ToString());

		// A local notification is scheduled only when UseNoti is non-zero.
		if (PlayerPrefs.GetInt ("UseNoti", 0) == 0) {
			
		} else {
			TSNotification.Instance.CreateLocalNotificationById (TSNotification.TIMELIMIT_GIFT);
		}




		//看影片多送
		if (iIndex == 2 ) {
			
			// Index 2 is the double reward. Without the no-ads purchase, it shows a rewarded video
			// carrying giftCoins * 2 and pays nothing here; if no video is ready, nothing is paid
			// at all. With the purchase, it pays double directly.
			if(!ADSController.Instance.IsNoAdsInAppPurchased())
			{
				if(ADSController.Instance.isADSRewardVideoReady())
				{	
					ADSController.Instance.ShowVideoAds(ADSController.TYPE_GIFTBOX_DOUBLE,"rewarded_doublebonus",giftCoins * 2,GiftObject.transform.position);
				}
			}
			else
			{	
				GameManager.Instance.AddGoldCollectIPositionType (GiftObject.transform.position, giftCoins * 2);
			}
			
		}
		else if ( iIndex == 3) {

			
			// Index 3 pays a fixed 100 coins whatever giftCoins is, and logs the double-gain
			// event.
			GameManager.Instance.AddGoldCollectIPositionType (GiftObject.transform.position, 100);
			TSAppEventTrackerController.Instance.LogEventBehavior (TSAppEventTrackerController.LOG_GIFTBOX_GAIN_DOUBLE, string.Empty, string.Empty, string.Empty);
			
		} else {
			

			
			
			
			//沒去廣告的話 強制播放
			if (!ADSController.Instance.IsNoAdsInAppPurchased ()) {
				// Any other index is the single reward. Without no-ads, LastFreeBonus (yyyyMMdd)
				// picks the ad. Empty means no record, so an interstitial is shown and today is
				// recorded. An earlier day means a forced rewarded video, and today is recorded.
				// The same day means an interstitial, and nothing is recorded.
				String _temp_date_last = PlayerPrefs.GetString("LastFreeBonus", string.Empty); 
				if (_temp_date_last != string.Empty) {
					
					DateTime _temp_time_date = DateTime.ParseExact(PlayerPrefs.GetString("LastFreeBonus", "19700101"), "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
					
					// A stored day counts as earlier if its day-of-year or its year is smaller;
					// the last day of one year against the first day of the next passes on the
					// year test even though its day-of-year is larger.
					if(_temp_time_date.DayOfYear < DateTime.Now.DayOfYear || _temp_time_date.Year < DateTime.Now.Year)
					{
						if (ADSController.Instance.isADSRewardVideoReady())
						{	
							
							ADSController.Instance.ShowVideoAds(ADSController.TYPE_GIFTBOX_DOUBLE_FORCE,"rewarded_bonusforced",giftCoins,GiftObject.transform.position);
							
							_temp_date_last = string.Format("{0:yyyyMMdd}", DateTime.Now);
							PlayerPrefs.SetString("LastFreeBonus",_temp_date_last);
							
						}
					}
					else
					{
						if(ADSController.Instance.isADSStaticReady())
						{
							ADSController.Instance.ShowInterstitialAD(ADSController.TYPE_GIFTBOX_SINGLE,"interstitial_bonus",giftCoins,GiftObject.transform.position);
						}
					}
				} else {
					
					if(ADSController.Instance.isADSStaticReady())
					{
						ADSController.Instance.ShowInterstitialAD(ADSController.TYPE_GIFTBOX_SINGLE,"interstitial_bonus",giftCoins,GiftObject.transform.position);
						_temp_date_last = string.Format("{0:yyyyMMdd}", DateTime.Now);
						PlayerPrefs.SetString("LastFreeBonus",_temp_date_last);
					}
				}
			}	
			
			//這個方法會連給金幣所以放在外面
			GameManager.Instance.AddGoldCollectIPositionType (GiftObject.transform.position, giftCoins);
			
			// The giftCoins payout just above runs in every single-reward case, whether or not an
			// ad was shown.
			TSAppEventTrackerController.Instance.LogEventBehavior (TSAppEventTrackerController.LOG_GIFTBOX_GAIN_SINGLE, string.Empty, string.Empty, string.Empty);
			
		}	
		// Hiding the panel triggers OnDisable, which stops the poll, plays the move-out animations
		// and logs the show event.
		gameObject.SetActive(false);
		
	}


    
}
