/*
 * Sets up the shop screen: on start it stops any sound, plays the menu music and hides the cover
 * image, and each purchase method passes one fixed product id to GameBillingManager.purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		//SEストップ
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.StopSE();
		//BGM開始
		SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_MENU);

		// 暗幕を取る
		this.transform.FindChild("UI/Cover(Image)").gameObject.SetActive(false);
		
	}
	
	/* ---------------------------------------------------------------------- 購入 */

	public void PurchaseGoods01 ()
	{
		GameBillingManager.purchase("goods_01"); 
	}

	public void PurchaseGoods02 ()
	{
		GameBillingManager.purchase("goods_02"); 
	}

	public void PurchaseGoods03 ()
	{
		GameBillingManager.purchase("goods_03"); 
	}

	public void PurchaseGoods04 ()
	{
		GameBillingManager.purchase("goods_04"); 
	}
}
