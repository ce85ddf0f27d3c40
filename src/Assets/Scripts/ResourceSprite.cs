/*
 * Holds the game's sprites in fields set in the inspector, such as digit images indexed 0 to 9 and
 * costume lists indexed by member id, and hands out one shared instance through Instance.
 */
using UnityEngine;

// リソースのスプライト（Prefab/ResourceSprite のスクリプト。絵はインスペクタで割り当てる）
public class ResourceSprite : MonoBehaviour
{
	// 車52「ATE」：どのメンバーも受け取る
	public const int CAR_52_ATE = Baggage.ID_OTHER;

	// 〇×エフェクト
	public Sprite effOK1;
	public Sprite effOK2;
	public Sprite effOK3;
	public Sprite effOK4;
	public Sprite effNG1;
	public Sprite effNG2;
	public Sprite effNG3;
	public Sprite effNG4;
	// テロップ
	public Sprite telopStart;
	public Sprite telopFever;
	public Sprite telopEnd;
	// スクープ
	public Sprite treasure;
	// 看板
	public Sprite sign_fire;
	public Sprite sign_water;
	public Sprite sign_other;
	// スポットライト
	public Sprite spotlightRed;
	public Sprite spotlightBlue;
	// コレクション
	public Sprite collection_fire;
	public Sprite collection_water;
	// アプリのアイコン
	public Sprite iconObtenix;
	public Sprite iconAmasan;
	public Sprite iconHerabuna;
	public Sprite iconMaoudarui;
	public Sprite iconKaraage;
	public Sprite iconHiyokogourmet;
	public Sprite iconFsjhagashi;
	// 数字（0～9）
	public Sprite[] numList = new Sprite[10];
	public Sprite[] speedNumList = new Sprite[10];
	public Sprite[] nextNumList = new Sprite[10];
	public Sprite[] levelNumList = new Sprite[10];
	public Sprite[] comboNumList = new Sprite[10];
	// メンバー（24人）
	public Sprite[] monsterCharaList = new Sprite[24];
	// メンバーの衣装（メンバーのid順、100はプロデューサー）
	public Sprite[] monsterFireList = new Sprite[101];
	/// <summary>
	/// 101 entries leave room for id 100, the producer, as the last index.
	/// </summary>
	public Sprite[] monsterWaterList = new Sprite[101];
	public Sprite[] monsterSilhouetteList = new Sprite[101];
	// グッズ（SettingData.collectionGoodsList順）
	public Sprite[] itemList = new Sprite[SettingData.collectionGoodsList.Length];
	// アニメーション
	public Sprite[] feverList = new Sprite[2];
	public Sprite[] piyotaFeverList = new Sprite[2];
	public Sprite[] piyotaWalkList = new Sprite[2];
	public Sprite[] lightList = new Sprite[2];
	public Sprite[] stageLeftList = new Sprite[2];
	public Sprite[] stageRightList = new Sprite[2];

	// シングルトン
	private static ResourceSprite instance;
	public static ResourceSprite Instance {
		get {
			if (instance == null) {
				// Looked up on first use by the GameObject named ResourceSprite and then cached;
				// once that object is destroyed, Unity's null check makes instance compare equal
				// to null, so it is looked up again, and if no such object exists GameObject.Find
				// gives null and GetComponent throws.
				instance = GameObject.Find("ResourceSprite").GetComponent<ResourceSprite>();
			}
			return instance;
		}
	}
}
