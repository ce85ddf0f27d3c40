/*
 * Holds the game's fixed tuning data as public static tables that other code reads directly:
 * per-level upgrade stats, prices and texts, per-chapter stage parameters, speed weights and item
 * incomes, story titles, notification and share texts, and collection goods and profiles. The only
 * derived values are strings that are concatenated once, in declaration order, when the type is
 * initialized. The stat and description arrays hold ten entries for levels 0–9, while each price
 * array holds nine, so price index 9 is out of range and the last description is the maximum-level
 * text. Every per-chapter table uses keys 0–4.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 設定値保持用の入れ物
/// </summary>
public class SettingData {

	#region const
	/// <summary>
	/// Top speed factor, used in this class as a key of chapterFeverSpeedList. Its weight is 0 in
	/// chapters 0–2, 10 in chapter 3 and 30 in chapter 4. In every chapter the three weights add up
	/// to 100, so each one reads directly as a percentage share of that chapter's total. For
	/// example, chapter 3 gives 40 + 50 + 10 = 100 for low, middle and high, and chapter 0 puts the
	/// whole 100 on the low speed.
	/// </summary>
	public const float FEVER_SPEED_HIGH = 0.9f;
	/// <summary>
	/// Middle speed factor. Its weight rises with the chapter (0, 20, 40, 50, 60) while the low
	/// weight falls (100, 80, 60, 40, 10), so later chapters shift toward faster speeds; chapter 4
	/// traces to 10 + 60 + 30 = 100. chapterDataList follows the same direction per chapter.
	/// "goalMeter" grows from 5 to 4500, "interval" from 0.1 to 0.75, and "flicker" shrinks from
	/// 0.05 to 0.004. "specialPer" is 2 in chapter 0, 1.5 in chapter 1 and 1 after that.
	/// </summary>
	public const float FEVER_SPEED_MIDDLE = 0.75f;
	/// <summary>
	/// Low speed factor. chapterFeverSpeedList uses these floats as dictionary keys, so a lookup
	/// matches only the identical float value, which passing the same constant guarantees. A value
	/// reached by arithmetic can differ in its last bits and miss the key, and the indexer then
	/// throws KeyNotFoundException. The tables are built from these constants, so changing a value
	/// here moves that key in all five chapters at once. No two of the three may share a value, or
	/// the collection initializer's Add throws on the duplicate key during type initialization.
	/// </summary>
	public const float FEVER_SPEED_LOW = 0.5f;

	/// <summary>
	/// Token written between 【 and 】 into socialItemTwitterText and socialItemLineText when the
	/// type initializes, so those texts always contain this exact string, and code that puts in a
	/// real item name has to search for the same characters. In each Twitter/LINE pair, the Twitter
	/// text ends with a hashtag line and the LINE text carries a title line instead, so a wording
	/// change has to be made in both strings. Being a const, the value is inlined at each use, so
	/// assemblies compiled against an older value keep that value until rebuilt.
	/// </summary>
	public const string socialItemName = "ITEM_NAME";
	/// <summary>
	/// Token for the monster share texts, placed between 【 and 】 the same way as the item token.
	/// The monster ids used elsewhere are the keys of collectionMonsterList: profiles 0–23 plus
	/// 100. Each of the 25 collectionGoodsList entries names exactly one of those keys through its
	/// "monster" value, with none repeated. Goods ids equal their array index (0–24). Entries 0–4
	/// have "limit" "round" and hints about clearing chapters, and their ids coincide with the
	/// "clearItemId" values 0–4 in chapterDataList. Only ids 5–14 carry a "probability" value.
	/// </summary>
	public const string socialMonsterName = "MONSTER_NAME";
	/// <summary>
	/// Token for the story share texts, placed between 『 and 』. socialStoryTitleList supplies a
	/// chapter-prefixed title for each chapter key 0–4. localNotificationMessageList holds four
	/// messages at indices 0–3, so any index outside that range throws IndexOutOfRangeException.
	/// dropCountMaxList runs in steps of 5 from 5 to 50, and it agrees with the capacity
	/// descriptions: dropCountMaxList[0] = 5 and dropCountMaxList[1] = 10 match level 0's "5 → 10"
	/// text.
	/// </summary>
	public const string socialStoryTitle = "TITLE_NAME";

	#endregion

	// アイテムドロップ時の最大数
	public static int[] dropCountMaxList = new int[]{ 5,10,15,20,25,30,35,40,45,50 };

	// 改造のレベルごとの速度上限
	public static float[] speedMaxLevelList = new float[]{ 0.5f,0.65f,0.8f,0.95f,1.1f,1.25f,1.5f,2.0f,2.5f,3.0f };
	// 改造のレベルごとの速度下限
	public static float[] speedMinLevelList = new float[]{ 0.05f,0.1f,0.15f,0.2f,0.25f,0.3f,0.4f,0.6f,0.8f,1.0f };
	// 改造のレベルごとの加速・減速
	public static float[] accelBrakeLevelList = new float[]{ -0.008f,-0.0075f,-0.007f,-0.0065f,-0.006f,-0.0055f,-0.005f,-0.0045f,-0.004f,-0.0035f };
	//　改造レベルごとの高速継続時間
	public static float[] continuationMaxTimeLevelList = new float[]{ 0.5f,1,2,4,6,8,10,15,20,30 };

	// モータレベルの必要金額
	public static int[] motorLevelNeedMoneyList = new int[] { 5000,50000,100000,250000,600000,1500000,3500000,8500000,18800000 };
	// 高速化の必要金額
	public static int[] oilLevelNeedMoneyList = new int[] { 5000,50000,100000,250000,600000,1500000,3500000,8500000,18800000 };
	// 収容数の必要金額
	public static int[] cageLevelNeedMoneyList = new int[] { 5000,50000,100000,250000,600000,1500000,3500000,8500000,18800000 };

	// モータレベルのUpに必要な説明文
	public static string[] motorLevelDescriptionList = new string[]{
		"ステージの花道の\n最低速度と最高速度がアップ\n　最高速度：50 → 65km/h\n　最低速度：5 → 10km/h",
		"ステージの花道の\n最低速度と最高速度がアップ\n　最高速度：65 → 80km/h\n　最低速度：10 → 15km/h",
		"ステージの花道の\n最低速度と最高速度がアップ\n　最高速度：80 → 95km/h\n　最低速度：15 → 20km/h",
		"ステージの花道の\n最低速度と最高速度がアップ\n　最高速度：95 → 110km/h\n　最低速度：20 → 25km/h",
		"ステージの花道の\n最低速度と最高速度がアップ\n　最高速度：110 → 125km/h\n　最低速度：25 → 30km/h",
		"ステージの花道の\n最低速度と最高速度がアップ\n　最高速度：125 → 150km/h\n　最低速度：30 → 40km/h",
		"ステージの花道の\n最低速度と最高速度がアップ\n　最高速度：150 → 200km/h\n　最低速度：40 → 60km/h",
		"ステージの花道の\n最低速度と最高速度がアップ\n　最高速度：200 → 250km/h\n　最低速度：60 → 80km/h",
		"ステージの花道の\n最低速度と最高速度がアップ\n　最高速度：250 → 300km/h\n　最低速度：80 → 100km/h",
		"改造レベルは最大です。\n　最高速度：300km/h\n　最低速度：100km/h"
	};

	// 高速化ののUpに必要な説明文
	public static string[] oilLevelDescriptionList = new string[] {
		"ステージの花道の\n最高速度の継続時間がアップ\n\n　継続時間：+1秒",
		"ステージの花道の\n最高速度の継続時間がアップ\n\n　継続時間：+1 → +2秒",
		"ステージの花道の\n最高速度の継続時間がアップ\n\n　継続時間：+2 → +4秒",
		"ステージの花道の\n最高速度の継続時間がアップ\n\n　継続時間：+4 → +6秒",
		"ステージの花道の\n最高速度の継続時間がアップ\n\n　継続時間：+6 → +8秒",
		"ステージの花道の\n最高速度の継続時間がアップ\n\n　継続時間：+8 → +10秒",
		"ステージの花道の\n最高速度の継続時間がアップ\n\n　継続時間：+10 → +15秒",
		"ステージの花道の\n最高速度の継続時間がアップ\n\n　継続時間：+15 → +20秒",
		"ステージの花道の\n最高速度の継続時間がアップ\n\n　継続時間：+20 → +30秒",
		"改造レベルは最大です。\n\n　継続時間： +30秒",
	};


	// ゴンドラの収容数のUpに必要な説明文
	public static string[] cageLevelDescriptionList = new string[] {
		"ゴンドラのメンバー\n収容数がアップ\n\n　収容数：5 → 10個",
		"ゴンドラのメンバー\n収容数がアップ\n\n　収容数：10 → 15個",
		"ゴンドラのメンバー\n収容数がアップ\n\n　収容数：15 → 20個",
		"ゴンドラのメンバー\n収容数がアップ\n\n　収容数：20 → 25個",
		"ゴンドラのメンバー\n収容数がアップ\n\n　収容数：25 → 30個",
		"ゴンドラのメンバー\n収容数がアップ\n\n　収容数：30 → 35個",
		"ゴンドラのメンバー\n収容数がアップ\n\n　収容数：35 → 40個",
		"ゴンドラのメンバー\n収容数がアップ\n\n　収容数：40 → 45個",
		"ゴンドラのメンバー\n収容数がアップ\n\n　収容数：45 → 50個",
		"改造レベルは最大です。\n\n　収容数：50個",
	};


	/// <summary>
	///　章ごとのステージ情報
	/// </summary>
	public static Dictionary<int,Hashtable> chapterDataList = new Dictionary<int, Hashtable>(5)
		{
			{
				0,
				new Hashtable(){
					{"goalMeter",5},
					{"interval",0.1f},
					{"flicker",0.05f},
					{"specialPer",2f},
					{"clearItemId",0},
				}
			},
			{
				1,
				new Hashtable(){
					{"goalMeter",150},
					{"interval",0.25f},
					{"flicker",0.042f},
					{"specialPer",1.5f},
					{"clearItemId",1},
				}
			},
			{
				2,
				new Hashtable(){
					{"goalMeter",600},
					{"interval",0.4f},
					{"flicker",0.017f},
					{"specialPer",1f},
					{"clearItemId",2},
				}
			},
			{
				3,
				new Hashtable(){
					{"goalMeter",1500},
					{"interval",0.55f},
					{"flicker",0.009f},
					{"specialPer",1f},
					{"clearItemId",3},
				}
			},
			{
				4,
				new Hashtable(){
					{"goalMeter",4500},
					{"interval",0.75f},
					{"flicker",0.004f},
					{"specialPer",1f},
					{"clearItemId",4},
				}
			}
		};

	/// <summary>
	/// 炎上スピードテーブル
	/// </summary>
	public static Dictionary<int,Dictionary<float,int>> chapterFeverSpeedList = new Dictionary<int, Dictionary<float, int>>(5)
		{
			{
				0,
				new Dictionary<float, int>(){
					{FEVER_SPEED_LOW,100},
					{FEVER_SPEED_MIDDLE,0},
					{FEVER_SPEED_HIGH,0}
				}
			},
			{
				1,
				new Dictionary<float, int>(){
					{FEVER_SPEED_LOW,80},
					{FEVER_SPEED_MIDDLE,20},
					{FEVER_SPEED_HIGH,0}
				}
			},
			{
				2,
				new Dictionary<float, int>(){
					{FEVER_SPEED_LOW,60},
					{FEVER_SPEED_MIDDLE,40},
					{FEVER_SPEED_HIGH,0}
				}
			},
			{
				3,
				new Dictionary<float, int>(){
					{FEVER_SPEED_LOW,40},
					{FEVER_SPEED_MIDDLE,50},
					{FEVER_SPEED_HIGH,10}
				}
			},
			{
				4,
				new Dictionary<float, int>(){
					{FEVER_SPEED_LOW,10},
					{FEVER_SPEED_MIDDLE,60},
					{FEVER_SPEED_HIGH,30}
				}
			}
		};

	/// <summary>
	///　章ごとのうけとるアイテムテーブル
	///　output:Dictionary<章,Dictionary<アイテム番号,Hashtable<money:収入, probability:確率>>>
	/// </summary>
	public static Dictionary<int,Dictionary<int,Hashtable>> chapterBaggageIdList = new Dictionary<int, Dictionary<int, Hashtable>> (5)
		{
			{
				0,
				new Dictionary<int,Hashtable> (){
					{
						0,
						new Hashtable (){
							{ "money",400 },
							{ "probability",10 }
						}
					},
					{
						1,
						new Hashtable (){
							{ "money",300 },
							{ "probability",10 }
						}
				}, {
				2,
				new Hashtable (){
				{ "money", 200 },
					{ "probability", 10 }
				}
				},
				{ 30,
				new Hashtable (){
				{ "money", 1000 }
				}
			}
		}
		},
			{
				1,
				new Dictionary<int,Hashtable> (){
					{
						3,
						new Hashtable (){
							{ "money",500 },
							{ "probability",10 }
						}
					},
					{
						4,
						new Hashtable (){
							{ "money",400 },
							{ "probability",10 }
						}
					},
					{
						5,
						new Hashtable (){
							{ "money",300 },
							{ "probability",10 }
						}
					},
					{
						6,
						new Hashtable (){
							{ "money",300 },
							{ "probability",10 }
						}
					},
					{
						30,
						new Hashtable (){
							{ "money",2000 }
						}
					}
				}
			},
			{
				2,
				new Dictionary<int,Hashtable> (){
					{
						7,
						new Hashtable (){
							{ "money",1000 },
							{ "probability",10 }
						}
					},
					{
						8,
						new Hashtable (){
							{ "money",900 },
							{ "probability",10 }
						}
					},
					{
						9,
						new Hashtable (){
							{ "money",900 },
							{ "probability",10 }
						}
					},
					{
						10,
						new Hashtable (){
							{ "money",800 },
							{ "probability",10 }
						}
					},
					{
						11,
						new Hashtable (){
							{ "money",800 },
							{ "probability",10 }
						}
					},
					{
						30,
						new Hashtable (){
							{ "money",3000 }
						}
					}
				}
			},
			{
				3,
				new Dictionary<int,Hashtable> (){
					{
						12,
						new Hashtable (){
							{ "money",1500 },
							{ "probability",10 }
						}
					},
					{
						13,
						new Hashtable (){
							{ "money",1400 },
							{ "probability",10 }
						}
					},
					{
						14,
						new Hashtable (){
							{ "money",1300 },
							{ "probability",10 }
						}
					},
					{
						15,
						new Hashtable (){
							{ "money",1300 },
							{ "probability",10 }
						}
					},
					{
						16,
						new Hashtable (){
							{ "money",1200 },
							{ "probability",10 }
						}
					},
					{
						17,
						new Hashtable (){
							{ "money",1200 },
							{ "probability",10 }
						}
					},
					{
						30,
						new Hashtable (){
							{ "money",4000 }
						}
					}
				}
			},
			{
				4,
				new Dictionary<int,Hashtable> (){
					{
						18,
						new Hashtable (){
							{ "money",2000 },
							{ "probability",10 }
						}
					},
					{
						19,
						new Hashtable (){
							{ "money",1900 },
							{ "probability",10 }
						}
					},
					{
						20,
						new Hashtable (){
							{ "money",1800 },
							{ "probability",10 }
						}
					},
					{
						21,
						new Hashtable (){
							{ "money",1800 },
							{ "probability",10 }
						}
					},
					{
						22,
						new Hashtable (){
							{ "money",1700 },
							{ "probability",10 }
						}
					},
					{
						23,
						new Hashtable (){
							{ "money",1600 },
							{ "probability",10 }
						}
					},
					{
						30,
						new Hashtable (){
							{ "money",5000 }
						}
					}
				}
			}
		};

	/// <summary>
	/// スタープレイヤー移動時のストーリー
	/// </summary>
	public static Dictionary<int,string> storyChapter = new Dictionary<int, string>(5){
			{0,"第 １ 章"},
			{1,"第 ２ 章"},
			{2,"第 ３ 章"},
			{3,"第 ４ 章"},
			{4,"第 ５ 章"},
		};
	/// <summary>
	/// Titles keyed by chapter 0–4. storyChapter, chapterDataList, chapterFeverSpeedList and
	/// chapterBaggageIdList use the same keys, so a new chapter needs an entry in every one of
	/// them, because a Dictionary indexer throws KeyNotFoundException on a missing key. In
	/// chapterBaggageIdList the item ids run 0–23 with no overlap between chapters (chapter 2, for
	/// example, owns 7–11). Every chapter there also has key 30 holding only "money", so reading
	/// "probability" for that entry through the Hashtable indexer returns null instead of a number.
	/// </summary>
	public static Dictionary<int,string> storyTitle = new Dictionary<int, string>(5){
			{0,"ファースト公演"},
			{1,"握手会"},
			{2,"中間発表"},
			{3,"セカンド公演"},
			{4,"総選挙開票"},
		};
	/// <summary>
	/// Built from storyTitle during static initialization, which runs field initializers in textual
	/// order. storyTitle is declared above, so it is already filled when it is read here; moving it
	/// below this field would make these reads hit null and the type would fail to initialize. Key
	/// 0, for example, yields the chapter-1 prefix, a full-width space, then storyTitle[0]. The
	/// capacity of 10 is only a sizing hint, and the dictionary holds five entries.
	/// </summary>
	public static Dictionary<int,string> socialStoryTitleList = new Dictionary<int, string>(10){
			{0,("第１章　" + storyTitle[0])},
			{1,("第２章　" + storyTitle[1])},
			{2,("第３章　" + storyTitle[2])},
			{3,("第４章　" + storyTitle[3])},
			{4,("第５章　" + storyTitle[4])},
		};


	/// <summary>
	/// ローカル通知のタイトル
	/// </summary>
	public static string localNotificationTitle = "不祥事アイドル FSJ48";
	/// <summary>
	/// ローカル通知のメッセージリスト
	/// </summary>
	public static string[] localNotificationMessageList = new string[]{ 
		"FSJ48のメンバーが待っているよ♪",
		"FSJ48のメンバーがゴンドラにがいっぱい！",
		"ステージが非常停止中！急いで戻って！",
		"ゴンドラがいっぱいだけど、新聞記事があるかも？",
	};


	/// <summary>
	/// Twitterツイート
	/// </summary>
	public static string socialItemTwitterText = "【"+ socialItemName +"】の不祥事発覚！\nhttp://goo.gl/oJhTKU\n #FSJ48 \n\n";
	/// <summary>
	/// LINEトーク履歴
	/// </summary>
	public static string socialItemLineText = "【"+ socialItemName +"】の不祥事発覚！\n不祥事アイドル FSJ48\nhttp://goo.gl/oJhTKU\n";
	/// <summary>
	/// Twitterツイート：モンスター
	/// </summary>
	public static string socialMonsterTwitterText = "【"+ socialMonsterName +"】のプロフィール\nhttp://goo.gl/oJhTKU\n #FSJ48 \n\n";
	/// <summary>
	/// LINEトーク履歴：モンスター
	/// </summary>
	public static string socialMonsterLineText = "【"+ socialMonsterName +"】のプロフィール\n不祥事アイドル FSJ48\nhttp://goo.gl/oJhTKU\n";
	/// <summary>
	/// Twitterツイート：ストーリー
	/// </summary>
	public static string socialStoryTwitterText = "『"+ socialStoryTitle +"』をクリア！\n不祥事アイドル FSJ48\nhttp://goo.gl/oJhTKU\n #FSJ48 ";
	/// <summary>
	/// LINEトーク履歴：ストーリー
	/// </summary>
	public static string socialStoryLineText = "『"+ socialStoryTitle +"』をクリア！\n不祥事アイドル FSJ48\nhttp://goo.gl/oJhTKU";

	/// <summary>
	/// 図鑑グッズリスト
	/// </summary>
	public static Hashtable[] collectionGoodsList = new Hashtable[]{
		new Hashtable (){
			{ "id",          0 },
			{ "monster",     0 },
			{ "hint",        "第１章をクリアすると出現" },
			{ "description", "チームＦのバスケット亜衣(16歳)は未成年でありながら喫煙していることが発覚した。" +
				"関係者によると、都内レストランで友人と食事中にタバコを１本吸ったときの写真だが、" +
				"友人に無理やり勧められて興味本位で生まれて初めて吸ったと話しているという。" },
			{ "limit", "round" }
		},
		new Hashtable (){
			{ "id",          1 },
			{ "monster",     3 },
			{ "hint",        "第２章をクリアすると出現" },
			{ "description", "チームＳの本城舞美(18歳)は、短文投稿サービス「シイッター」にファンを侮辱する投稿をしたとして炎上している。" +
				"本城は神対応で人気が高いだけに、プライベートで使用している裏アカウントと間違えて、" +
				"本音を投稿してしまった可能性が高い。" },
			{ "limit", "round" }
		},
		new Hashtable (){
			{ "id",          2 },
			{ "monster",     7 },
			{ "hint",        "第３章をクリアすると出現" },
			{ "description", "チームＪの秋永小百合(19歳)はお泊り熱愛がスクープされた。" +
				"お相手は大手出版社の編集者で、路上で抱き合ったり、手つなぎデートしたり、" +
				"深夜にマンションから出てくる姿を複数回目撃されている。" +
				"ＦＳＪのエース候補だっただけに、総選挙への影響は計り知れない。" },
			{ "limit", "round" }
		},
		new Hashtable (){
			{ "id",          3 },
			{ "monster",     12 },
			{ "hint",        "第４章をクリアすると出現" },
			{ "description", "チーム４の木白更紗(18歳)とジョニーズ事務所の足腰達也(20歳)の２ショット写真が流出して双方のファンに衝撃を与えている。" +
				"情報通によると、場所は芸能人がお忍びで訪れる高級旅館で部屋には露天風呂がある。" +
				"流出元は総選挙で足を引っ張りたいメンバー説が濃厚である。" },
			{ "limit", "round" }
		},
		new Hashtable (){
			{ "id",          4 },
			{ "monster",     18 },
			{ "hint",        "第５章をクリアすると出現" },
			{ "description", "チーム８の萌田冷子(19歳)は合コンで泥酔して、お尻丸出しの写真をスクープされた。" +
				"合コンは萌田の友人２人、お相手の人気俳優３人で深夜に開かれ、萌田は泥酔してお姫様抱っこされる痴態をさらしてしまったが、" +
				"総選挙は萌田有利と言われる中、前祝いだったと見られる。" },
			{ "limit", "round" }
		},
		new Hashtable (){
			{ "id",          5 },
			{ "monster",     22 },
			{ "hint",        "確率で出現" },
			{ "probability",  8 },
			{ "description", "チーム８の日比野きい(17歳)のキスプリクラ流出を本誌がキャッチした。" +
				"キスのお相手はデビュー前の彼氏と見られるが、日比野は今まで彼氏がいたことがないと語って清純派をウリにしていただけに、" +
				"ファンが日比野の写真集やグッズを燃やすなど、文字通り炎上している。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          6 },
			{ "monster",     13 },
			{ "hint",        "確率で出現" },
			{ "probability", 18 },
			{ "description", "チーム４の前川美憂(17歳)は未成年でありながら日常的に飲酒していることが発覚した。" +
				"以前はカシスオレンジしか飲めない前川だったが、今では辛口の日本酒「生殺し」に、塩をつまみに呑むのが乙であると周囲に語っているという。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          7 },
			{ "monster",     1 },
			{ "hint",        "確率で出現" },
			{ "probability", 14 },
			{ "description", "チームＦの水川セアラ(18歳)にキャバ嬢疑惑が持ち上がっている。" +
				"水川はデビュー前にキャバクラで働いていたという噂はあったが、今回、キャバ嬢時代の名刺が発見されたことで間違いないであろう。" +
				"昔の常連客に取材したところ、お店では貢がせ上手で有名だったそうである。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          8 },
			{ "monster",     14 },
			{ "hint",        "確率で出現" },
			{ "probability", 14 },
			{ "description", "先日、ダンサーとの熱愛が発覚したチーム４の南美音(18歳)は、長い髪をバッサリと剃り、" +
				"坊主頭になって謝罪する動画をファンに向けて公開した。" +
				"なお、コンサートでは他のメンバーよりも目立ってしまうという配慮から、カツラを着用することになっている。" },
			{ "limit", "none" }
		},

		new Hashtable (){
			{ "id",          9 },
			{ "monster",     5 },
			{ "hint",        "確率で出現" },
			{ "probability", 8 },
			{ "description", "チームＳの西山叶梨(16歳)は未成年でありながら喫煙していることが発覚した。" +
				"関係者によると「タバコは未成年が吸えないのは知っていたが、葉巻はダメだとは聞いていない」" +
				"と憤っているという。ちなみに、重厚で豊潤な味わいが特長のキューバ産がお気に入りらしい。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          10 },
			{ "monster",     8 },
			{ "hint",        "確率で出現" },
			{ "probability", 14 },
			{ "description", "チームＪの市井ニコ(15歳)は未成年飲酒とアル中疑惑が発覚した。" +
				"メンバーの間では、手が震えると持参したペットボトルの水を飲みたがり、" +
				"しばらくすると目がすわって怖いと言われていた。また、「酔えればなんでもいい。」" +
				"というのが口癖だとの証言も寄せられていた。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          11 },
			{ "monster",     16 },
			{ "hint",        "確率で出現" },
			{ "probability", 14 },
			{ "description", "チーム４の牧野楓花(17歳)は公式シイッターにメンバーの悪口を投稿したことでファンの間で炎上している。" +
				"裏アカウントと間違えて投稿してたと思われるが、牧野はスタッフが勝手に投稿したと話しており、" +
				"当人の杉崎と星野とは今でも大の仲良しだとアピールしている。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          12 },
			{ "monster",     15 },
			{ "hint",        "確率で出現" },
			{ "probability", 8 },
			{ "description", "チーム４の梅田にいな(18歳)に整形疑惑が持ち上がっている。" +
				"梅田の学生時代の卒業アルバムが流出したが、そこに写っている人物は別人に見えるため波紋を広げている。" +
				"ただし、梅田ファンの間では、写真加工ソフトによる捏造か同姓同名の別人という説が有力になっている。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          13 },
			{ "monster",     17 },
			{ "hint",        "確率で出現" },
			{ "probability", 3 },
			{ "description", "チーム４の松原環奈(18歳)は自宅で飲酒している現場をスクープされた。" +
				"松原はブランデーの注がれたグラスをくるくると回して飲んでいたが、本誌カメラマンの存在に気づいた" +
				"らしく、ブラインドの隙間から鋭い眼光を向けてきたため、これ以上は危険と判断し、取材は中断した。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          14 },
			{ "monster",     10 },
			{ "hint",        "確率で出現" },
			{ "probability", 1 },
			{ "description", "チームＪの杉崎詩織(17歳)はかねてから枕営業の噂が跡を絶たなかったが、" +
				"深夜に中年オヤジと腕を組みながら自宅に入っる様子を激写された。" +
				"翌日、本誌記者が杉崎を直撃すると、泊まったのは事実と認めながらも、二人で演劇の勉強を" +
				"していたと否定コメントを出している。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          15 },
			{ "monster",     21 },
			{ "hint",        "照明のレベルを6にする" },
			{ "description", "チーム８の橋本柚月(18歳)の未成年飲酒が問題になっている。" + 
				"発覚のきっかけは、チーム８の大沢亜依李のブログにアップされた自撮り写真で、" +
				"後ろにビールを飲んでいる橋本の姿が偶然写り込んでいた。" +
				"大沢はメンバーに迷惑かけてしまったとひどく落ち込んでいるという。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          16 },
			{ "monster",     11 },
			{ "hint",        "技術のレベルを6にする" },
			{ "description", "チームＪの高坂乙心(17歳)の未成年喫煙が問題になっている。" + 
				"発覚のきっかけは、チーム８の大沢亜依李のブログにアップされた自撮り写真で、" +
				"後ろにタバコを吸っている高坂の姿が偶然写り込んでいた。" +
				"大沢はメンバーに迷惑かけてしまったとひどく落ち込んでいるという。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          17 },
			{ "monster",     9 },
			{ "hint",        "美術のレベルを6にする" },
			{ "description", "チームＪの奈良崎未来(16歳)の路上チュウ写真が問題になっている。" + 
				"発覚のきっかけは、チーム８の大沢亜依李のブログにアップされた自撮り写真で、" +
				"後ろに路上で熱いキスをする奈良崎の姿が偶然写り込んでいた。" +
				"大沢はメンバーに迷惑かけてしまったとひどく落ち込んでいるという。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          18 },
			{ "monster",     6 },
			{ "hint",        "150コンボを達成する" },
			{ "description", "チームＳの成瀬すず(17歳)は深夜の熱愛をスクープされた。" +
				"ＦＳＪ４８内では大人しい印象だが、成瀬の方から路上にも関わらず大胆にキスをしたから驚きである。" +
				"お相手は握手会のスタッフで、表沙汰にはなっていないが握手会で成瀬に暴行しようとした男から守った人物らしい。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          19 },
			{ "monster",     4 },
			{ "hint",        "twitter、facebook、LINEに\n5回シェアする" },
			{ "description", "チームＳの小池まお(15歳)の未成年飲酒が発覚して問題になっている。" +
				"店員によると「とりまと言ったら、とりあえず生だろ！」「この店のビールはコクがないけど発泡酒じゃねえのか？」" +
				"「ジョッキの注ぎ方がなってねえな、泡が死んでるよ！」など、苦情が多かったらしい。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          20 },
			{ "monster",     23 },
			{ "hint",        "アプリのレビュー評価をする\n（OPTION画面の「アプリ評価」\nから遷移）" },
			{ "description", "チーム８の星野ななこ(16歳)の整形疑惑が持ち上がっている。" +
				"オーディション時とデビュー後の顔が大きく違っていることから、入れ替わり説もある。" +
				"ただし、星野ファンの間では、成長とメイクによる変化と結論付けているようだ。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          21 },
			{ "monster",     2 },
			{ "hint",        "[12:00-13:00]の時間帯に\nプレイする" },
			{ "description", "チームＦの桜井穂香(17歳)は２ショットプリクラが流出で炎上している。" +
				"撮影はデビュー前だが、問題視されているのはお相手が中学時代の教師であることだ。" +
				"しかも、男性は現在も真剣な交際をしていると説明しているが、桜井からのコメントは一切出ていない。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          22 },
			{ "monster",     19 },
			{ "hint",        "仕分けを3000回する" },
			{ "description", "チーム８の大沢亜依李(18歳)はメンバーの不祥事を故意に暴露した疑惑が取り沙汰されている。" +
				"きっかけは大沢が裏アカウントと間違えて、メンバーをクビにしたことを誇示したことによる。" +
				"なお、大沢は自撮り写真によって卒業になったのは、高坂、奈良崎、橋本の３名である。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          23 },
			{ "monster",     20 },
			{ "hint",        "ステージの花道の速度を\n200km/h以上で200秒間継続する" },
			{ "description", "チーム８の瀬戸ツバサ(17歳)に男性疑惑が持ち上がっている。" +
				"過去に立ちションを目撃されるなど、一部のファンの間では噂になっていたが、" +
				"流出した中学時代の卒業アルバムには、瀬戸が学ランに坊主頭の男子生徒として写っているため、" +
				"どちらが正しいのか疑惑が深まっている。" },
			{ "limit", "none" }
		},
		new Hashtable (){
			{ "id",          24 },
			{ "monster",     100 },
			{ "hint",        "？？？" },
			{ "description", "プロデューサーの飽元秋夫(55歳)は総選挙で投票を煽ったにも関わらず、" +
				"不祥事を起こしたメンバー全員を卒業させた挙句、自分が第２期メンバーとしてステージに立ち、" +
				"大暴動を引き起こした。" +
				"結局のところ、自分の女装をお披露目するための壮大な前フリだったと言われている。" },
			{ "limit", "none" }
		}
	};
		

	/// <summary>
	/// 図鑑プロフィールリスト
	/// </summary>
	public static Dictionary<int,Hashtable> collectionMonsterList = new Dictionary<int, Hashtable>(){
		{
			//     姓    名
			//     性    名
			//  チーム情報
			// 生年月日情報
			//   自己紹介
			//   自己紹介
			0,   new Hashtable (){
					{ "name", "バスケット 亜衣" },{ "name2", "ばすけっと あい" },
					{ "team", "チームＦ" },
					{ "birthday", "2/7 (16歳）" },
					{ "introduction", "芸名っぽい名前だけど、ハーフなので本名だよ～ん♪\nわたしのことは、みんなと同じように「バスケットちゃん」って呼んでね。" +
						"\n最近は燻製やお香にハマってるから、いいのがあれば教えて！" },
					{ "introduction2", "【追記】喫煙のため卒業" }
			}
		},
		{ 1,new Hashtable (){
				{ "name", "水川 セアラ" },{ "name2", "みずかわ せあら" },
				{ "team", "チームＦ" },
				{ "birthday", "1/5 (18歳）" },
				{ "introduction", "自分を磨くのがプロだと思っているので、休みの日はエステや美容院に通っています。" +
					"\n好きなタイプは気前のいい大人の男性かな？　好きな食べ物はフルーツ盛りとポッキーです。" },
				{ "introduction2", "【追記】キャバ嬢疑惑のため卒業" }
			}
		},
		{ 2,new Hashtable (){
				{ "name", "桜井 穂香" },{ "name2", "さくらい ほのか" },
				{ "team", "チームＦ" },
				{ "birthday", "2/14 (17歳）" },
				{ "introduction", "宝物は今まで撮ったプリクラで、中学の頃から大事に持っています。" +
					"\n好きな男性は、安定した職業で、安定した収入があって、マジメで、子供に人気があって、面白い人です。" +
					"\n好きなドラマは「高校教師」" },
				{ "introduction2", "【追記】中学教師と熱愛のため卒業" }
			}
		},
		{ 3,new Hashtable (){
				{ "name", "本城 舞美" },{ "name2", "ほんじょう まいみ" },
				{ "team", "チームＳ" },
				{ "birthday", "8/9 (18歳）" },
				{ "introduction", "ＦＳＪ４８は素敵な男性ファンが多いので、握手会で会えるのが楽しみです。" +
					"\nそういえば、スタッフさんが私はオセロみたいと言っていたのを聞きましたがどういう意味なんでしょう？" },
				{ "introduction2", "【追記】ファンへの暴言のため卒業" }
			}
		},
		{ 4,new Hashtable (){
				{ "name", "小池 まお" },{ "name2", "こいけ まお" },
				{ "team", "チームＳ" },
				{ "birthday", "9/25 (15歳）" },
				{ "introduction", "特技は炭酸ジュースの飲み比べで、目隠ししててもメーカーはもちろん、濃さや泡の違いなどもわかります。" +
					"\nあと、意外に思われるけど、甘いのが苦手で、おやつは柿の種や乾き物(特に貝ヒモ)をよく食べますよ。" },
				{ "introduction2", "【追記】飲酒のため卒業" }
			}
		},
		{ 5,new Hashtable (){
				{ "name", "西山 叶梨" },{ "name2", "にしやま かりん" },
				{ "team", "チームＳ" },
				{ "birthday", "11/16 (16歳）" },
				{ "introduction", "好きな食べ物は焼き芋です！\nだけど、こだわりがあって、石焼きではなく、落ち葉のたき火で焼かないとダメです。" +
					"\n理由はわからないけど、葉っぱで焼かないと、おいしく感じないんだよね～" },
				{ "introduction2", "【追記】喫煙のため卒業" }
			}
		},
		{ 6,new Hashtable (){
				{ "name", "成瀬 すず" },{ "name2", "なるせ すず" },
				{ "team", "チームＳ" },
				{ "birthday", "6/19 (17歳）" },
				{ "introduction", "好きな食べ物は黒トリュフを乗せたイカスミパスタ。" +
					"\n尊敬する芸能人は女優の南川景子さん。クールだけどコミカルな演技や悪役も演じられて、なかなかいい演技をしますよね～" },
				{ "introduction2", "【追記】一般人と熱愛のため卒業" }
			}
		},
		{ 7,new Hashtable (){
				{ "name", "秋永 小百合" },{ "name2", "あきなが　さゆり" },
				{ "team", "チームＪ" },
				{ "birthday", "8/27 (19歳）" },
				{ "introduction", "趣味は漫画を読むことです。面白い作品って漫画家だけでなく、仕事のできる編集者の協力が必要なの知ってますか？" +
					"　編集者って漫画に詳しいだけじゃなく、グラビアページも担当したり、カッコいいお仕事だな～(´∀｀*)" },
				{ "introduction2", "【追記】業界人と熱愛のため卒業" }
			}
		},
		{ 8,new Hashtable (){
				{ "name", "市井 ニコ" },{ "name2", "いちい にこ" },
				{ "team", "チームＪ" },
				{ "birthday", "5/5 (15歳）" },
				{ "introduction", "好きな食べ物は、芋と麦とサトウキビで、レモン、グレープフルーツ、梅干しなんかも好き。" +
					"\n苦手なのは早起きで、低血圧なので、朝起きると頭痛がしたり、吐き気がしてツライな～" },
				{ "introduction2", "【追記】飲酒とアル中のため卒業" }
			}
		},
		{ 9,new Hashtable (){
				{ "name", "奈良崎 未来" },{ "name2", "ならざき みく" },
				{ "team", "チームＪ" },
				{ "birthday", "3/9 (16歳）" },
				{ "introduction", "デビュー前に海外旅行に行ったことがありますが大変でしたー\nロシアと中国で路上駐車の違反キップを切られてしまいツイてない(泣)" },
				{ "introduction2", "【追記】路上チュウ発覚のため卒業" }
			}
		},
		{ 10,new Hashtable (){
				{ "name", "杉崎 詩織" },{ "name2", "すぎさき しおり" },
				{ "team", "チームＪ" },
				{ "birthday", "12/30 (17歳）" },
				{ "introduction", "努力は必ず報われると信じてＦＳＪ４８を頑張っています。\n特技はどこでも寝れること。\n趣味はカラオケで、最近は懐メロのデュエット曲をよく歌っています。" },
				{ "introduction2", "【追記】枕営業疑惑で卒業" }
			}
		},
		{ 11,new Hashtable (){
				{ "name", "高坂 乙心" },{ "name2", "こうさか つぐみ" },
				{ "team", "チームＪ" },
				{ "birthday", "4/29 (17歳）" },
				{ "introduction", "わたしのリラックス方法は、ゆったりとコーヒーを飲むことかな？" +
					"\nイライラして落ち着かないときは、オジサンたちがシケモクを吸っているような昭和感漂う古い喫茶店に何時間も入り浸っています。(´ｰ`)y-~~" },
				{ "introduction2", "【追記】喫煙のため卒業" }
			}
		},
		{ 12,new Hashtable (){
				{ "name", "木白 更紗" },{ "name2", "きじろ さらさ" },
				{ "team", "チーム４" },
				{ "birthday", "7/15 (18歳）" },
				{ "introduction", "みんなを元気にしてくれるアイドルが大好きです！\nだから、アイドルに会いたくてオーディションに応募してＦＳＪ４８に入りました！！" },
				{ "introduction2", "【追記】芸能人と熱愛のため卒業" }
			}
		},
		{ 13,new Hashtable (){
				{ "name", "前川 美憂" },{ "name2", "まえかわ みゆう" },
				{ "team", "チーム４" },
				{ "birthday", "9/1 (17歳）" },
				{ "introduction", "友達にすすめられて炭水化物抜きダイエットをしています。\nご飯の代わりに、あぶったエイヒレ、塩辛、酒盗なんかを最初の頃は食べていたけど、" +
					"今は「塩だけ」に行き着いちゃいました。" },
				{ "introduction2", "【追記】飲酒のため卒業" }
			}
		},
		{ 14,new Hashtable (){
				{ "name", "南 美音" },{ "name2", "みなみ みおん" },
				{ "team", "チーム４" },
				{ "birthday", "11/15 (18歳）" },
				{ "introduction", "憧れているアーティストは、ダンス＆ボーカルユニット「エグザイノレ」です。\nコンサートには毎回行くほど大ファンで、エグザイノレに憧れています！" },
				{ "introduction2", "【追記】熱愛＆坊主動画のため卒業" }
			}
		},
		{ 15,new Hashtable (){
				{ "name", "梅田 にいな" },{ "name2", "うめだ にいな" },
				{ "team", "チーム４" },
				{ "birthday", "3/11 (18歳）" },
				{ "introduction", "悩みは写真映りが悪いことかな？\nＦＳＪ４８に入ってからはプロのカメラマンが撮影してくれるからいいけど、" +
					"デビュー以前に素人に撮られた写真は別人みたいとよく言われます(笑)" },
				{ "introduction2", "【追記】整形疑惑のため卒業" }
			}
		},
		{ 16,new Hashtable (){
				{ "name", "牧野 楓花" },{ "name2", "まきの ふうか" },
				{ "team", "チーム４" },
				{ "birthday", "10/2 (17歳）" },
				{ "introduction", "ポジティブな性格なので、陰口を言ったことがないのが自慢です。" +
					"\nてゆうか、ＦＳＪ４８はメンバーみんなが仲良しなので、そんなことを言う人は誰もいない、最高のグループだぜ！" },
				{ "introduction2", "【追記】メンバー罵倒のため卒業" }
			}
		},
		{ 17,new Hashtable (){
				{ "name", "松原 環奈" },{ "name2", "まつばら かんな" },
				{ "team", "チーム８" },
				{ "birthday", "5/15 (18歳）" },
				{ "introduction", "熟したブドウジュースが好きで、常温で手のひらで包み込むようにあたためると香りが立つのでとても美味しいですよ。" +
					"\n休みの日は、昔の刑事ドラマが好きで繰り返し観ています。" },
				{ "introduction2", "【追記】飲酒のため卒業" }
			}
		},
		{ 18,new Hashtable (){
				{ "name", "萌田 冷子" },{ "name2", "もえだ れいこ" },
				{ "team", "チーム８" },
				{ "birthday", "7/10 (19歳）" },
				{ "introduction", "小さい頃からお姫様に憧れているので、今はファンという名の王子様と出会えて幸せです！" +
					"\n人とお話するのが大好きで、異業種交流会みたいなお食事会によく参加しています。" },
				{ "introduction2", "【追記】飲酒＆熱愛発覚のため卒業" }
			}
		},
		{ 19,new Hashtable (){
				{ "name", "大沢 亜依李" },{ "name2", "おおさわ あいり" },
				{ "team", "チーム８" },
				{ "birthday", "11/19 (18歳）" },
				{ "introduction", "趣味と特技はカメラで、どんなアングルでも思い通りの構図は被写体をとらえることができます。" +
					"最近はスマートフォンでの撮影を練習中で、今では画面を見なくても狙い通りの構図で自撮りできるようになりました。" },
				{ "introduction2", "【追記】暴露疑惑のため卒業" }
			}
		},
		{ 20,new Hashtable (){
				{ "name", "瀬戸 ツバサ" },{ "name2", "せと つばさ" },
				{ "team", "チーム８" },
				{ "birthday", "10/13 (17歳）" },
				{ "introduction", "トレードマークは長い髪の毛だけど、昔はショートカットだったので、シャンプーするのがこんなに大変だったとは！(TдT)" },
				{ "introduction2", "【追記】男の娘疑惑のため卒業" }
			}
		},
		{ 21,new Hashtable (){
				{ "name", "橋本 柚月" },{ "name2", "はしもと ゆずき" },
				{ "team", "チーム８" },
				{ "birthday", "6/9 (18歳）" },
				{ "introduction", "上京してビックリしたのは、子供の頃から飲んでいる「麦ジュース」が売っていなかったことです。" +
					"あれを飲まないとホームシックになっちゃうところだけど、ソックリな飲み物を見つけたので安心してくださいね。" },
				{ "introduction2", "【追記】飲酒のため卒業" }
			}
		},
		{ 22,new Hashtable (){
				{ "name", "日比野 きい" },{ "name2", "ひびの きい" },
				{ "team", "チーム８" },
				{ "birthday", "3/15 (17歳）" },
				{ "introduction", "メンバーからは天然だねってよく言われます。オーディションの応募用紙に貼る証明写真を撮ろうとしたら、" +
					"目が大きくならないし、文字も書き込めないと怒ったことをメンバーに話したら笑われちゃいました(；´Д`)" },
				{ "introduction2", "【追記】熱愛発覚のため卒業" }
			}
		},
		{ 23,new Hashtable (){
				{ "name", "星野 ななこ" },{ "name2", "ほしの ななこ" },
				{ "team", "チーム８" },
				{ "birthday", "7/7 (16歳）" },
				{ "introduction", "アイドルになる前はメイクアップアーティストを目指していたので、メイクがうまいとよく褒められます(汗)" +
					"\n成長期に風邪をひいて痩せたら顔の印象が変わったのがきっかけでメイクに目覚めました。" },
				{ "introduction2", "【追記】整形疑惑のため卒業" }
			}
		},
		{ 100,new Hashtable (){
				{ "name", "飽元 康夫" },{ "name2", "あきもと やすお" },
				{ "team", " " },
				{ "birthday", "5/2 (55歳）" },
				{ "introduction", "『貢ぎに行けるアイドル』が\nコンセプトのアイドルグループ\nＦＳＪ４８の敏腕プロデューサー。" },
				{ "introduction2", "【追記】ＦＳＪ４８の第２期メンバー" }
			}
		}
	};

	/// <summary>
	/// Empty constructor: every member is static, so an instance carries no data and callers read
	/// the tables through the class name. The arrays and dictionaries are public and writable, so
	/// any change made through them is seen by every reader for the rest of the process. Hashtable
	/// values are boxed and must be unboxed to their stored type. "goalMeter", "clearItemId" and
	/// "money" are int, and "interval", "flicker" and "specialPer" are float, so
	/// (float)table["goalMeter"] throws InvalidCastException. The speed arrays match the
	/// descriptions by a factor of 100: speedMaxLevelList[1] = 0.65 is the 65km/h that level 0's
	/// text promises.
	/// </summary>
	public SettingData()
	{
	}
}
