/*
 * Sets up Unity IAP with six consumable coin products and one non-consumable no-ads product, and
 * activates Google Play Games. Purchase maps a short code to a product ID and starts the store
 * flow. The store later calls ProcessPurchase, which sends the ID through
 * updateForTransactionWithIdentifier to grant coins, set flags in PlayerPrefs and GameManager, and
 * refresh open panels. The controller and extensions fields are set only in OnInitialized, so
 * Purchase and RestorePurchases depend on initialization having succeeded first.
 */
using UnityEngine;  
using UnityEngine.Purchasing; 
using System;

using UnityEngine.UI;

public class IAPController : MonoBehaviour,IStoreListener {

	public static string identifier1 = "privevex.ts.flip.ball.coins99";
	public static string identifier2 = "privevex.ts.flip.ball.coins299";
	public static string identifier3 = "privevex.ts.flip.ball.coins499";
	public static string identifier4 = "privevex.ts.flip.ball.coins999"; 
	
	public static string identifier_special = "privevex.ts.flip.ball.special299"; 
	public static string identifier_limited = "privevex.ts.flip.ball.sales499";
	public static string identifier_noads = "privevex.ts.flip.ball.noads";
	
	/// <summary>
	/// Stays null until OnInitialized; Purchase calls InitiatePurchase on it.
	/// </summary>
	private IStoreController controller; 
	/// <summary>
	/// Static and created once, so later RestorePurchases calls reuse the same callback.
	/// </summary>
	static Action<bool> restoreAction; 
	private IExtensionProvider extensions;

	public static IAPController s_instance;
	
	public static IAPController Instance
	{
		
		get
		{
			if (s_instance == null)
			{
				s_instance = GameObject.FindObjectOfType<IAPController>();
			}
			return s_instance;
		}
	} 
	
	void Awake () {  
		
		// IDs registered here must match those handled in updateForTransactionWithIdentifier;
		// initialization reports back asynchronously through OnInitialized or OnInitializeFailed.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()); 
		//消耗品
		builder.AddProduct (identifier1, ProductType.Consumable);
		builder.AddProduct (identifier2, ProductType.Consumable);
		builder.AddProduct (identifier3, ProductType.Consumable);
		builder.AddProduct (identifier4, ProductType.Consumable);
		
		builder.AddProduct (identifier_special, ProductType.Consumable);
		builder.AddProduct (identifier_limited, ProductType.Consumable);
		//非消耗品
		builder.AddProduct (identifier_noads, ProductType.NonConsumable);
		
		UnityPurchasing.Initialize (this, builder);
		
		//谷歌遊戲介面初始化
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
		GooglePlayGames.PlayGamesPlatform.Activate();
		
	} 
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		this.controller = controller;
		this.extensions = extensions;

		foreach (Product item in controller.products.all) {
			if (item.availableToPurchase) {
				
				string[] params_array = new string[] {
					item.metadata.localizedTitle,
					item.metadata.localizedDescription,
					item.metadata.isoCurrencyCode,
					item.metadata.localizedPrice.ToString (),
					item.metadata.localizedPriceString
				};
                
			}
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error) { 
		// Only AppNotKnown logs an error; the other reasons are ignored, and controller stays
		// null.
		if (error == InitializationFailureReason.AppNotKnown) {
			Debug.LogError ("Is your App correctly uploaded on the relevant publisher console?"); 


		} else if (error == InitializationFailureReason.PurchasingUnavailable) {

			
		} else if (error == InitializationFailureReason.NoProductsAvailable) {

			
		} 

	} 
	
	public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
		Debug.Log ("Purchase failed: " + i.definition.id);
		Debug.Log (p); 

	}
	
	
	/// <summary>
	/// Returning Complete tells the store the purchase is finished at once rather than held as
	/// pending.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
		updateForTransactionWithIdentifier(e.purchasedProduct.definition.id); 
		return PurchaseProcessingResult.Complete;
	}	 
	
	/// <summary>
	/// Each ID grants a fixed coin amount and logs its price: 500, 1650, 3000, 7500, 2250 and 3750
	/// coins for the six consumables. The 299, 499, 999 and special products set SpecialShop to 1.
	/// The limited offer instead records today's date under SpecialShop2 and re-reads SpecialShop
	/// with a default of 1. Unknown IDs grant nothing.
	/// </summary>
	public void updateForTransactionWithIdentifier(string productIdentifier) { 
		if (productIdentifier == identifier1) {
			//卡幣99 
			BuyCoinOver (500);

			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_END, 0.99); 

		} else if (productIdentifier == identifier2) {
         
			//卡幣299
           
			PlayerPrefs.SetInt ("SpecialShop", 1);
			GameManager.Instance.SPECIAL_SHOP = PlayerPrefs.GetInt ("SpecialShop", 1);
           
			BuyCoinOver (1650);
			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_END, 2.99); 
           
		} else if (productIdentifier == identifier3) {
         
			//卡幣499 
			PlayerPrefs.SetInt ("SpecialShop", 1);
			GameManager.Instance.SPECIAL_SHOP = PlayerPrefs.GetInt ("SpecialShop", 1);
			
			BuyCoinOver (3000);
			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_END, 4.99); 
         
		} else if (productIdentifier == identifier4) {
         
			//卡幣999 
			PlayerPrefs.SetInt ("SpecialShop", 1);
			GameManager.Instance.SPECIAL_SHOP = PlayerPrefs.GetInt ("SpecialShop", 1);
           
			BuyCoinOver (7500);

			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_END, 9.99); 
         
		} else if (productIdentifier == identifier_special) {

			PlayerPrefs.SetInt ("SpecialShop", 1);
			GameManager.Instance.SPECIAL_SHOP = PlayerPrefs.GetInt ("SpecialShop", 1);

			BuyCoinOver (2250);
			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_END, 2.98);

			// The sale panel is refreshed only while the shop is open.
			if(TSUIController.Instance.shopPanel.activeInHierarchy)
			{
				ShopPanelController.Instance.script_SalePanelController.RefreshSaleStatus ();
			}

		} else if (productIdentifier == identifier_limited) {
			
			PlayerPrefs.SetString ("SpecialShop2", string.Format("{0:yyyyMMdd}", DateTime.Now));
			GameManager.Instance.SPECIAL_SHOP = PlayerPrefs.GetInt ("SpecialShop", 1);

			BuyCoinOver (3750);
			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_END, 4.98);

			// SendMessage calls RefreshSecondGiftDisplay by name on the main panel's components,
			// and logs an error if none has it.
			TSUIController.Instance.mainPanel.SendMessage("RefreshSecondGiftDisplay");
			 
		} else if (productIdentifier == identifier_noads) {
			//去廣告 
			BuyNoAds ();
			RefreshOtherPanel ();
			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_END, 1.99);
         
		}
	} 
	
	/// <summary>
	/// Any grant of 1650 or more also turns ads off, so every pack except the 500-coin one removes
	/// ads; 1650 passes, while 500 does not.
	/// </summary>
	public void BuyCoinOver(int coinCount)
	{
		
		if(coinCount >= 1650)
		{
			ADSController.Instance.SetNoAds();
			RefreshOtherPanel();
		}

		// HideNewComer runs on every coin grant.
		TSUIController.Instance.HideNewComer ();

		GameManager.Instance.AddGoldCount (coinCount); 
		TSUIController.Instance.ShowTip(MonoSingleton<LocalizationService>.Instance.GetTextByKey_1("GetCoin",coinCount.ToString()));


		  
	}
	
	/// <summary>
	/// Only panels that are currently active are refreshed.
	/// </summary>
	public void RefreshOtherPanel()
	{
		
		if (TSUIController.Instance.shopPanel.activeInHierarchy) {
			ShopPanelController.Instance.script_SalePanelController.RefreshSaleStatus ();
		}
		if (TSUIController.Instance.gamePanel.activeInHierarchy) {
			GamePanelController.Instance.RefreshFreeCountText ();
		}
	}

	public void BuyNoAds()
	{

		PlayerPrefs.SetInt ("SpecialShop", 1);
		GameManager.Instance.SPECIAL_SHOP = PlayerPrefs.GetInt ("SpecialShop", 1);
		ADSController.Instance.SetNoAds (); 
		TSUIController.Instance.ShowTip(MonoSingleton<LocalizationService>.Instance.GetTextByKey("NoadsSuccess"));
	}

	/// <summary>
	/// Applies the same effects as a no-ads purchase, but logs no purchase event.
	/// </summary>
	public void RestoreNoAds()
	{
		BuyNoAds ();
		RefreshOtherPanel ();
	}

	/// <summary>
	/// Without a signed-in social user, it only starts the login and returns, so the player must
	/// tap again after signing in.
	/// </summary>
	public void Purchase(string CONSUMABLE_PRODUCT_ID) { 
		
		
		if (!Social.localUser.authenticated) {
			NorvaZoUtils.Instance.SocialLogin();
			return;
		}
		
		Debug.Log ("xzz  Purchase buy == " + CONSUMABLE_PRODUCT_ID);
		
		// The codes are 99, 299, 499, 999, special299, sales499 and noads; an unknown code starts
		// no purchase.
		if (CONSUMABLE_PRODUCT_ID == "99") { 
			
			
			controller.InitiatePurchase (identifier1);
			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_START, 0.99);
			
			
		} else if (CONSUMABLE_PRODUCT_ID == "299") {  
			
			
			controller.InitiatePurchase (identifier2);
			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_START, 2.99);
			
		} else if (CONSUMABLE_PRODUCT_ID == "499") { 
			
			//卡幣499  
			controller.InitiatePurchase (identifier3);
			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_START, 4.99);
			
		} else if (CONSUMABLE_PRODUCT_ID == "999") {
			//卡幣999
			controller.InitiatePurchase (identifier4);

			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_START, 9.99);
			
		} else if (CONSUMABLE_PRODUCT_ID == "special299") {
			controller.InitiatePurchase (identifier_special);

			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_START, 2.98);
			
		} else if (CONSUMABLE_PRODUCT_ID == "sales499") { 
			
			controller.InitiatePurchase (identifier_limited); 
			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_START, 4.98);
			
		} else if (CONSUMABLE_PRODUCT_ID == "noads") {
			
			
			controller.InitiatePurchase (identifier_noads);
			TSAppEventTrackerController.Instance.LogEventPurchase (TSAppEventTrackerController.LOG_PURCHASE_START, 1.99);
			
			
		} 
		
		// Set for every code that reaches this point, including unknown ones.
		GameManager.Instance.waitForAds = true;
		
	}
	
	
	public void RestorePurchases() {

		if (restoreAction == null) {
			// A true result re-grants no-ads, whichever products were restored; false does
			// nothing.
			restoreAction = (bool result) => {
				if (result) {
					
					RestoreNoAds (); 
					
				} else {

				}
			};
		}

		// Uses the Apple extension; extensions is null before initialization succeeds.
		extensions.GetExtension<IAppleExtensions>().RestoreTransactions(restoreAction);
	} 
	
	void Start () { 

	}
	
	void Update () { 
		
	}
}
