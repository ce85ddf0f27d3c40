/*
 * Sells four consumable SKUs through the in-app purchase manager singleton and credits zeni once
 * each purchase is consumed. init registers the products and listeners and loads the store. Setup
 * success triggers product retrieval, which consumes any SKUs still owned. purchase covers the
 * shop and locks further purchases. A purchase success leads to consume, and a consume success
 * credits zeni and unlocks. Purchase failure and consume failure also unlock. The purchase and
 * consume steps and their success or failure results each send a GET with the SKU and action.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.IO;

public class GameBillingManager : MonoBehaviour
{
	/// <summary>
	/// Passed to loadStore as the license public key.
	/// </summary>
	public const string BASE_64_KEY = "YOUR_BASE64_LICENSE_PUBLIC_KEY";

	public const string GOODS_01 = "goods_01";
	public const string GOODS_02 = "goods_02";
	public const string GOODS_03 = "goods_03";
	public const string GOODS_04 = "goods_04";

	/// <summary>
	/// Zeni credited per SKU when its consumption succeeds. For example, goods_03 adds 35000000.
	/// </summary>
	private const int GOODS_01_ZENI = 1000000;
	private const int GOODS_02_ZENI = 5000000;
	private const int GOODS_03_ZENI = 35000000;
	private const int GOODS_04_ZENI = 100000000;

	/// <summary>
	/// Set by purchase and cleared by a purchase failure or by either consume result. While it is
	/// set, purchase calls are ignored.
	/// </summary>
	private static bool processing = false;
	/// <summary>
	/// Holds the most recently started request. Each new request replaces it.
	/// </summary>
	private static WWW www;
	private static bool _isInited = false;
	/// <summary>
	/// Makes init run its registration and loadStore only once.
	/// </summary>
	private static bool ListnersAdded = false;

	public static void init(){
		if (ListnersAdded) {
			return;
		}
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(GOODS_01);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(GOODS_02);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(GOODS_03);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(GOODS_04);
		
		// Setup completion is chained: OnBillingConnected registers the product-retrieval listener
		// only after setup succeeds.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", GameBillingManager.OnProductPurchased);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed", GameBillingManager.OnProductConsumed);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", GameBillingManager.OnBillingConnected);
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore(BASE_64_KEY);
		
		ListnersAdded = true;
	}

	/// <summary>
	/// Does nothing while a purchase is in flight. Otherwise it starts the store purchase and keeps
	/// the shop covered until a result handler releases it.
	/// </summary>
	public static void purchase(string SKU){
		if (processing) {
			return;
		}
	
		SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(SKU);
		processing = true;
		MainManager.Instance.ShopCover(true);

		// The response to this report is not read here.
		string url = "http://shop.example/app/shop.cgi?sku=" + SKU + "&a=purchase";
		www = new WWW(url);
	}

	/// <summary>
	/// Leaves processing and the shop cover alone; OnProductConsumed clears them. This is called
	/// after a fresh purchase and for owned SKUs found by UpdateStoreData.
	/// </summary>
	public static void consume(string SKU){
		SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(SKU);

		string url = "http://shop.example/app/shop.cgi?sku=" + SKU + "&a=consume";
		www = new WWW(url);
	}

	/// <summary>
	/// True only after both setup and product retrieval succeed. If either fails, it stays false.
	/// </summary>
	public static bool isInited {
		get {
			return _isInited;
		}
	}

	/// <summary>
	/// Known SKUs are consumed right after purchase so they can be bought again. Zeni is granted
	/// only when consumption succeeds.
	/// </summary>
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
	
		switch(purchase.SKU) {
		case GOODS_01:
			consume(GameBillingManager.GOODS_01);
			break;
		case GOODS_02:
			consume(GameBillingManager.GOODS_02);
			break;
		case GOODS_03:
			consume(GameBillingManager.GOODS_03);
			break;
		case GOODS_04:
			consume(GameBillingManager.GOODS_04);
			break;
		}

	}

	/// <summary>
	/// Credits the SKU's zeni through MainManager and shows a dialog; goods_01, for example, shows
	/// 1000000 followed by the zeni message. The lock and shop cover are then released whatever the
	/// SKU.
	/// </summary>
	private static void OnProcessingConsumeProduct(GooglePurchaseTemplate purchase) {

		switch(purchase.SKU) {
		case GOODS_01:
			MainManager.Instance.SetPurchaseZeni(GOODS_01_ZENI);
			AndroidMessage.Create("購入が完了しました", GOODS_01_ZENI + "ゼニが追加されました");
			break;
		case GOODS_02:
			MainManager.Instance.SetPurchaseZeni(GOODS_02_ZENI);
			AndroidMessage.Create("購入が完了しました", GOODS_02_ZENI + "ゼニが追加されました");
			break;
		case GOODS_03:
			MainManager.Instance.SetPurchaseZeni(GOODS_03_ZENI);
			AndroidMessage.Create("購入が完了しました", GOODS_03_ZENI + "ゼニが追加されました");
			break;
		case GOODS_04:
			MainManager.Instance.SetPurchaseZeni(GOODS_04_ZENI);
			AndroidMessage.Create("購入が完了しました", GOODS_04_ZENI + "ゼニが追加されました");
			break;
		}

		processing = false;
		MainManager.Instance.ShopCover(false);
	}



	// Event Handlers
	private static void OnProductPurchased(CEvent e) {
		BillingResult result = e.data as BillingResult;
		
		// On success the lock and cover stay in place until consumption finishes. On failure they
		// are released at once so the user can retry.
		if(result.isSuccess) {

			string url = "http://shop.example/app/shop.cgi?sku=" + result.purchase.SKU + "&a=purchase_success";
			www = new WWW(url);

			GameBillingManager.OnProcessingPurchasedProduct(result.purchase);
		} else {

			string url = "http://shop.example/app/shop.cgi?sku=" + result.purchase.SKU + "&a=purchase_failed";
			www = new WWW(url);

			AndroidMessage.Create("Product Purchase Failed", result.response.ToString() + " " + result.message);

			processing = false;
			MainManager.Instance.ShopCover(false);

		}
	}
	
	private static void OnProductConsumed(CEvent e) {
		BillingResult result = e.data as BillingResult;
		
		// Only consumption credits zeni, so a failure here releases the lock and cover without
		// granting anything.
		if(result.isSuccess) {

			string url = "http://shop.example/app/shop.cgi?sku=" + result.purchase.SKU + "&a=consume_success";
			www = new WWW(url);

			GameBillingManager.OnProcessingConsumeProduct(result.purchase);
		} else {

			string url = "http://shop.example/app/shop.cgi?sku=" + result.purchase.SKU + "&a=consume_failed";
			www = new WWW(url);

			AndroidMessage.Create("Product Cousume Failed", result.response.ToString() + " " + result.message);
			
			processing = false;
			MainManager.Instance.ShopCover(false);

		}
	}

	
	private static void OnBillingConnected(CEvent e) {
		BillingResult result = e.data  as BillingResult;
		
		// The listener is removed first so setup is handled only once. Product details are
		// requested only when setup succeeded.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished",  GameBillingManager.OnBillingConnected);
		
		if(result.isSuccess) {
			
			SA_Singleton<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", GameBillingManager.OnRetrieveProductsFinised);
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
		}
	}
	
	private static void OnRetrieveProductsFinised(CEvent e) {
		
		BillingResult result = e.data  as BillingResult;
		
		// This handler is also one-shot. Store data is refreshed, and isInited is set, only on
		// success.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.removeEventListener("on_retrieve_produc_finished",  GameBillingManager.OnRetrieveProductsFinised);
		
		if(result.isSuccess) {
			GameBillingManager.UpdateStoreData();
			_isInited = true;
		}
		
		
	}
	
	/// <summary>
	/// Consumes each of the four SKUs the inventory still reports as purchased, such as one bought
	/// but not yet consumed. That consumption then credits its zeni through OnProductConsumed.
	/// </summary>
	private static void UpdateStoreData() {
		
		foreach(GoogleProductTemplate p in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products) {
		}
		
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(GOODS_01)) {
			consume(GameBillingManager.GOODS_01);
		}
		
		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(GOODS_02)) {
			consume(GOODS_02);
		}

		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(GOODS_03)) {
			consume(GOODS_03);
		}

		if(SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(GOODS_04)) {
			consume(GOODS_04);
		}
	}
}
