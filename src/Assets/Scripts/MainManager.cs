/*
 * Runs the game's top-level flow as a single scene component. Start reads saved progress and
 * settings from PlayerPrefs, finds the five cameras and the Container object, starts the ad,
 * notification and billing services, and sends a request to the main data URL. Update is a
 * frame-counted state machine: SetMode records the previous mode and resets a counter, and each
 * mode's branch does its setup step by step on frames 0, 1, 2 and so on, creating screens with
 * MainInstantiate and removing them with MainDestroy. Ad SDK callbacks only write integer state
 * fields, which UpdateInterstitial and UpdateMovie then act on. EndInterstitial and EndMovie send
 * control back into a mode according to the stored place or movie type.
 */
using System.Collections;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene holds one instance of this component on a GameObject named MainManager, and other
/// scripts reach it through Instance.
/// </summary>
public class MainManager : MonoBehaviour {
	[HideInInspector]
	public const int MAX_CHAPTER = 4;
	[HideInInspector]
	public const int MAX_MONEY = 999999999;
	[HideInInspector]
	public const string STORE_OBTENIX_URL = "https://play.google.com/store/apps/developer?id=Example+Games";
	[HideInInspector]
	public const string STORE_FSJ48_URL = "https://play.google.com/store/apps/details?id=com.example.fsj48";
	[HideInInspector]
	public const string STORE_AMASAN_URL = "https://play.google.com/store/apps/details?id=com.example.amasan";
	[HideInInspector]
	public const string STORE_MAOUDARUI_URL = "https://play.google.com/store/apps/details?id=com.example.maoudarui";
	[HideInInspector]
	public const string STORE_HIYOKOGOURMET_URL = "https://play.google.com/store/apps/details?id=com.example.hiyokogourmet";
	[HideInInspector]
	public const string STORE_FSJHAGASHI_URL = "https://play.google.com/store/apps/details?id=com.example.fsjhagashi";
	[HideInInspector]
	public const string STORE_HERABUNA_URL = "https://play.google.com/store/apps/details?id=air.com.example.herabuna";
	[HideInInspector]
	public const string STORE_KARAAGE_URL = "https://play.google.com/store/apps/details?id=air.com.example.karaage";
	[HideInInspector]
	public const string TWITTER_MAOUDARUI_URL = "https://twitter.com/example_app";
	// アンドロイドアマゾン版
	[HideInInspector]
	public const bool ANDROID_AMAZON = false;
	// i-mobileのアイコン用定義
	[HideInInspector]
	public const string IMOBILE_ICON_PID = "YOUR_IMOBILE_PUBLISHER_ID";
	/// <summary>
	/// registerInline in SetAdvertisingIcon receives all three of these IDs, while start and both
	/// show calls use only the spot ID.
	/// </summary>
	[HideInInspector]
	public const string IMOBILE_ICON_MID = "YOUR_IMOBILE_MEDIA_ID";
	[HideInInspector]
	public const string IMOBILE_ICON_SID = "YOUR_IMOBILE_SPOT_ID";
	// Admobのバナー用定義
	[HideInInspector]
	public const string ADMOB_BANNER_ID = "YOUR_ADMOB_BANNER_UNIT_ID";
	// Admobのインタースティシャル用定義
	[HideInInspector]
	public const string ADMOB_INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
	// ASのムービー用定義
	[HideInInspector]
	public const string ADSTIR_MOVIE_MEDIA_ID = "YOUR_ADSTIR_MEDIA_ID";
	/// <summary>
	/// Init, Load and Show all take this same spot number, so changing it here changes all three
	/// together.
	/// </summary>
	[HideInInspector]
	public const int ADSTIR_MOVIE_SPOT_NO = 1;
	// インタースティシャルを見る個所
	[HideInInspector]
	public const int INTERSTITIAL_PLACE_GAME_DETAIL = 1;
	/// <summary>
	/// ShowAdvertisingInterstitial stores one of these places, and EndInterstitial reads it to
	/// choose where control goes once the ad has closed or could not be shown.
	/// </summary>
	[HideInInspector]
	public const int INTERSTITIAL_PLACE_COLLECTION_DETAIL = 2;
	[HideInInspector]
	public const int INTERSTITIAL_PLACE_GAME_STORY = 3;
	[HideInInspector]
	public const int INTERSTITIAL_PLACE_COLLECTION_STORY = 4;
	[HideInInspector]
	public const int INTERSTITIAL_PLACE_DID_BECOME_ACTIVE = 5;
	[HideInInspector]
	public const int INTERSTITIAL_PLACE_SETTING = 6;
	[HideInInspector]
	public const int INTERSTITIAL_PLACE_EPI_STORY = 7;
	[HideInInspector]
	public const int INTERSTITIAL_PLACE_COLLECTION = 8;
	[HideInInspector]
	public const int INTERSTITIAL_PLACE_COLLECTION_DETAIL_MOVE = 9;
	// ムービー状態
	[HideInInspector]
	public const int MOVIE_TYPE_NONE = 0;
	/// <summary>
	/// ShowMovie stores one of these types in movie_type. EndMovie acts only on FEVER and WARP and
	/// then sets movie_type back to NONE.
	/// </summary>
	[HideInInspector]
	public const int MOVIE_TYPE_FEVER = 1;
	[HideInInspector]
	public const int MOVIE_TYPE_WARP = 2;
	// スクリーンを維持し続ける最大時間
	[HideInInspector]
	public const float KEEP_MAX_SCREEN_TIME = 5f * 60f;
	// iOSの決済ストアを読み込み続ける時間
	private const float IOS_PAYMENT_STORE_RELOAD_TIME_MAX = 30f;
	// 広告を読み込み続ける時間
	private const float ADVERTISING_RELOAD_TIME_MAX = 30f;
	// インタースティシャル広告が次に開始する最低限の時間
	private const float ADVERTISING_INTERSTITIAL_NON_MAX_TIME = 20f;
	// インタースティシャル状態
	[HideInInspector]
	public const int INTERSTITIAL_SHOW_STATE_NONE         = 0;
	/// <summary>
	/// ShowAdvertisingInterstitial sets OPEN_WAIT, and the SDK callbacks set OPENED and CLOSE.
	/// UpdateInterstitial turns OPEN_CANCEL or CLOSE back into NONE and then runs
	/// AdInterstitialClosed.
	/// </summary>
	[HideInInspector]
	public const int INTERSTITIAL_SHOW_STATE_OPEN_WAIT    = 1;
	[HideInInspector]
	public const int INTERSTITIAL_SHOW_STATE_OPENED       = 2;
	[HideInInspector]
	public const int INTERSTITIAL_SHOW_STATE_OPEN_CANCEL  = 3;
	[HideInInspector]
	public const int INTERSTITIAL_SHOW_STATE_CLOSE        = 4;
	// ムービーの状態
	[HideInInspector]
	public const int MOVIE_STATE_NONE        = 0;
	/// <summary>
	/// The movie lifecycle runs NONE to LOADED (OnLoadMovie), then OPEN_WAIT (ShowMovie), then
	/// OPENED (OnTestOpenMovie), then CLOSE (OnCloseMovie). WaitOpen sets OPEN_CANCEL if the movie
	/// has not opened 3 s after Show. UpdateMovie returns CANCEL and CLOSE to NONE.
	/// </summary>
	[HideInInspector]
	public const int MOVIE_STATE_LOADED      = 1;
	[HideInInspector]
	public const int MOVIE_STATE_OPEN_WAIT   = 2;
	[HideInInspector]
	public const int MOVIE_STATE_OPENED      = 3;
	[HideInInspector]
	public const int MOVIE_STATE_OPEN_CANCEL = 4;
	[HideInInspector]
	public const int MOVIE_STATE_CLOSE       = 5;
	// 戻った時の遷移先
	[HideInInspector]
	public const int RETURN_LEADER_NONE   = 0;
	[HideInInspector]
	public const int RETURN_LEADER_REVIEW = 1;
	[HideInInspector]
	public const int RETURN_LEADER_MOVIE  = 2;
	// メインデータのURL
	[HideInInspector]
	public const string MAIN_DATA_URL = "http://data.example/fsj48/fsj48_main.cgi";
	[HideInInspector]
	public const string SHOP_DATA_URL = "http://data.example/fsj48/fsj48_shop.cgi";
	[HideInInspector]
	public const string SOCIAL_DATA_URL = "http://data.example/fsj48/fsj48_social.cgi";
	// ストアへのURL（短縮）
	[HideInInspector]
	public const string STORE_SHORT_URL = "http://goo.gl/oJhTKU";
	// モード
	[HideInInspector]
	public enum Mode {
		/// <summary>
		/// Update has a branch for every value except none. Setting none would leave only the ad
		/// updates, the loading dots and the frame counter running.
		/// </summary>
		title,
		makeGame,
		proStory,
		game,
		epiStory,
		collection,
		setting,
		shop,
		none,
		debug
	}
	/// <summary>
	/// Changed only through SetMode, which also saves the old value in preMode and sets count back
	/// to 0.
	/// </summary>
	private Mode mode;
	/// <summary>
	/// Counts frames since the last SetMode and is incremented once at the very end of Update.
	/// Branches run top to bottom in one Update, so a mode set by an earlier branch runs its count
	/// 0 step in the same frame. For example, title calls EndTitle, which sets makeGame, and
	/// makeGame's count 0 step runs immediately. If a target branch were placed above the branch
	/// that calls SetMode, the closing increment would make that branch first see count 1.
	/// </summary>
	private int count;
	/// <summary>
	/// Used only by the title branch, which adds deltaTime from frame 1 onward until 1 s has
	/// passed.
	/// </summary>
	private float time;
	/// <summary>
	/// makeGame uses this to decide whether to show loading and which previous screen to destroy.
	/// game uses it to decide how to resume the Area.
	/// </summary>
	private Mode preMode;
	[HideInInspector]
	public int chapter;
	[HideInInspector]
	public int money;
	[HideInInspector]
	public int round;
	[HideInInspector]
	public Camera mainCamera;
	[HideInInspector]
	public Camera subOrthCamera;
	[HideInInspector]
	public Camera subOrth2Camera;
	[HideInInspector]
	public Camera subPersCamera;
	[HideInInspector]
	public Camera subPers2Camera;
	/// <summary>
	/// True when the stored "sound" string is missing or empty; otherwise true only when it is
	/// exactly "1".
	/// </summary>
	[HideInInspector]
	public bool sound;
	[HideInInspector]
	public bool notification;
	/// <summary>
	/// Parent of every object made by MainInstantiate, so Start must find it before any screen is
	/// created.
	/// </summary>
	[HideInInspector]
	public GameObject container;
	/// <summary>
	/// These screen roots are filled by MainInstantiate. After MainDestroy a field still holds the
	/// destroyed object, and Unity's overloaded null comparison reports it as null only once the
	/// destroy has taken effect.
	/// </summary>
	private GameObject title;
	private GameObject game;
	private GameObject dumGame;
	private GameObject story;
	private GameObject collection;
	private GameObject setting;
	private GameObject shop;
	/// <summary>
	/// Created once, on title frame 1, and hidden. After that it is only shown and hidden, never
	/// recreated.
	/// </summary>
	private GameObject loading;
	private GameObject resourceSprite;
	[HideInInspector]
	public int interstitial_place;
	[HideInInspector]
	public int movie_type;
	[HideInInspector]
	public System.DateTime keepScreenTime;
	[HideInInspector]
	public System.DateTime startTime;
	private float iosPaymentStoreTime;
	/// <summary>
	/// Seconds since the last reload check. UpdateInterstitial checks and resets it every
	/// ADVERTISING_RELOAD_TIME_MAX (30 s), and AdInterstitialClosed also sets it back to 0.
	/// </summary>
	private float interstitialReloadTime;
	/// <summary>
	/// Increases only while no movie is loaded and the network is reachable, so retries pause while
	/// offline.
	/// </summary>
	private float movieReloadTime;
	// インタースティシャルの非表示時間
	private float advertisingInterstitialNonTime;
	/// <summary>
	/// A new ad object is made for each load rather than reusing one. AdInterstitialClosed,
	/// AdInterstitialFailedToLoad and the 30 s reload check destroy it and set it to null, and
	/// StartAdvertisingInterstitial creates the next one.
	/// </summary>
	private GoogleMobileAds.Api.InterstitialAd interstitial;
	// インタースティシャルの読み込みが失敗したかどうか
	private bool isAdInterstitialFailedToLoad;
	// インタースティシャルの状態
	[HideInInspector]
	public int interstitialShowState;
	// ムービーの状態
	[HideInInspector]
	public int movieState;
	// ローディング管理
	private int loadingNum;
	/// <summary>
	/// Countdown in seconds to the next loading-dot step, reloaded to 0.2 each time it reaches
	/// zero.
	/// </summary>
	private float loadingTime;
	// 戻った時の遷移先
	[HideInInspector]
	public int returnLeader;
	// 画面を戻った時にレビューダイアログを一回だけ出さなようにする
	[HideInInspector]
	public bool isCombothrough;
	// 画面を戻った時にムービーを再生するか（フィーバーのコンボスルーの時）
	[HideInInspector]
	public bool returnMovie;
	// 画面を戻った時にムービーを再生するか（ワープゾーンのコンボスルーの時）
	[HideInInspector]
	public bool returnMovieWarp;
	// WWWクラスアクセス
	[HideInInspector]
	public WWW www;
	// シングルトン
	private static MainManager instance;
	/// <summary>
	/// Looks the component up by GameObject name on first access and caches it. If no object is
	/// named MainManager, GameObject.Find returns null and the GetComponent call throws.
	/// </summary>
	public static MainManager Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("MainManager").GetComponent<MainManager>();
			}
			return instance;
		}
	}
	// デバッグ数字
	[HideInInspector]
	public int debugNum;
	/// <summary>
	/// Start overwrites this with the result of IsDeviceAdvertiseInterstitial.
	/// ShowAdvertisingInterstitial requires it to be true.
	/// </summary>
	private bool isDeviceAdvertiseInterstitial = true;
	/// <summary>
	/// Handles returned by the two icon show calls in SetAdvertisingIcon.
	/// SetVisibilityAdvertisingIcon needs them, so icons must be set up before their visibility is
	/// changed.
	/// </summary>
	private int adViewId0;
	private int adViewId1;
	// バナービュー
	private GoogleMobileAds.Api.BannerView bannerView;
	// ローカル通知ID
	private int localNotificationId;
	
	// START
	private void Start () {
		// 端末によってフレームレートの上限を60にする
		Application.targetFrameRate = 60;
		// iTween初期設定
		iTween.Defaults.isLocal = true;
		// 起動時間
		startTime = DateTime.Now;

		// 最初のモード
		mode = Mode.title;
		// 必要なゲームオブジェクトを取ってくる
		mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		subOrthCamera = GameObject.Find("SubOrth Camera").GetComponent<Camera>();
		subOrth2Camera = GameObject.Find("SubOrth2 Camera").GetComponent<Camera>();
		subPersCamera = GameObject.Find("SubPers Camera").GetComponent<Camera>();
		subPers2Camera = GameObject.Find("SubPers2 Camera").GetComponent<Camera>();
		// Must be found before any MainInstantiate call, because every screen is parented under
		// it.
		container = GameObject.Find("Container");
		// 強さのレベル初期化
		chapter = PlayerPrefs.GetInt("chapter");
		// 所持金の初期化
		money = PlayerPrefs.GetInt("money");
		// ゲームをした回数初期化
		round = PlayerPrefs.GetInt("round");
		// サウンドON/OFF
		string sSound = PlayerPrefs.GetString("sound");
		// A key that was never set reads back as an empty string, so sound defaults to on until a
		// value is stored. After that, any stored value other than "1" means off.
		if (string.IsNullOrEmpty(sSound)) {
			sound = true;
		}
		else {
			sound = sSound == "1";
		}
		// 通知ON/OFF
		string sNotification = PlayerPrefs.GetString("notification");
		// Follows the same default-on rule as sound. AllReset writes an empty string here, which
		// makes notifications on again at the next start.
		if (string.IsNullOrEmpty(sNotification)) {
			notification = true;
		}
		else {
			notification = sNotification == "1";
		}

		// PushNotification初期化
		SA_Singleton<GoogleCloudMessageService>.instance.InitOneSignalNotifications();
		// ローカル通知解除
		CancelLocalNotificationAll();

		// 広告インタースティシャル開始
		StartAdvertisingInterstitial();
		// 広告ムービー開始
		StartAdvertisingMovie();
		// 広告バナー開始
		SetAdvertisingBanner();
		// 広告バナー非表示
		SetVisibilityAdvertisingBanner(false);
		// 広告アイコン開始
		SetAdvertisingIcon();
		// 広告アイコン非表示
		SetVisibilityAdvertisingIcon(false);
		// 課金の初期化
		GameBillingManager.init ();
		// アクセス回数のカウントアップ
		string url = MAIN_DATA_URL + "?chapter=" + chapter + "?OS=" + SystemInfo.operatingSystem.Replace(" ", "*") + "?device=" + SystemInfo.deviceModel.Replace(" ", "*");
		// The request starts as soon as the object is made, and its response is not read in this
		// class. The query joins chapter, OS and device model, with spaces replaced by '*'.
		www = new WWW(url);

		// 指定端末に広告掲載
		isDeviceAdvertiseInterstitial = IsDeviceAdvertiseInterstitial();
	}

	// UPDATE
	private void Update () {
		// インタースティシャル広告
		UpdateInterstitial();
		// ムービー広告
		UpdateMovie();

		//////////////////
		// DEBUGモード //
		//////////////////
		if (mode == Mode.debug) {
			// Runs on entry to debug mode: shows the debug menu and hides game, so game must
			// already exist here.
			if (count == 0) {
				debugNum = 0;
				GameObject.Find("TestDebug").transform.FindChild("UI/Main").gameObject.SetActive(true);
				//-----デバッグにより、変化する可能性あり------------------
				game.SetActive(false);
				//---------------------------------------------------------
			}

			// 数字1が押されたら、ゲームを始める
			if (debugNum == 1) {
				// debugNum is not set anywhere in this class. A value of 1 hides the menu and puts
				// both this manager and the Area into play. The game branch below then runs its
				// count 0 step in this same frame.
				GameObject.Find("TestDebug").transform.FindChild("UI/Main").gameObject.SetActive(false);
				//-----デバッグにより、変化する可能性あり----------------------
				SetMode(Mode.game);
				Area.Instance.SetMode(Area.Mode.play);
				//-------------------------------------------------------------
			}

			// 数字2が押されたら、タイトルからやり直す（リロード）
			if (debugNum == 2) {
				// Reloads scene 0. This rebuilds the manager, and any state not stored in
				// PlayerPrefs starts over.
				Application.LoadLevel(0);
			}
		}

		//////////////////
		// タイトルモード //
		//////////////////
		if (mode == Mode.title) {
			// Title setup is spread over several frames. Frame 0 creates the title, frame 1
			// creates the hidden loading screen, and frame 2 starts sound with mute set from the
			// sound setting. Once 1 s of frame time has been added, the resource sprite is created
			// and EndTitle picks the next mode, so the title branch is not entered again.
			if (count == 0) {
				// 時間初期化
				time = 0;
				// タイトル生成
				title = MainInstantiate("Prefab/Title");
			}
			// 二フレーム目以降
			else {
				// 時間カウントアップ
				time += Time.deltaTime;

				// 二フレーム目
				if (count == 1) {
					// ローディング生成
					loading = MainInstantiate("Prefab/Loading");
					// Kept hidden here. makeGame shows it on later rebuilds but not on the first
					// path from title, where the title screen is still visible.
					loading.SetActive(false);
				}

				// 三フレーム目
				if (count == 2) {
					// サウンドマネージャ初期化
					SoundManager.Instance.Init();
					// ミュートにする
					SoundManager.Instance.SetMute(!sound);
				}
				
				// 一秒後
				if (time >= 1f) {
					// リソースのスプライト生成
					resourceSprite = MainInstantiate("Prefab/ResourceSprite");
					// タイトル終わり
					EndTitle();
				}
			}
		}

		/////////////////
		// 本編作るモード //
		/////////////////
		if (mode == Mode.makeGame) {
			// makeGame takes three frames. Frame 0 shows loading and destroys the old game and any
			// overlays. Frame 1, after Unity has carried out those end-of-frame destroys, turns
			// the cameras off and creates a new Game. Frame 2 removes the previous screen, hides
			// loading and switches to game, whose count 0 step runs in that same Update.
			if (count == 0) {
				// プレ起動以外はローディングを出す
				if (preMode != Mode.title) {
					loading.SetActive(true);
				}
				// ゲームが生成されているときだけ、破棄しにいく
				if (game != null) {
					// 前のゲームの破棄
					iTween.Stop();
					// All iTween tweens are stopped first so none keep animating objects that are
					// about to be destroyed. Each overlay field is passed too, and MainDestroy
					// ignores the ones that are null.
					MainDestroy(game);
					MainDestroy(setting);
					MainDestroy(collection);
					MainDestroy(shop);
					MainDestroy(story);
				}
			}
			// ある程度の処理が終わったとき生成にいく
			else if (count == 1) {
				// カメラを切り替える
				EnableCamera(false);
				// ゲーム生成
				game = MainInstantiate("Prefab/Game");
			}
			// ゲーム生成した後のあれこれ
			else if (count == 2) {
				// 前のモードの画面を破棄
				if (preMode == Mode.title) {
					// On the path from title, EndTitle left the title alive, so it is removed only
					// now that the new game exists.
					MainDestroy(title);
				}
				else if (preMode == Mode.proStory) {
					// Coming from proStory, the story screen is still alive, because EndProStory
					// does not destroy it.
					MainDestroy(story);
				}
				// ローディング消しにいってから
				loading.SetActive(false);
				// ゲームロジックに移動
				SetMode(Mode.game);
			}
		}

		////////////////////////
		// ほんへストーリーモード //
		////////////////////////
		if (mode == Mode.proStory) {
			// 次のフレーム
			if (count == 1) {
				// カメラを切り替える
				EnableCamera(true);
				// ストーリー生成
				story = MainInstantiate("Prefab/Story");
				// ストーリー初期化
				story.GetComponent<Story>().Init(chapter, false);
				// プレイにする
				story.GetComponent<Story>().SetMode(Story.Mode.play);
				
				// メモリ開放
				GC.Collect();
				// GC.Collect runs before UnloadUnusedAssets so that managed references to
				// destroyed screens are already gone when Unity scans for unused assets. The same
				// pair appears after each screen change below.
				Resources.UnloadUnusedAssets();
			}
		}

		////////////////
		// 本編モード //
		////////////////
		if (mode == Mode.game) {
			// 最初
			if (count == 0) {
				// カメラを切り替える
				EnableCamera(true);
				// ON
				game.SetActive(true);

				// Coming from makeGame, the fresh Area starts in ready. Coming back from
				// collection, setting or shop, it resumes play, restarts its BGM and shows the
				// icon ad again. Other previous modes, such as debug, leave the Area's mode as it
				// is.
				switch (preMode) {
					// ローディング明け
				case Mode.makeGame: {
					Area area = game.transform.FindChild("Area").GetComponent<Area>();
					area.SetMode(Area.Mode.ready);
				}
					break;
				case Mode.collection:
				case Mode.setting:
				case Mode.shop:{
					Area area = game.transform.FindChild("Area").GetComponent<Area>();
					area.SetMode(Area.Mode.play);
					// 再開BGM再生
					area.PlayRestartBgmSound();
					// 広告アイコン表示
					SetVisibilityAdvertisingIcon(true);
				}
					break;
				}
				
				// メモリ開放
				GC.Collect();
				Resources.UnloadUnusedAssets();
			}
			// 次のフレーム
			else if (count == 1) {
				// メモリ開放
				GC.Collect();
				// A second pass on the next frame reaches objects destroyed during the previous
				// frame, since Destroy takes effect only at the end of a frame.
				Resources.UnloadUnusedAssets();
			}
		}
		
		////////////////////////////
		// エピローグストーリーモード //
		////////////////////////////
		if (mode == Mode.epiStory) {
			// 最初
			if (count == 0) {
				// ストーリー生成
				story = MainInstantiate("Prefab/Story");
				// ストーリー初期化
				story.GetComponent<Story>().Init(chapter, true);
				// プレイにする
				story.GetComponent<Story>().SetMode(Story.Mode.play);
				// ゲーム破棄
				MainDestroy(game);
				
				// メモリ開放
				GC.Collect();
				// On the path from EndTitle no game has been built yet, so this MainDestroy does
				// nothing because of its null check.
				Resources.UnloadUnusedAssets();
			}
		}

		//////////////////////
		// コレクション痕跡モード //
		//////////////////////
		if (mode == Mode.collection) {
			// 最初
			if (count == 0) {
				// コレクション痕跡生成
				collection = MainInstantiate("Prefab/Collection");
				// Frame 0 builds the overlay at zero width. Frame 1 opens it to full scale and
				// only then deactivates game, so for one frame the game is still drawn under the
				// new screen.
				collection.transform.FindChild("UI").GetComponent<Canvas>().worldCamera = mainCamera;
				// 一旦アニメの大きさは0にしておく
				collection.transform.localScale = new Vector3(0f, 1f, 1f);

				// 広告アイコン非表示
				SetVisibilityAdvertisingIcon(false);
			}
			// 次のフレーム
			else if (count == 1) {
				// 前の画面切り替え
				collection.transform.localScale = Vector3.one;
				// ゲームをOFF
				game.SetActive(false);

				// メモリ開放
				GC.Collect();
				Resources.UnloadUnusedAssets();
			}
		}

		//////////////////////
		// 設定アプリ痕跡モード //
		//////////////////////
		if (mode == Mode.setting) {
			// 最初
			if (count == 0) {
				// 設定アプリ痕跡生成
				setting = MainInstantiate("Prefab/Setting");
				// Follows the same two-frame pattern as collection. game is deactivated rather
				// than destroyed, so EndSettingToGame can reactivate it and the game branch
				// resumes the Area in play.
				setting.transform.FindChild("UI").GetComponent<Canvas>().worldCamera = mainCamera;
				// 一旦アニメの大きさは0にしておく
				setting.transform.localScale = new Vector3(0f, 1f, 1f);

				// 広告アイコン非表示
				SetVisibilityAdvertisingIcon(false);
			}
			// 次のフレーム
			else if (count == 1) {
				// 前の画面切り替え
				setting.transform.localScale = Vector3.one;
				// ゲームをOFF
				game.SetActive(false);
				
				// メモリ開放
				GC.Collect();
				Resources.UnloadUnusedAssets();
			}
		}

		///////////////
		// ショップモード //
		///////////////
		if (mode == Mode.shop) {
			// 最初
			if (count == 0) {
				// ショップ生成
				shop = MainInstantiate("Prefab/Shop");
				// Same two-frame pattern again. ShopCover reaches a child of this object while the
				// shop is open.
				shop.transform.FindChild("UI").GetComponent<Canvas>().worldCamera = mainCamera;
				// 一旦アニメの大きさは0にしておく
				shop.transform.localScale = new Vector3(0f, 1f, 1f);
				
				// 広告アイコン非表示
				SetVisibilityAdvertisingIcon(false);
			}
			// 次のフレーム
			else if (count == 1) {
				// 前の画面切り替え
				shop.transform.localScale = Vector3.one;
				// ゲームをOFF
				game.SetActive(false);
				
				// メモリ開放
				GC.Collect();
				Resources.UnloadUnusedAssets();
			}
		}

		////////////////
		// ローディング //
		////////////////
		if (loading != null && loading.activeSelf) {
			// Runs in every mode while the loading screen is active, independently of the mode
			// branches.
			loadingTime -= Time.deltaTime;

			// アップデート
			if (loadingTime <= 0f) {
				// ドットを一つずつ上げていく
				loadingTime = 0.2f;
				// loadingNum cycles 0, 1, 2, 3, 0, and dot i is shown when i is less than
				// loadingNum. For example, a value of 2 shows dots 0 and 1, and stepping from 3
				// gives (3+1)%4 = 0, which hides all three dots.
				loadingNum = (loadingNum + 1) % 4;
				
				for (int i = 0; i < 3; i++) {
					// The prefab must have children named UI/LoadingDot0(Text) to
					// UI/LoadingDot2(Text). FindChild returns null for a missing name, and the
					// SetActive call would then throw.
					loading.transform.FindChild("UI/LoadingDot" + i + "(Text)").gameObject.SetActive(i < loadingNum);
				}
			}
		}
		
		//////////
		// 以下 //
		//////////
		count++;
	}
	
	////////////
	// モード //
	////////////
	public Mode GetMode ()
	{
		return mode;
	}

	/// <summary>
	/// Any script can call this. The new mode's first step runs in the next Update, or later in the
	/// same Update if its branch sits below the caller's. Calling it with the current mode restarts
	/// that mode from count 0 and makes preMode equal to the mode itself.
	/// </summary>
	public void SetMode (Mode mode)
	{
		// 変わる前のモード
		preMode = this.mode;
		// 変わった後のモード
		this.mode = mode;
		// カウントリセット
		this.count = 0;
	}

	//////////////////////
	// インスタンス管理 //
	//////////////////////
	public GameObject MainInstantiate (string resourcePass)
	{
		// Returns null when nothing exists at the Resources path. Callers in this class use the
		// result immediately, so each path they pass must lead to a GameObject prefab. Setting the
		// name to the prefab's name removes Unity's "(Clone)" suffix, so name-based FindChild
		// lookups on these roots work.
		GameObject obj = (GameObject)Resources.Load (resourcePass);
		if (obj != null) {
			GameObject newObj = Instantiate (obj);
			newObj.transform.SetParent (container.transform);
			newObj.name = obj.name;
			return newObj;
		}
		
		return null;
	}

	/// <summary>
	/// Null-safe wrapper around Destroy. The object goes away at the end of the frame, and the
	/// caller's field is not cleared.
	/// </summary>
	public void MainDestroy (GameObject obj)
	{
		if (obj != null) {
			Destroy (obj);
		}
	}

	////////////
	// その他 //
	////////////
	public bool IsSmartphone ()
	{
		// True only for the Android and iPhone players. The editor and desktop builds return
		// false.
		if (Application.platform == RuntimePlatform.Android) {
			return true;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Each progress key stores round+1 once a stage is finished, so a stage counts as done in this
	/// round only if its value is greater than round. For example, with round 0 and proStory2 = 1,
	/// 1 &gt; 0 means the prologue is done. In round 1 the same stored 1 fails the test, so the
	/// prologue plays again.
	/// </summary>
	public void EndTitle ()
	{
		// まだ、本編をプレイしたことがなかったら、ストーリーを始める
		bool isprologue = PlayerPrefs.GetInt("proStory" + chapter) > round;
		
		// Three outcomes. If the prologue is not done, destroy the title and go to proStory. If
		// the prologue and the game key are done, destroy the title and go to epiStory. If only
		// the prologue is done, go to makeGame, which removes the title once the game is built.
		if (isprologue) {
			// エピローグもプレイしていなかったら、エピローグモードに
			bool isGame = PlayerPrefs.GetInt("game" + chapter) > round;
			
			if (isGame) {
				MainDestroy(title);
				SetMode(Mode.epiStory);
			}
			// すでに本編をプレイしていたら、タイトルだけ切り替える
			else {
				SetMode(Mode.makeGame);
			}
		}
		else {
			MainDestroy(title);
			SetMode(Mode.proStory);
		}
	}

	/// <summary>
	/// Requires game to still exist, since it was only deactivated. The later game step sees
	/// preMode setting and resumes the Area in play.
	/// </summary>
	public void EndSettingToGame ()
	{
		MainDestroy(setting);
		
		//-----デバッグにより、変化する可能性あり----------------------
		game.SetActive(true);
		SetMode(Mode.game);
		//-------------------------------------------------------------
	}

	/// <summary>
	/// Same return path as EndSettingToGame, starting from the collection overlay.
	/// </summary>
	public void EndCollectionToGame ()
	{
		MainDestroy(collection);
		
		//-----デバッグにより、変化する可能性あり------------------
		game.SetActive(true);
		SetMode(Mode.game);
		//---------------------------------------------------------
	}
	
	/// <summary>
	/// Same return path as EndSettingToGame, starting from the shop overlay.
	/// </summary>
	public void EndShopToGame ()
	{
		MainDestroy(shop);
		
		//-----デバッグにより、変化する可能性あり------------------
		game.SetActive(true);
		SetMode(Mode.game);
		//---------------------------------------------------------
	}

	/// <summary>
	/// Marks the prologue done for this round so EndTitle's test passes. The story object is left
	/// alive here, and makeGame removes it on frame 2 because preMode is proStory.
	/// </summary>
	public void EndProStory ()
	{
		// 終わりフラグを立てる
		PlayerPrefs.SetInt("proStory" + chapter, round + 1);
		// 本編を始める
		SetMode(Mode.makeGame);
	}

	/// <summary>
	/// Chapter advance. At chapter 2 this moves to chapter 3. At chapter MAX_CHAPTER (4) it wraps
	/// to 0, increments round and saves round. Chapter is saved in both cases. The next proStory
	/// builds a new story, and ResetGame clears the per-run values.
	/// </summary>
	public void EndEpiStory ()
	{
		// 終わりフラグを立てる
		PlayerPrefs.SetInt("epiStory" + chapter, round + 1);
		// 消しておかないと、タイトルでの条件分岐ができない
		MainDestroy(story);
		
		// 最後の章か
		if (chapter == MAX_CHAPTER) {
			chapter = 0;
			round++;
			PlayerPrefs.SetInt("round", round);
		}
		else {
			chapter++;
		}
		
		// ストーリーモードから再始動！
		PlayerPrefs.SetInt("chapter", chapter);
		SetMode(Mode.proStory);
		ResetGame();
	}

	/// <summary>
	/// Plays a chosen chapter's story on top of the collection screen without changing mode. The
	/// chapter parameter hides the field of the same name, so saved progress is not touched.
	/// EndCollectionStory undoes this.
	/// </summary>
	public void StartCollectionStory (int chapter, bool epi)
	{
		// ストーリー始める
		story = MainInstantiate("Prefab/Story");
		story.GetComponent<Story>().Init(chapter, epi);
		// プレイにする
		story.GetComponent<Story>().SetMode(Story.Mode.play);
	}

	/// <summary>
	/// Expects collection to still exist. All BGM and SE are stopped before the menu BGM starts
	/// again, so no story audio carries over.
	/// </summary>
	public void EndCollectionStory ()
	{
		MainDestroy(story);
		// コレクション画面を出す
		collection.SetActive(true);
		// コレクションのBGM流し直し
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.StopSE();
		SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_MENU);
	}

	/// <summary>
	/// Same pattern as StartCollectionStory, but the story is set up through InitSettingManual and
	/// no chapter is chosen.
	/// </summary>
	public void StartSettingStory ()
	{
		// ストーリー始める
		story = MainInstantiate("Prefab/Story");
		story.GetComponent<Story>().InitSettingManual();
		// プレイにする
		story.GetComponent<Story>().SetMode(Story.Mode.play);
	}

	/// <summary>
	/// Mirrors EndCollectionStory for the setting screen. setting must still exist.
	/// </summary>
	public void EndSettingStory ()
	{
		MainDestroy(story);
		// 設定画面を出す
		setting.SetActive(true);
		// 設定画面のBGM流し直し
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.StopSE();
		SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_MENU);
	}

	/// <summary>
	/// Clears only the per-run values when the chapter changes. Money, chapter, round, story flags,
	/// levels and collection keys are kept, unlike in AllReset.
	/// </summary>
	public void ResetGame ()
	{
		// メーター
		PlayerPrefs.SetFloat("meter", 0f);
		// 前回のバッゲージ
		PlayerPrefs.SetInt("lastBaggage", 0);
		// ドロップリスト
		PlayerPrefs.SetString("dropList", "");
		// 次にバッゲージがでてくるメーター
		PlayerPrefs.SetFloat("nextBaggageMeter", 0f);
		// フィーバー時間
		PlayerPrefs.SetFloat("feverTime", 0f);
		// ラストルーレット
		PlayerPrefs.SetString("lotterySaleLastTime", string.Empty);
		// コンボ
		PlayerPrefs.SetInt("combo", 0);
	}

	/////////////
	// カメラ //
	/////////////
	public void EnableCamera (bool enable)
	{
		// メインカメラの状態をアクティブ、非アクティブ
		mainCamera.enabled = enable;
		// サブ遠近カメラの状態をアクティブ、非アクティブ
		subPersCamera.enabled = enable;
		// makeGame turns all five cameras off while it builds the Game, and the game and proStory
		// steps turn them back on.
		subPers2Camera.enabled = enable;
		// サブ正射影カメラの状態をアクティブ、非アクティブ
		subOrthCamera.enabled = enable;
		subOrth2Camera.enabled = enable;
	}
	
	////////////
	// Pause  //
	////////////
	void OnApplicationPause(bool pauseStatus) {
		// Unity calls this with true when the app goes to the background and with false when it
		// returns.
		if (pauseStatus) {
			// 時刻を保存
			keepScreenTime = DateTime.Now;

			// もしゲーム中だった場合ゲームを一時停止させる
			if (mode == Mode.game && game) {
				// The implicit bool test on game is false both for null and for a destroyed
				// object, so the Area lookup only runs while a game exists.
				Area area = game.transform.FindChild("Area").GetComponent<Area>();
				if (area) {
					area.S();
				}
			}

			// 通知ONなら、通知を出す
			if (notification && game) {
				// Notifications can be scheduled in any mode while a game exists, including
				// overlays where game is only inactive. GetPushTime gives a delay in seconds, and
				// 0 means nothing is scheduled.
				Area area = game.transform.FindChild("Area").GetComponent<Area>();
				if (area) {
					int second = area.GetPushTime();
					if (second != 0) {
						bool isPush = false;
						// In game mode while the Area is in play, any non-zero delay is scheduled.
						// Otherwise the delay must be at least 300 s. For example, a 120 s delay
						// while resting is dropped, and 600 s is scheduled. Modes without a case
						// here, such as title or story, never schedule.
						switch (mode) {
						case Mode.game:
							// ゲーム中なら常時通知
							if (area.GetMode() == Area.Mode.play) {
								isPush = true;
							}
							// 休憩中は最低５分以上の時間が経っていたら通知
							else if (second >= 5 * 60) {
								isPush = true;
							}
							break;
						case Mode.collection:
						case Mode.setting:
						case Mode.shop:
							// 休憩中は最低５分以上の時間が経っていたら通知
							if (second >= 5 * 60) {
								isPush = true;
							}
							break;
						}
						
						if (isPush) {
							ScheduleLocalNotification(second);
						}
					}
				}
			}
		}
		// ゲームアクティブ状態になった
		else {
			// On return, nothing ad-related happens after a reward movie. Otherwise a game in play
			// is paused and always triggers an interstitial. Other game states and the three
			// overlays trigger one only after at least 300 s away; for example, 240 s away gives
			// no ad.
			bool isInterstitial = false;

			// ムービー再生時は何もしない
			if (returnMovie || returnMovieWarp) {
				;
			}
			// もしゲーム中だった場合待機時間を行い、五分以上経ってたら広告を見せるようにする
			else {

				switch (mode) {
				case Mode.game:
					Area area = game.transform.FindChild("Area").GetComponent<Area>();
					if (area.GetMode()== Area.Mode.play) {
						// もしゲーム中だったら、一時停止させる
						isInterstitial = true;
						area.SetMode(Area.Mode.pause);
					}
					// 五分以上経ってたら広告を表示
					else if ((DateTime.Now - keepScreenTime).TotalSeconds >= KEEP_MAX_SCREEN_TIME) {
						isInterstitial = true;
					}
					break;
				case Mode.collection:
				case Mode.setting:
				case Mode.shop:
					// 五分以上経ってたら広告を表示
					if ((DateTime.Now - keepScreenTime).TotalSeconds >= KEEP_MAX_SCREEN_TIME) {
						isInterstitial = true;
					}
					break;
				}
			}

			// ローカル通知解除
			CancelLocalNotificationAll();

			// インタースティシャルを出すときはここ
			if (isInterstitial) {
				// EndInterstitial with DID_BECOME_ACTIVE then calls SetMode(makeGame), which
				// rebuilds the game. When no ad can be shown this happens at once. Pending
				// notifications are cancelled on every return, including the movie case.
				ShowAdvertisingInterstitial(INTERSTITIAL_PLACE_DID_BECOME_ACTIVE);
			}
		}
	}

	/// <summary>
	/// Writes default values for every save key this class uses. It covers chapter indexes 0 to
	/// MAX_CHAPTER and one key per entry in SettingData's goods and monster lists. Sound and
	/// notification become empty, so the next Start treats both as on. Only money, chapter and
	/// round are updated in memory, and the open screens are left unchanged.
	/// </summary>
	public void AllReset ()
	{
		PlayerPrefs.SetInt("chapter", 0);
		PlayerPrefs.SetInt("money", 0);
		PlayerPrefs.SetFloat("meter", 0f);
		PlayerPrefs.SetInt("motorLevel", 0);
		PlayerPrefs.SetInt("oilLevel", 0);
		PlayerPrefs.SetInt("cageLevel", 0);
		PlayerPrefs.SetInt("lastBaggage", 0);
		PlayerPrefs.SetString("dropList", "");
		for (int i = 0; i <= MAX_CHAPTER; i++) {
			PlayerPrefs.SetInt("proStory" + i, 0);
			PlayerPrefs.SetInt("game" + i, 0);
			PlayerPrefs.SetInt("epiStory" + i, 0);
			PlayerPrefs.SetInt("social" + i, 0);

		}
		for (int i = 0; i < SettingData.collectionGoodsList.Length; i++) {
			PlayerPrefs.SetInt("item" + i, 0);
		}
		for (int i = 0; i < SettingData.collectionMonsterList.Count; i++) {
			PlayerPrefs.SetInt("monsterFireSubjugation" + i, 0);
			PlayerPrefs.SetInt("monsterWaterSubjugation" + i, 0);
		}
		PlayerPrefs.SetInt("isReview", 0);
		PlayerPrefs.SetFloat("nextBaggageMeter", 0f);
		PlayerPrefs.SetFloat("feverTime", 0f);
		PlayerPrefs.SetString("date", "");
		PlayerPrefs.SetInt("round", 0);
		PlayerPrefs.SetInt("combo", 0);
		PlayerPrefs.SetInt("separateSuccessNum", 0);
		PlayerPrefs.SetInt("shareNum", 0);
		PlayerPrefs.SetString("lotterySaleLastTime", string.Empty);
		PlayerPrefs.SetString("lotteryReviewLastTime", string.Empty);
		PlayerPrefs.SetString("lotteryAdverLastTime", string.Empty);
		PlayerPrefs.SetString("lotteryWarpLastTime", string.Empty);
		PlayerPrefs.SetInt("postingShare", 0);
		PlayerPrefs.SetFloat("lotterySaleRestInMinuteTime", 0f);
		PlayerPrefs.SetFloat("lotterySaleLeaderRestInMinuteTime", 0f);
		PlayerPrefs.SetFloat("lotteryReviewRestInMinuteTime", 0f);
		PlayerPrefs.SetFloat("lotteryAdverRestInMinuteTime", 0f);
		PlayerPrefs.SetFloat("lotteryWarpRestInMinuteTime", 0f);
		PlayerPrefs.SetString("sound", string.Empty);
		PlayerPrefs.SetString("notification", string.Empty);
		PlayerPrefs.SetInt("tutorialFlickBaggage", 0);
		PlayerPrefs.SetInt("tutorialFlick", 0);
		PlayerPrefs.SetInt("tutorialCage", 0);
		PlayerPrefs.SetInt("tutorialFever", 0);
		PlayerPrefs.SetInt("tutorialRemodel", 0);

		money = 0;
		chapter = 0;
		round = 0;
	}

	/// <summary>
	/// Logs the current save values as a block of PlayerPrefs statements, the same form
	/// LoadDebugPrefs uses. The loop counts are fixed at 10 chapters, 26 items and 17 monsters
	/// each. The date line writes a call to DateTime.Now rather than the stored value.
	/// </summary>
	private void Clip ()
	{
		string clip = string.Empty;
		clip += "PlayerPrefs.SetInt (\"chapter\", " + PlayerPrefs.GetInt("chapter") + ");\n"; 
		clip += "PlayerPrefs.SetInt (\"money\", " + PlayerPrefs.GetInt("money") + ");\n"; 
		// Float values get an "f" suffix so each logged line reads as a C# float literal.
		clip += "PlayerPrefs.SetFloat (\"meter\", " + PlayerPrefs.GetFloat("meter") + "f);\n"; 
		clip += "PlayerPrefs.SetInt (\"motorLevel\", " + PlayerPrefs.GetInt("motorLevel") + ");\n"; 
		clip += "PlayerPrefs.SetInt (\"oilLevel\", " + PlayerPrefs.GetInt("oilLevel") + ");\n"; 
		clip += "PlayerPrefs.SetInt (\"cageLevel\", " + PlayerPrefs.GetInt("cageLevel") + ");\n"; 
		clip += "PlayerPrefs.SetInt (\"lastBaggage\", " + PlayerPrefs.GetInt("lastBaggage") + ");\n"; 
		clip += "PlayerPrefs.SetString (\"dropList\", \"" + PlayerPrefs.GetString("dropList") + "\");\n"; 
		for (int i = 0; i < 10; i++) {
			clip += "PlayerPrefs.SetInt (\"proStory" + i + "\", " + PlayerPrefs.GetInt("proStory" + i) + ");\n"; 
			clip += "PlayerPrefs.SetInt (\"game" + i + "\", " + PlayerPrefs.GetInt("game" + i) + ");\n"; 
			clip += "PlayerPrefs.SetInt (\"epiStory" + i + "\", " + PlayerPrefs.GetInt("epiStory" + i) + ");\n"; 
			clip += "PlayerPrefs.SetInt (\"social" + i + "\", " + PlayerPrefs.GetInt("social" + i) + ");\n"; 
		}
		for (int i = 0; i < 26; i++) {
			clip += "PlayerPrefs.SetInt (\"item" + i + "\", " + PlayerPrefs.GetInt("item" + i) + ");\n"; 
		}
		for (int i = 0; i < 17; i++) {
			clip += "PlayerPrefs.SetInt (\"monsterFireSubjugation" + i + "\", " + PlayerPrefs.GetInt("monsterFireSubjugation" + i) + ");\n"; 
		}
		for (int i = 0; i < 17; i++) {
			clip += "PlayerPrefs.SetInt (\"monsterWaterSubjugation" + i + "\", " + PlayerPrefs.GetInt("monsterWaterSubjugation" + i) + ");\n"; 
		}
		clip += "PlayerPrefs.SetInt (\"isReview\", " + PlayerPrefs.GetInt("isReview") + ");\n"; 
		clip += "PlayerPrefs.SetFloat (\"nextBaggageMeter\", " + PlayerPrefs.GetFloat("nextBaggageMeter") + "f);\n"; 
		clip += "PlayerPrefs.SetFloat (\"feverTime\", " + PlayerPrefs.GetFloat("feverTime") + "f);\n"; 
		clip += "PlayerPrefs.SetString (\"date\", System.DateTime.Now.ToString ());\n"; 
		clip += "PlayerPrefs.SetInt (\"round\", " + PlayerPrefs.GetInt("round") + ");\n"; 
		clip += "PlayerPrefs.SetInt (\"combo\", " + PlayerPrefs.GetInt("combo") + ");\n"; 
		clip += "PlayerPrefs.SetInt (\"separateSuccessNum\", " + PlayerPrefs.GetInt("separateSuccessNum") + ");\n"; 
		clip += "PlayerPrefs.SetInt (\"shareNum\", " + PlayerPrefs.GetInt("shareNum") + ");\n"; 
		clip += "PlayerPrefs.SetString (\"lotterySaleLastTime\", \"" + PlayerPrefs.GetString("lotterySaleLastTime") + "\");\n"; 
		clip += "PlayerPrefs.SetString (\"lotteryReviewLastTime\", \"" + PlayerPrefs.GetString("lotteryReviewLastTime") + "\");\n"; 
		clip += "PlayerPrefs.SetString (\"lotteryAdverLastTime\", \"" + PlayerPrefs.GetString("lotteryAdverLastTime") + "\");\n"; 
		clip += "PlayerPrefs.SetString (\"lotteryWarpLastTime\", \"" + PlayerPrefs.GetString("lotteryWarpLastTime") + "\");\n"; 
		clip += "PlayerPrefs.SetInt (\"postingShare\", " + PlayerPrefs.GetInt("postingShare") + ");\n"; 
		clip += "PlayerPrefs.SetFloat (\"lotterySaleRestInMinuteTime\", " + PlayerPrefs.GetFloat("lotterySaleRestInMinuteTime") + "f);\n"; 
		clip += "PlayerPrefs.SetFloat (\"lotterySaleLeaderRestInMinuteTime\", " + PlayerPrefs.GetFloat("lotterySaleLeaderRestInMinuteTime") + "f);\n"; 
		clip += "PlayerPrefs.SetFloat (\"lotteryReviewRestInMinuteTime\", " + PlayerPrefs.GetFloat("lotteryReviewRestInMinuteTime") + "f);\n"; 
		clip += "PlayerPrefs.SetFloat (\"lotteryAdverRestInMinuteTime\", " + PlayerPrefs.GetFloat("lotteryAdverRestInMinuteTime") + "f);\n"; 
		clip += "PlayerPrefs.SetFloat (\"lotteryWarpRestInMinuteTime\", " + PlayerPrefs.GetFloat("lotteryWarpRestInMinuteTime") + "f);\n"; 
		clip += "PlayerPrefs.SetString (\"sound\", \"" + PlayerPrefs.GetString("sound") + "\");\n"; 
		clip += "PlayerPrefs.SetString (\"notification\", \"" + PlayerPrefs.GetString("notification") + "\");\n";
		clip += "PlayerPrefs.SetInt (\"tutorialFlickBaggage\", " + PlayerPrefs.GetInt("tutorialFlickBaggage") + ");\n";
		clip += "PlayerPrefs.SetInt (\"tutorialFlick\", " + PlayerPrefs.GetInt("tutorialFlick") + ");\n";
		clip += "PlayerPrefs.SetInt (\"tutorialCage\", " + PlayerPrefs.GetInt("tutorialCage") + ");\n";
		clip += "PlayerPrefs.SetInt (\"tutorialFever\", " + PlayerPrefs.GetInt("tutorialFever") + ");\n";
		clip += "PlayerPrefs.SetInt (\"tutorialRemodel\", " + PlayerPrefs.GetInt("tutorialRemodel") + ");\n";
		Debug.Log (clip);
	}
	/// <summary>
	/// Overwrites the save with a fixed state: chapters 0 to 3 fully done, chapter 4 with only its
	/// prologue done, items 0 to 3 set to 1, the review flag set, and every tutorial key at 2. It
	/// does not update the in-memory fields.
	/// </summary>
	private void LoadDebugPrefs ()
	{
		PlayerPrefs.SetInt ("chapter", 4);
		PlayerPrefs.SetInt ("money", 146473364);
		PlayerPrefs.SetFloat ("meter", 0f);
		PlayerPrefs.SetInt ("motorLevel", 0);
		PlayerPrefs.SetInt ("oilLevel", 0);
		PlayerPrefs.SetInt ("cageLevel", 0);
		PlayerPrefs.SetInt ("lastBaggage", 0);
		PlayerPrefs.SetString ("dropList", "");
		PlayerPrefs.SetInt ("proStory0", 1);
		PlayerPrefs.SetInt ("game0", 1);
		PlayerPrefs.SetInt ("epiStory0", 1);
		PlayerPrefs.SetInt ("social0", 0);
		PlayerPrefs.SetInt ("proStory1", 1);
		PlayerPrefs.SetInt ("game1", 1);
		PlayerPrefs.SetInt ("epiStory1", 1);
		PlayerPrefs.SetInt ("social1", 0);
		PlayerPrefs.SetInt ("proStory2", 1);
		PlayerPrefs.SetInt ("game2", 1);
		PlayerPrefs.SetInt ("epiStory2", 1);
		PlayerPrefs.SetInt ("social2", 0);
		PlayerPrefs.SetInt ("proStory3", 1);
		PlayerPrefs.SetInt ("game3", 1);
		PlayerPrefs.SetInt ("epiStory3", 1);
		PlayerPrefs.SetInt ("social3", 0);
		PlayerPrefs.SetInt ("proStory4", 1);
		PlayerPrefs.SetInt ("game4", 0);
		PlayerPrefs.SetInt ("epiStory4", 0);
		PlayerPrefs.SetInt ("social4", 0);
		PlayerPrefs.SetInt ("proStory5", 0);
		PlayerPrefs.SetInt ("game5", 0);
		PlayerPrefs.SetInt ("epiStory5", 0);
		PlayerPrefs.SetInt ("social5", 0);
		PlayerPrefs.SetInt ("proStory6", 0);
		PlayerPrefs.SetInt ("game6", 0);
		PlayerPrefs.SetInt ("epiStory6", 0);
		PlayerPrefs.SetInt ("social6", 0);
		PlayerPrefs.SetInt ("proStory7", 0);
		PlayerPrefs.SetInt ("game7", 0);
		PlayerPrefs.SetInt ("epiStory7", 0);
		PlayerPrefs.SetInt ("social7", 0);
		PlayerPrefs.SetInt ("proStory8", 0);
		PlayerPrefs.SetInt ("game8", 0);
		PlayerPrefs.SetInt ("epiStory8", 0);
		PlayerPrefs.SetInt ("social8", 0);
		PlayerPrefs.SetInt ("proStory9", 0);
		PlayerPrefs.SetInt ("game9", 0);
		PlayerPrefs.SetInt ("epiStory9", 0);
		PlayerPrefs.SetInt ("social9", 0);
		PlayerPrefs.SetInt ("item0", 1);
		PlayerPrefs.SetInt ("item1", 1);
		PlayerPrefs.SetInt ("item2", 1);
		PlayerPrefs.SetInt ("item3", 1);
		PlayerPrefs.SetInt ("item4", 0);
		PlayerPrefs.SetInt ("item5", 0);
		PlayerPrefs.SetInt ("item6", 0);
		PlayerPrefs.SetInt ("item7", 0);
		PlayerPrefs.SetInt ("item8", 0);
		PlayerPrefs.SetInt ("item9", 0);
		PlayerPrefs.SetInt ("item10", 0);
		PlayerPrefs.SetInt ("item11", 0);
		PlayerPrefs.SetInt ("item12", 0);
		PlayerPrefs.SetInt ("item13", 0);
		PlayerPrefs.SetInt ("item14", 0);
		PlayerPrefs.SetInt ("item15", 0);
		PlayerPrefs.SetInt ("item16", 0);
		PlayerPrefs.SetInt ("item17", 0);
		PlayerPrefs.SetInt ("item18", 0);
		PlayerPrefs.SetInt ("item19", 0);
		PlayerPrefs.SetInt ("item20", 0);
		PlayerPrefs.SetInt ("item21", 0);
		PlayerPrefs.SetInt ("item22", 0);
		PlayerPrefs.SetInt ("item23", 0);
		PlayerPrefs.SetInt ("item24", 0);
		PlayerPrefs.SetInt ("item25", 0);
		PlayerPrefs.SetInt ("item26", 0);
		PlayerPrefs.SetInt ("item27", 0);
		PlayerPrefs.SetInt ("item28", 0);
		PlayerPrefs.SetInt ("item29", 0);
		PlayerPrefs.SetInt ("item30", 0);
		PlayerPrefs.SetInt ("item31", 0);
		PlayerPrefs.SetInt ("item32", 0);
		PlayerPrefs.SetInt ("item33", 0);
		PlayerPrefs.SetInt ("item34", 0);
		PlayerPrefs.SetInt ("item35", 0);
		PlayerPrefs.SetInt ("item36", 0);
		PlayerPrefs.SetInt ("item37", 0);
		PlayerPrefs.SetInt ("item38", 0);
		PlayerPrefs.SetInt ("item39", 0);
		PlayerPrefs.SetInt ("item40", 0);
		PlayerPrefs.SetInt ("item41", 0);
		PlayerPrefs.SetInt ("item42", 0);
		PlayerPrefs.SetInt ("item43", 0);
		PlayerPrefs.SetInt ("item44", 0);
		PlayerPrefs.SetInt ("item45", 0);
		PlayerPrefs.SetInt ("item46", 0);
		PlayerPrefs.SetInt ("item47", 0);
		PlayerPrefs.SetInt ("item48", 0);
		PlayerPrefs.SetInt ("item49", 0);
		PlayerPrefs.SetInt ("isReview", 1);
		PlayerPrefs.SetFloat ("nextBaggageMeter", 0f);
		PlayerPrefs.SetFloat ("feverTime", 0f);
		PlayerPrefs.SetString ("date", DateTime.Now.ToString ());
		PlayerPrefs.SetInt ("round", 0);
		PlayerPrefs.SetInt ("combo", 0);
		PlayerPrefs.SetInt ("separateSuccessNum", 0);
		PlayerPrefs.SetInt ("shareNum", 0);
		PlayerPrefs.SetString ("lotterySaleLastTime", string.Empty);
		PlayerPrefs.SetString ("lotteryReviewLastTime",	"9/7/2015 1:05:10 PM");
		PlayerPrefs.SetString ("lotteryAdverLastTime",	"9/7/2015 1:05:25 PM");
		PlayerPrefs.SetString ("lotteryWarpLastTime",	"9/7/2015 1:05:42 PM");
		PlayerPrefs.SetInt ("postingShare", 0);
		PlayerPrefs.SetFloat ("lotterySaleRestInMinuteTime", 0f);
		PlayerPrefs.SetFloat ("lotterySaleLeaderRestInMinuteTime", 0f);
		PlayerPrefs.SetFloat ("lotteryReviewRestInMinuteTime", 0f);
		PlayerPrefs.SetFloat ("lotteryAdverRestInMinuteTime", 0f);
		PlayerPrefs.SetFloat ("lotteryWarpRestInMinuteTime", 0f);
		PlayerPrefs.SetString ("sound", string.Empty);
		PlayerPrefs.SetString ("notification", string.Empty);
		PlayerPrefs.SetInt ("tutorialFlickBaggage", 2);
		PlayerPrefs.SetInt ("tutorialFlick", 2);
		PlayerPrefs.SetInt ("tutorialCage", 2);
		PlayerPrefs.SetInt ("tutorialFever", 2);
		PlayerPrefs.SetInt ("tutorialRemodel", 2);
	}

	
	// ゲーム画面背景のアイコン広告を設定する
	public void SetAdvertisingIcon() {
		// 広告１の横位置 左
		int x0 = 10;
		// 広告２の横位置 右
		int x1 = 820;
		// 広告の縦位置
		int y = 680;

		// 広告枠の画像サイズが分からないので、
		// 端末の画像比率から、広告位置を割り出す
		float widthRatio = (float)Screen.width / 1080;
		// Icon positions are given on a 1080x1920 layout. The smaller of the two screen ratios
		// scales them, and the leftover space on the other axis is split evenly as a margin.
		// getDensitySize then turns each pixel value into density units for the SDK.
		float heightRatio = (float)Screen.height / 1920;
		if (widthRatio >= heightRatio) {
			// Wider screen example: at 1440x1920 the ratios are 1.333 and 1.0, so margin =
			// 0.333*1080/2 = 180. That gives x0 = 190, x1 = 1000 and y = 680 px. At density 3
			// these become 63, 333 and 227.
			int margin = (int)((widthRatio - heightRatio) * 1080 / 2);

			x0 = getDensitySize((int)(x0 * heightRatio) + margin);
			x1 = getDensitySize((int)(x1 * heightRatio) + margin);
			y = getDensitySize((int)(y * heightRatio));
		}
		else {
			// Taller screen example: at 1080x2400 the ratios are 1.0 and 1.25, so margin =
			// 0.25*1920/2 = 240. x0 and x1 stay 10 and 820, and y = 920 px, before density
			// conversion.
			int margin = (int)((heightRatio - widthRatio) * 1920 / 2);

			x0 = getDensitySize((int)(x0 * widthRatio));
			x1 = getDensitySize((int)(x1 * widthRatio));
			y = getDensitySize((int)(y * widthRatio) + margin);
		}

		/* 広告枠を登録 */
		IMobileSdkAdsUnityPlugin.registerInline(IMOBILE_ICON_PID,IMOBILE_ICON_MID,IMOBILE_ICON_SID);
		
		/* SDK初期化 */
		IMobileSdkAdsUnityPlugin.start(IMOBILE_ICON_SID);		
		// 広告開始
		IMobileIconParams imobileIconParams = new IMobileIconParams();
		// Both views use these parameters: one icon each, black title text, no shadow.
		imobileIconParams.iconNumber = 1;
		imobileIconParams.iconTitleFontColor = "#000000";
		imobileIconParams.iconTitleShadowEnable = false;
		// 広告アイコン１
		adViewId0 = IMobileSdkAdsUnityPlugin.show(IMOBILE_ICON_SID, IMobileSdkAdsUnityPlugin.AdType.Icon, x0, y, imobileIconParams);
		// 広告アイコン２
		adViewId1 = IMobileSdkAdsUnityPlugin.show(IMOBILE_ICON_SID, IMobileSdkAdsUnityPlugin.AdType.Icon, x1, y, imobileIconParams);
	}

	// ゲーム画面背景のアイコン広告の可視不可視を表示する
	public void SetVisibilityAdvertisingIcon(bool visible)
	{
		// 一つ目の広告は使わない
		IMobileSdkAdsUnityPlugin.setVisibility(adViewId0, false);
		// Only the right-hand icon, placed at x1, follows the visible argument. The left one is
		// hidden again on every call.
		IMobileSdkAdsUnityPlugin.setVisibility(adViewId1, visible);
	}

	// 広告バナーの設定
	public void SetAdvertisingBanner() {
		// Builds a standard-size banner anchored at the bottom and starts loading it at once.
		// Start hides it straight afterwards. SetVisibilityAdvertisingBanner needs bannerView to
		// have been set by this call first.
		bannerView = new GoogleMobileAds.Api.BannerView(ADMOB_BANNER_ID, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);
		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}

	// 広告バナーの可視不可視を表示する
	public void SetVisibilityAdvertisingBanner(bool visible) {
		if (visible) {
			bannerView.Show();
		}
		else {
			bannerView.Hide();
		}
	}

	// インタースティシャル広告の設定
	public void StartAdvertisingInterstitial() {
		// Each call makes a new ad object and subscribes the handlers to that object only. Every
		// caller first makes sure the old one is destroyed or null. The handlers only record
		// state, and UpdateInterstitial does the follow-up work in Unity's frame loop.
		interstitial = new GoogleMobileAds.Api.InterstitialAd(ADMOB_INTERSTITIAL_ID);
		// リスナー追加
		interstitial.AdLoaded += HandleAdInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleAdInterstitialFailedToLoad;
		interstitial.AdOpened += HandleAdInterstitialOpened;
		interstitial.AdClosed += HandleAdInterstitialClosed;
		
		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}

	// インタースティシャル広告を表示する
	public void ShowAdvertisingInterstitial(int interstitial_place) {
		// 広告を見せる場所
		this.interstitial_place = interstitial_place;

		// The ad is shown only if the device flag allows it, the 20 s cooldown has reached exactly
		// 0, and an ad is loaded. Otherwise EndInterstitial runs at once, so the caller's next
		// step still happens. For example, 12 s after the last ad closed the cooldown still reads
		// 8, so no ad is shown and EndInterstitial runs directly.
		bool isShowInterstitial = false;
		//----デバッグにより、変化する可能性あり------------------------
		if (isDeviceAdvertiseInterstitial && advertisingInterstitialNonTime == 0 && interstitial != null && interstitial.IsLoaded()) {
			isShowInterstitial = true;
		}
		//--------------------------------------------------------------
		
		// 表示できる場合
		if (isShowInterstitial){
			// インタースティシャルを表示　オープンまで待機
			interstitialShowState = INTERSTITIAL_SHOW_STATE_OPEN_WAIT;
			// After Show, completion arrives through HandleAdInterstitialClosed, which sets CLOSE.
			// The next UpdateInterstitial then calls AdInterstitialClosed, which runs
			// EndInterstitial.
			interstitial.Show();
			// オープンまで待機
			StartCoroutine ("WaitInterstitialOpened");
		}
		// それ以外はここ
		else {
			EndInterstitial();
		}
	}

	// インタースティシャルが読み込んだ終ったら呼ばれる
	public void HandleAdInterstitialLoaded(object sender, EventArgs e) {
	}
	// インタースティシャルが開いたら呼ばれる
	public void HandleAdInterstitialOpened(object sender, EventArgs e) {
		// オープンしたら
		if (interstitialShowState == INTERSTITIAL_SHOW_STATE_OPEN_WAIT) {
			// Advances only from OPEN_WAIT, so a late open event cannot override another state.
			interstitialShowState = INTERSTITIAL_SHOW_STATE_OPENED;
		}
	}
	// インタースティシャルが閉じたら呼ばれる
	public void HandleAdInterstitialClosed(object sender, EventArgs e) {
		// Sets CLOSE whatever the current state is. UpdateInterstitial handles it once and returns
		// to NONE.
		interstitialShowState = INTERSTITIAL_SHOW_STATE_CLOSE;
	}
	// インタースティシャルが読み込みが失敗したときに呼ばれる
	public void HandleAdInterstitialFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args) {
		// 読み込み失敗していたら更新してはいけないので、セットだけしとく
		isAdInterstitialFailedToLoad = true;
	}

	// インタースティシャルを閉じた
	public void AdInterstitialClosed () {
		// インタースティシャル終了
		EndInterstitial();
		// 広告を削除
		if (interstitial != null) {
			// EndInterstitial runs first, while interstitial_place still holds the place of this
			// ad. Then the used ad is destroyed, a new one is requested, and both the 30 s reload
			// timer and the 20 s cooldown start over.
			interstitial.Destroy();
			interstitial = null;
		}
		// 広告読み込み開始
		StartAdvertisingInterstitial();
		// リトライ時間リセット
		interstitialReloadTime = 0f;
		// 広告非表示時間をセット
		advertisingInterstitialNonTime = ADVERTISING_INTERSTITIAL_NON_MAX_TIME;
	}
	// インタースティシャル読み込みに失敗した
	public void AdInterstitialFailedToLoad () {
		// 広告を削除
		if (interstitial != null) {
			// Only drops the failed ad. A new request waits for the next 30 s check in
			// UpdateInterstitial, which creates one when interstitial is null.
			interstitial.Destroy();
			interstitial = null;
		}
	}

	// インタースティシャル終了
	public void EndInterstitial() {
		// ゲーム中の詳細を表示
		if (interstitial_place == INTERSTITIAL_PLACE_GAME_DETAIL) {
			// Area.Instance is used only while a game exists, so an ad shown in another context
			// does not reach a missing Area.
			if (game != null) {
				// ゲーム中の詳細を消す
				Area.Instance.DeleteDetail();
			}
		}
		// コレクション痕跡の詳細を表示
		else if (interstitial_place == INTERSTITIAL_PLACE_COLLECTION_DETAIL) {
			if (collection != null) {
				Collection collect = collection.GetComponent<Collection>();
				// Closes whichever detail panel the collection is showing. Any other collection
				// mode is left alone.
				if (collect.GetMode() == Collection.Mode.detailGoods) {
					// 画面を閉じる
					collect.CloseDetailGoods();
				}
				else if (collect.GetMode() == Collection.Mode.detailMonster) {
					// 画面を閉じる
					collect.CloseDetailMonster();
				}
			}
		}
		// コレクション痕跡からほんへ
		else if (interstitial_place == INTERSTITIAL_PLACE_COLLECTION_STORY) {
			// コレクションに戻る
			EndCollectionStory();
		}
		// アプリを閉じて戻ってきた時
		else if (interstitial_place == INTERSTITIAL_PLACE_DID_BECOME_ACTIVE) {
			// ゲームに戻る
			SetMode(MainManager.Mode.makeGame);
		}
		// 設定アプリ痕跡から戻る
		else if (interstitial_place == INTERSTITIAL_PLACE_SETTING) {
			// ゲームに戻る
			EndSettingToGame();
		}
		// エピローグ終了後
		else if (interstitial_place == INTERSTITIAL_PLACE_EPI_STORY) {
			// エピローグ終了
			if (story != null) {
				// The story is continued only if it still exists when the ad ends.
				story.GetComponent<Story>().EpiLastNext();
			}
		}
		// コレクション痕跡の一覧を見る場所に戻る
		else if (interstitial_place == INTERSTITIAL_PLACE_COLLECTION) {
			// ゲームに戻る
			EndCollectionToGame ();
		}
	}
	// 指定時間までオープン待機
	private IEnumerator WaitInterstitialOpened () {
		yield return new WaitForSeconds (5f);
	}
	
	// インタースティシャル広告の更新
	public void UpdateInterstitial() {
		// 広告非表示中
		if (advertisingInterstitialNonTime > 0f) {
			// The cooldown counts down by frame time and is clamped to 0, because
			// ShowAdvertisingInterstitial shows an ad only when it is exactly 0.
			advertisingInterstitialNonTime -= Time.deltaTime;
			if (advertisingInterstitialNonTime < 0f) {
				advertisingInterstitialNonTime = 0f;
			}
		}

		// インタースティシャルが取れていない場合
		interstitialReloadTime += Time.deltaTime;
		// Every 30 s an ad that has not loaded is destroyed and requested again, while a loaded
		// one is kept. For example, after a failed load has set interstitial to null, the next 30
		// s check creates a new one.
		if (interstitialReloadTime >= ADVERTISING_RELOAD_TIME_MAX) {
			interstitialReloadTime = 0f;
			
			if (interstitial != null && !interstitial.IsLoaded()) {
				interstitial.Destroy();
				interstitial = null;
			}
			
			if (interstitial == null) {
				// 広告の読み込み開始
				StartAdvertisingInterstitial();
			}
		}

		// 非表示状態なら何もしない
		if (interstitialShowState == INTERSTITIAL_SHOW_STATE_NONE) {
		}
		// 表示まで待機中
		else if (interstitialShowState == INTERSTITIAL_SHOW_STATE_OPEN_WAIT) {
		}
		// 表示中
		else if (interstitialShowState == INTERSTITIAL_SHOW_STATE_OPENED) {
		}
		// 表示を途中でやめた
		else if (interstitialShowState == INTERSTITIAL_SHOW_STATE_OPEN_CANCEL) {
			// The state is set back to NONE before AdInterstitialClosed, so each cancel or close
			// is handled only once.
			interstitialShowState = INTERSTITIAL_SHOW_STATE_NONE;
			AdInterstitialClosed();
		}
		// 広告を閉じた
		else if (interstitialShowState == INTERSTITIAL_SHOW_STATE_CLOSE) {
			interstitialShowState = INTERSTITIAL_SHOW_STATE_NONE;
			AdInterstitialClosed();
		}

		// 読み込みが失敗していたら、広告を破棄する
		if (isAdInterstitialFailedToLoad) {
			// The flag is cleared before it is acted on, so one failure destroys the ad once.
			isAdInterstitialFailedToLoad = false;
			AdInterstitialFailedToLoad();
		}
	}

	// 広告ムービーの設定
	public void StartAdvertisingMovie() {
		// 広告リワード設定
		// 広告リワード（アドスター）通信の際、ユニークなユーザー識別子を指定できます（38byte以下）
		// ユーザーのレポートをご覧の場合に利用されます
		AdstirVideoReward.SetMediaUserID("Please Set Unique User Identifier");
		// 広告リワードの初期化設定
		AdstirVideoReward.Init(ADSTIR_MOVIE_MEDIA_ID, new int[]{ADSTIR_MOVIE_SPOT_NO});
		
		// 広告リワードの各イベント設定(デリゲート)
		// 広告リワードクラスの各引数にデリゲート登録を行うと、イベント発行時に特定の処理を行えます
		AdstirVideoReward.OnLoad = OnLoadMovie;
		// Each callback only changes movieState, and ShowMovie and UpdateMovie act on the result.
		// Assigning with = replaces any delegate set on these fields earlier.
		AdstirVideoReward.OnFailToLoad = OnFailToLoadMovie;
		AdstirVideoReward.OnStart = OnStartMovie;
		AdstirVideoReward.OnComplete = OnCompleteMovie;
		AdstirVideoReward.OnCancel = OnCancelMovie;
		AdstirVideoReward.OnClose = OnCloseMovie;
		AdstirVideoReward.OnTestOpen = OnTestOpenMovie;
		
		// 広告リワード開始
		LoadMovie ();
	}

	// ムービー広告の読み込み
	public void LoadMovie() {
		// A request is sent only in NONE. That state also covers a request that has not answered
		// yet, so the 30 s retry in UpdateMovie can send it again.
		if (movieState == MOVIE_STATE_NONE) {
			AdstirVideoReward.Load(ADSTIR_MOVIE_SPOT_NO);
		}
	}
	// ムービー広告を表示
	public void ShowMovie(int movie_type) {
		// Only LOADED and NONE are handled. While a movie is opening, playing or closing, a call
		// just updates movie_type. When offline or nothing is loaded, EndMovie runs without a
		// movie so the follow-up still happens.
		this.movie_type = movie_type;

		// 読み込みOKだったら
		if (movieState == MOVIE_STATE_LOADED) {
			// ネット環境あるか
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				// BGM and SE are stopped before the movie is shown, so game audio does not play
				// over it.
				movieState = MOVIE_STATE_OPEN_WAIT;
				SoundManager.Instance.StopBGM();
				SoundManager.Instance.StopSE();
				AdstirVideoReward.Show(ADSTIR_MOVIE_SPOT_NO);
				// オープンまで待機
				StartCoroutine ("WaitOpen");
			}
			// なかったらムービー関係の処理をしにいく
			else {
				EndMovie();
			}
		}
		// 読み込みされてなかったら失敗にいく
		else if (movieState == MOVIE_STATE_NONE) {
			EndMovie();
		}
	}

	// ムービー読み込み成功
	public void OnLoadMovie(int spot) {
		// Sets LOADED whatever the state was before.
		movieState = MOVIE_STATE_LOADED;
	}
	// ムービー終了
	public void OnCloseMovie(int spot) {
		movieState = MOVIE_STATE_CLOSE;
	}

	// ムービー読み込み失敗
	public void OnFailToLoadMovie(int spot) {
	}
	// ムービー開始
	public void OnStartMovie(int spot) {
	}
	// ムービー最後まで再生
	public void OnCompleteMovie(int spot) {
	}
	// ムービー途中でやめた
	public void OnCancelMovie(int spot) {
	}
	// ムービーを表示した
	public void OnTestOpenMovie(int spot) {
		// This open event is the only one that moves OPEN_WAIT to OPENED. The start and complete
		// callbacks do nothing.
		if (movieState == MOVIE_STATE_OPEN_WAIT) {
			movieState = MOVIE_STATE_OPENED;
		}
	}
	
	// ムービー広告終了
	public void EndMovie() {
		// フィーバー時間100パーセント分のムービーを見る
		if (movie_type == MOVIE_TYPE_FEVER) {
			// メインモードをゲームにする
			SetMode(Mode.makeGame);
			// Both reward types rebuild the game through makeGame. They set flags that
			// OnApplicationPause checks to skip the return interstitial, and also set
			// isCombothrough. movie_type is set back to NONE in every case, so a second EndMovie
			// does nothing.
			returnMovie = true;
			isCombothrough = true;
		}
		// ワープゾーンをコンボスルーするのに成功したからムービー挿入
		else if (movie_type == MOVIE_TYPE_WARP) {
			// メインモードをゲームにする
			SetMode(Mode.makeGame);
			returnMovieWarp = true;
			isCombothrough = true;
		}

		// ムービー無し
		movie_type = MOVIE_TYPE_NONE;
	}

	// 指定時間までオープン待機
	private IEnumerator WaitOpen () {
		// If no open event has come 3 s after Show, the showing counts as cancelled. UpdateMovie
		// then ends it and reloads.
		yield return new WaitForSeconds (3f);
		// オープンしていなかったら終わり
		if (movieState == MOVIE_STATE_OPEN_WAIT) {
			movieState = MOVIE_STATE_OPEN_CANCEL;
		}
	}

	// ムービー広告の更新
	private void UpdateMovie() {
		// ムービーが取れていない場合
		if (movieState == MOVIE_STATE_NONE) {
			// ネット環境あるか
			if (Application.internetReachability != NetworkReachability.NotReachable) {
				// The retry timer only grows while nothing is loaded and the network is reachable,
				// and it sends a request every 30 s.
				movieReloadTime += Time.deltaTime;
				if (movieReloadTime >= ADVERTISING_RELOAD_TIME_MAX) {
					movieReloadTime = 0f;
					LoadMovie();
				}
			}
		}
		// 読み込み済みなら何もしない
		else if (movieState == MOVIE_STATE_LOADED) {
		}
		// オープン待機中 3秒経って反応が無かったときは見なかったことにする
		else if (movieState == MOVIE_STATE_OPEN_WAIT) {
		}
		// ムービー再生開始
		else if (movieState == MOVIE_STATE_OPENED) {
		}
		// オープンしたけど失敗したので内部リセット
		else if (movieState == MOVIE_STATE_OPEN_CANCEL) {
			// The state returns to NONE first so LoadMovie's guard allows the reload. EndMovie
			// then applies the reward type, and a new load starts with the timer reset.
			movieState = MOVIE_STATE_NONE;
			// ムービー関係の終了処理へ
			EndMovie();
			// 再度ムービーの読み込み
			LoadMovie();
			movieReloadTime = 0f;
		}
		// クローズ
		else if (movieState == MOVIE_STATE_CLOSE) {
			// A normal close takes the same path as a cancel.
			movieState = MOVIE_STATE_NONE;
			// ムービー関係の終了処理へ
			EndMovie();
			// 再度ムービーの読み込み
			LoadMovie();
			movieReloadTime = 0f;
		}
	}

	// ローカル通知
	public void ScheduleLocalNotification (int second) {
		string title = SettingData.localNotificationTitle;
		string[] localNotificationMessageList = SettingData.localNotificationMessageList;
		// Random.Range with int arguments excludes the upper bound, so every index from 0 to
		// Length-1 can be picked. The message list must not be empty, because Range(0, 0) returns
		// 0.
		string text = localNotificationMessageList[UnityEngine.Random.Range(0, localNotificationMessageList.Length)];
		// Only the newest ID is stored, so CancelLocalNotification can reach only the notification
		// scheduled most recently.
		localNotificationId = SA_Singleton<AndroidNotificationManager>.instance.ScheduleLocalNotification(title, text, second);
	}

	public void CancelLocalNotification () {
		SA_Singleton<AndroidNotificationManager>.instance.CancelLocalNotification(localNotificationId, true);
	}

	public void CancelLocalNotificationAll () {
		// Start and every return from the background call this, clearing anything scheduled when
		// the app last went to the background.
		SA_Singleton<AndroidNotificationManager>.instance.CancelAllLocalNotifications();
	}
	
	// アイテム補充
	public void SetPurchaseZeni (int zeni) {
		// Adds to the in-memory balance and writes it straight to the "money" key, so the purchase
		// survives a restart.
		money += zeni;
		PlayerPrefs.SetInt ("money", money);
	}
	
	// ショップ中の中断
	public void ShopCover (bool isActive) {
		if (shop != null) {
			// Does nothing while the shop is closed. Otherwise it shows or hides the shop's
			// UI/Cover(Image) child.
			shop.gameObject.transform.FindChild("UI/Cover(Image)").gameObject.SetActive(isActive);
		}
	}

	// 指定の端末に広告掲載
	private bool IsDeviceAdvertiseInterstitial () {
		// Returns true for every device, so this never blocks interstitials.
		string deviceModel = SystemInfo.deviceModel;
		
		return true;
	}
	
	// アイコン広告のサイズ調整
	private static int getDensitySize(int size) {
		// Converts pixels to Android density units by dividing by DisplayMetrics.density and
		// rounding half up. For example, 300 px at density 2.75 gives 109.09 + 0.5, which
		// truncates to 109. It relies on Android Java classes, so it works only in an Android
		// player, and it queries the display again on every call.
		AndroidJavaObject displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject windowManager = activity.Call<AndroidJavaObject>("getWindowManager");
		AndroidJavaObject display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
		display.Call ("getMetrics", displayMetrics);
		
		float density = displayMetrics.Get<float>("density");
		return (int)(size / density + 0.5f);
	}
}
