using System.Collections;
using System.Collections.Generic; //Dictionaryを使うときに必要

using System;						// Exception

//UI用
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIDetail : MonoBehaviour,  IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler
{
	private MainManager mm;
	private Area area;
	private Collection collection;
	private bool pushFlag;
	/// <summary>
	/// Static and shared by every UIDetail instance; it picks the goods or monster entry used for
	/// the share text, screenshot name and stats tag.
	/// </summary>
	public static int itemIndex;
	/// <summary>
	/// Static zero-based chapter; file names, resource paths and stats tags use chapter + 1.
	/// </summary>
	public static int chapter;


	/// <summary>
	/// Service codes passed to the text builders and share coroutines, which compare them to pick a
	/// template and a SocialConnector service.
	/// </summary>
	private int SOCIAL_TYPE_TWITTER = 0;     // Twitter
	private int SOCIAL_TYPE_FACEBOOK = 1;     // Facebook
	private int SOCIAL_TYPE_LINE = 2;     // Line
	
    /// <summary>
    /// Holds "service,kind+index" for the stats request. It is read only after the coroutine's
    /// delay, so a second share within 0.5 s overwrites it for both requests.
    /// </summary>
    private string wwwText;       // 共有集計用の種別

    // Use this for initialization
	void Start () {
		mm = MainManager.Instance;
		// area is looked up only in game and makeGame modes and collection only in collection
		// mode; in any other mode both stay null, and the null checks below skip their branches.
		if(mm.GetMode() == MainManager.Mode.game){
			if(GameObject.Find("Area")){
				area = GameObject.Find("Area").GetComponent<Area>();
			}
		}
		else if(mm.GetMode() == MainManager.Mode.makeGame){
			if(GameObject.Find("Area")){
				area = GameObject.Find("Area").GetComponent<Area>();
			}
		}
		else if(mm.GetMode() == MainManager.Mode.collection){
			if(GameObject.Find("Collection")){
				collection = GameObject.Find("Collection").GetComponent<Collection>();
			}
		}
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		// In game mode Return is armed unconditionally; in collection mode only while a goods or
		// monster detail is open.
		if(gameObject.name == "Return"){
			if(mm.GetMode() == MainManager.Mode.game){
				pushFlag = true;
			}
			else if(mm.GetMode() == MainManager.Mode.collection){
				if(collection){
					if(collection.GetMode() == Collection.Mode.detailGoods){
						pushFlag = true;
					}
					else if(collection.GetMode() == Collection.Mode.detailMonster){
						pushFlag = true;
					}
				}
			}
		}
		else if(gameObject.name == "Advance"){
			if(mm.GetMode() == MainManager.Mode.collection){
				if(collection){
					if(collection.GetMode() == Collection.Mode.detailGoods){
						// true steps forward, while NonAdvance below passes false to step back.
						collection.MoveDetailGoods(true);
						SoundManager.Instance.PlaySE(SoundManager.se.SE_CONVEYOR_ACCESS);
					}
					else if(collection.GetMode() == Collection.Mode.detailMonster){
						collection.MoveDetailMonster(true);
						SoundManager.Instance.PlaySE(SoundManager.se.SE_CONVEYOR_ACCESS);
					}
				}
			}
		}
		else if(gameObject.name == "NonAdvance"){
			if(mm.GetMode() == MainManager.Mode.collection){
				if(collection){
					if(collection.GetMode() == Collection.Mode.detailGoods){
						collection.MoveDetailGoods(false);
						SoundManager.Instance.PlaySE(SoundManager.se.SE_CONVEYOR_ACCESS);
					}
					else if(collection.GetMode() == Collection.Mode.detailMonster){
						collection.MoveDetailMonster(false);
						SoundManager.Instance.PlaySE(SoundManager.se.SE_CONVEYOR_ACCESS);
					}
				}
			}
		}
		
		//ソーシャルボタン共有・ストーリー
		if(gameObject.name == "Twitter(Image)"){
			string textSocial = SocialTextItem(SOCIAL_TYPE_TWITTER);
			string captureScreenshotTexture = "itemScreenShot" + itemIndex + ".png";
			string textureUrl = Application.persistentDataPath + "/" + captureScreenshotTexture;
			// The screenshot is not guaranteed to be on disk when this returns; Share waits 0.5 s
			// before passing textureUrl on.
			Application.CaptureScreenshot(captureScreenshotTexture);
			wwwText = "twitter,item" + itemIndex;
			StartCoroutine( Share(SOCIAL_TYPE_TWITTER, textSocial, textureUrl) );
		}
		else if(gameObject.name == "Facebook(Image)"){
			string textSocial = SocialTextItem(SOCIAL_TYPE_FACEBOOK);
			string captureScreenshotTexture = "itemScreenShot" + itemIndex + ".png";
			string textureUrl = Application.persistentDataPath + "/" + captureScreenshotTexture;
			Application.CaptureScreenshot(captureScreenshotTexture);
			wwwText = "facebook,item" + itemIndex;
			StartCoroutine( Share(SOCIAL_TYPE_FACEBOOK, textSocial, textureUrl) );
		}
		else if(gameObject.name == "Line(Image)"){
			string textSocial = SocialTextItem(SOCIAL_TYPE_LINE);
			string captureScreenshotTexture = "itemScreenShot" + itemIndex + ".png";
			string textureUrl = Application.persistentDataPath + "/" + captureScreenshotTexture;
			Application.CaptureScreenshot(captureScreenshotTexture);
			wwwText = "line,item" + itemIndex;
			StartCoroutine( Share(SOCIAL_TYPE_LINE, textSocial, textureUrl) );
		}
		else if(gameObject.name == "TwitterMonster(Image)"){
			string textSocial = SocialTextMonster(SOCIAL_TYPE_TWITTER);
			string captureScreenshotTexture = "monsterScreenShot" + itemIndex + ".png";
			string textureUrl = Application.persistentDataPath + "/" + captureScreenshotTexture;
			Application.CaptureScreenshot(captureScreenshotTexture);
			wwwText = "twitter,monster" + itemIndex;
			StartCoroutine( Share(SOCIAL_TYPE_TWITTER, textSocial, textureUrl) );
		}
		else if(gameObject.name == "FacebookMonster(Image)"){
			string textSocial = SocialTextMonster(SOCIAL_TYPE_FACEBOOK);
			string captureScreenshotTexture = "monsterScreenShot" + itemIndex + ".png";
			string textureUrl = Application.persistentDataPath + "/" + captureScreenshotTexture;
			Application.CaptureScreenshot(captureScreenshotTexture);
			wwwText = "facebook,monster" + itemIndex;
			StartCoroutine( Share(SOCIAL_TYPE_FACEBOOK, textSocial, textureUrl) );
		}
		else if(gameObject.name == "LineMonster(Image)"){
			string textSocial = SocialTextMonster(SOCIAL_TYPE_LINE);
			string captureScreenshotTexture = "monsterScreenShot" + itemIndex + ".png";
			string textureUrl = Application.persistentDataPath + "/" + captureScreenshotTexture;
			Application.CaptureScreenshot(captureScreenshotTexture);
			wwwText = "line,monster" + itemIndex;
			StartCoroutine( Share(SOCIAL_TYPE_LINE, textSocial, textureUrl) );
		}
		else if(gameObject.name == "TwitterStory(Image)"){
			string textSocial = SocialTextStory(SOCIAL_TYPE_TWITTER);
			// The written file uses the unpadded number while the resource path is zero-padded to
			// two digits. For example, chapter 0 loads "Texture/sns_story_01" and writes
			// "sns_story_1.png". The write is synchronous, so no capture delay is involved.
			string textureUrl = Application.persistentDataPath + "/sns_story_" + (chapter + 1) + ".png";
			Texture2D tex = Resources.Load<Texture2D>("Texture/sns_story_" + (chapter + 1).ToString().PadLeft(2, '0') );
			System.IO.File.WriteAllBytes(textureUrl, tex.EncodeToPNG());
			wwwText = "twitter,story" + (chapter + 1);
			StartCoroutine( ShareStory(SOCIAL_TYPE_TWITTER, textSocial, textureUrl) );
		}
		else if(gameObject.name == "FacebookStory(Image)"){
			string textSocial = SocialTextStory(SOCIAL_TYPE_FACEBOOK);
			string textureUrl = Application.persistentDataPath + "/sns_story_" + (chapter + 1) + ".png";
			Texture2D tex = Resources.Load<Texture2D>("Texture/sns_story_" + (chapter + 1).ToString().PadLeft(2, '0') );
			System.IO.File.WriteAllBytes(textureUrl, tex.EncodeToPNG());
			wwwText = "facebook,story" + (chapter + 1);
			StartCoroutine( ShareStory(SOCIAL_TYPE_FACEBOOK, textSocial, textureUrl) );
		}
		else if(gameObject.name == "LineStory(Image)"){
			string textSocial = SocialTextStory(SOCIAL_TYPE_LINE);
			string textureUrl = Application.persistentDataPath + "/sns_story_" + (chapter + 1) + ".png";
			Texture2D tex = Resources.Load<Texture2D>("Texture/sns_story_" + (chapter + 1).ToString().PadLeft(2, '0') );
			System.IO.File.WriteAllBytes(textureUrl, tex.EncodeToPNG());
			wwwText = "line,story" + (chapter + 1);
			StartCoroutine( ShareStory(SOCIAL_TYPE_LINE, textSocial, textureUrl) );
		}
		
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		if(gameObject.name == "Return"){
			if(mm.GetMode() == MainManager.Mode.game){
				if(area){
					if(pushFlag){
						// If the Area reports its detail as showing, AppearDetail is called;
						// otherwise an interstitial is shown for the game-detail placement.
						if(area.IsAppearDetail()){
							area.AppearDetail();
						}
						else{
							mm.ShowAdvertisingInterstitial(MainManager.INTERSTITIAL_PLACE_GAME_DETAIL);
							SoundManager.Instance.PlaySE(SoundManager.se.SE_DECISION);
						}
					}
				}
			}
			else if(mm.GetMode() == MainManager.Mode.collection){
				if(collection){
					if(collection.GetMode() == Collection.Mode.detailGoods){
						if(pushFlag){
							// The detail panel is hidden before the interstitial is requested.
							collection.transform.FindChild("UI/DetailGoods").gameObject.SetActive(false);
							mm.ShowAdvertisingInterstitial(MainManager.INTERSTITIAL_PLACE_COLLECTION_DETAIL);
							SoundManager.Instance.PlaySE(SoundManager.se.SE_DECISION);
						}
					}
					else if(collection.GetMode() == Collection.Mode.detailMonster){
						if(pushFlag){
							collection.transform.FindChild("UI/DetailMonster").gameObject.SetActive(false);
							mm.ShowAdvertisingInterstitial(MainManager.INTERSTITIAL_PLACE_COLLECTION_DETAIL);
							SoundManager.Instance.PlaySE(SoundManager.se.SE_DECISION);
						}
					}
				}
			}
		}
	}
	public void OnPointerExit(PointerEventData eventData)
	{
		if(gameObject.name == "Return"){
			if(mm.GetMode() == MainManager.Mode.game){
				if(area){
					pushFlag = false;
				}
			}
			else if(mm.GetMode() == MainManager.Mode.collection){
				if(collection){
					if(collection.GetMode() == Collection.Mode.detailGoods){
						pushFlag = false;
					}
					else if(collection.GetMode() == Collection.Mode.detailMonster){
						pushFlag = false;
					}
				}
			}
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if(gameObject.name == "Swipe(Image)"){
			if(mm.GetMode() == MainManager.Mode.collection){
				if(collection){
					if(collection.GetMode() == Collection.Mode.detailGoods){
						// Each drag event is judged on its own: a leftward move of at least 0.5
						// steps forward, a rightward move of at least 0.5 steps back, and anything
						// smaller is ignored. A long drag can therefore step through several
						// entries.
						if(eventData.delta.x <= -0.5f){
							collection.MoveDetailGoods(true);
							SoundManager.Instance.PlaySE(SoundManager.se.SE_CONVEYOR_ACCESS);
						}
						else if(eventData.delta.x >= 0.5f){
							collection.MoveDetailGoods(false);
							SoundManager.Instance.PlaySE(SoundManager.se.SE_CONVEYOR_ACCESS);
						}
					}
					else if(collection.GetMode() == Collection.Mode.detailMonster){
						if(eventData.delta.x <= -0.5f){
							collection.MoveDetailMonster(true);
							SoundManager.Instance.PlaySE(SoundManager.se.SE_CONVEYOR_ACCESS);
						}
						else if(eventData.delta.x >= 0.5f){
							collection.MoveDetailMonster(false);
							SoundManager.Instance.PlaySE(SoundManager.se.SE_CONVEYOR_ACCESS);
						}
					}
				}
			}
		}
	}

	//shareText
	string SocialTextItem(int socialType)
	{  
		// The goods entry's "monster" field indexes the monster list, and that monster's name
		// fills the ITEM_NAME placeholder.
		int monsterIndex = int.Parse( SettingData.collectionGoodsList[itemIndex]["monster"].ToString() );
		string monsterName = SettingData.collectionMonsterList[monsterIndex]["name"].ToString();
		string socialStr = null;
		if(socialType == SOCIAL_TYPE_TWITTER){
			socialStr = SettingData.socialItemTwitterText;
		}
		else if(socialType == SOCIAL_TYPE_FACEBOOK){
			socialStr = SettingData.socialItemTwitterText;
		}
		else if(socialType == SOCIAL_TYPE_LINE){
			socialStr = SettingData.socialItemLineText;
		}
		socialStr = socialStr.Replace("ITEM_NAME", monsterName);	//アイテムのモンスター名に変更
		return socialStr;
	}
	//shareText
	string SocialTextMonster(int socialType)
	{  
		string monsterName = null;
		// If the index is missing, monsterName stays null, and string.Replace with a null
		// replacement removes MONSTER_NAME from the text.
		if(SettingData.collectionMonsterList.ContainsKey(itemIndex)){
			monsterName = SettingData.collectionMonsterList[itemIndex]["name"].ToString();
		}
		string socialStr = null;
		if(socialType == SOCIAL_TYPE_TWITTER){
			socialStr = SettingData.socialMonsterTwitterText;
		}
		else if(socialType == SOCIAL_TYPE_FACEBOOK){
			socialStr = SettingData.socialMonsterTwitterText;
		}
		else if(socialType == SOCIAL_TYPE_LINE){
			socialStr = SettingData.socialMonsterLineText;
		}
		socialStr = socialStr.Replace("MONSTER_NAME", monsterName);	//モンスター名に変更
		return socialStr;
	}
	//shareText
	string SocialTextStory(int socialType)
	{  
		// The title list is indexed by the zero-based chapter.
		string titleName = SettingData.socialStoryTitleList[chapter];
		
		string socialStr = null;
		if(socialType == SOCIAL_TYPE_TWITTER){
			socialStr = SettingData.socialStoryTwitterText;
		}
		else if(socialType == SOCIAL_TYPE_FACEBOOK){
			socialStr = SettingData.socialStoryTwitterText;
		}
		else if(socialType == SOCIAL_TYPE_LINE){
			socialStr = SettingData.socialStoryLineText;
		}
		socialStr = socialStr.Replace("TITLE_NAME", titleName);	//ストーリーのタイトル名に変更
		return socialStr;
	}

	IEnumerator Share(int socialType, string text, string textureUrl)
    {
		yield return new WaitForSeconds(0.5f);
		try{
			// The share count is incremented, and the time is saved as local time formatted in the
			// current culture.
			PlayerPrefs.SetInt("shareNum", PlayerPrefs.GetInt("shareNum") + 1);
			PlayerPrefs.SetString("shareDate", System.DateTime.Now.ToString());
			if(mm.GetMode() == MainManager.Mode.game){
				// A share in game mode while postingShare is POSTING_SHARE_POSSIBLE moves it to
				// POSTING_SHARE_BANNER and saves it, so this happens once per possible state.
				if(area && area.postingShare == Area.POSTING_SHARE_POSSIBLE){
					area.postingShare = Area.POSTING_SHARE_BANNER;
					PlayerPrefs.SetInt("postingShare", area.postingShare);
				}
			}
			if(socialType == SOCIAL_TYPE_TWITTER){
				SocialConnector.Share (text, textureUrl, SocialConnector.ServiceType.Twitter);
			}
			else if(socialType == SOCIAL_TYPE_FACEBOOK){
				SocialConnector.Share (text, textureUrl, SocialConnector.ServiceType.Facebook);
			}
			else if(socialType == SOCIAL_TYPE_LINE){
				SocialConnector.Share (text, textureUrl, SocialConnector.ServiceType.Line);
			}
			string url = "http://stats.example/game/social.cgi?type=" + wwwText;
			// The request is stored in mm.www and not awaited here.
			mm.www = new WWW(url);
		}
		catch{
		}
    }
	IEnumerator ShareStory(int socialType, string text, string textureUrl)
    {
		yield return new WaitForSeconds(0.5f);
		try{
			PlayerPrefs.SetInt("shareNum", PlayerPrefs.GetInt("shareNum") + 1);
			PlayerPrefs.SetString("shareDate", System.DateTime.Now.ToString());
			if(mm.GetMode() == MainManager.Mode.epiStory){
				// social<chapter> equal to the current round means this round has not been
				// rewarded yet. For example, round 0 with social3 = 0 sets social3 to 1 and adds
				// 50000 money; a second share in that round adds nothing.
				if(PlayerPrefs.GetInt("social" + mm.chapter) == mm.round){
					PlayerPrefs.SetInt("social" + mm.chapter, (mm.round + 1));
					mm.money += 50000;
					PlayerPrefs.SetInt("money", mm.money);
				}
			}
			if(socialType == SOCIAL_TYPE_TWITTER){
				SocialConnector.Share (text, textureUrl, SocialConnector.ServiceType.Twitter);
			}
			else if(socialType == SOCIAL_TYPE_FACEBOOK){
				SocialConnector.Share (text, textureUrl, SocialConnector.ServiceType.Facebook);
			}
			else if(socialType == SOCIAL_TYPE_LINE){
				SocialConnector.Share (text, textureUrl, SocialConnector.ServiceType.Line);
			}
			string url = "http://stats.example/game/social.cgi?type=" + wwwText;
			mm.www = new WWW(url);
		}
		catch{
		}
    }
}
