/*
 * Shows one piece of baggage as a sprite: Set maps an id and color to a monster image, a treasure
 * image or nothing. It pushes that same sprite to both the SpriteRenderer and the UI Image on this
 * object, while a child spotlight gets a matching red or blue glow. The component references are
 * fetched once, lazily, on the first Set call, so Set works even if nothing called Init
 * beforehand. The object also carries a distance value and an optional reward Hashtable, picked by
 * id from SettingData.collectionGoodsList, which stays until ResetSpecial clears it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Baggage : MonoBehaviour
{
    //===============================
	// static
    //===============================
    // モンスターのns_idとマッチング
    public const int ID_MONSTER_0 = 0;
    public const int ID_MONSTER_1 = 1;
    public const int ID_MONSTER_2 = 2;
    public const int ID_MONSTER_3 = 3;
    public const int ID_MONSTER_4 = 4;
    public const int ID_MONSTER_5 = 5;
    public const int ID_MONSTER_6 = 6;
    public const int ID_MONSTER_7 = 7;
    public const int ID_MONSTER_8 = 8;
    public const int ID_MONSTER_9 = 9;
    public const int ID_MONSTER_10 = 10;
    public const int ID_MONSTER_11 = 11;
    public const int ID_MONSTER_12 = 12;
    public const int ID_MONSTER_13 = 13;
    public const int ID_MONSTER_14 = 14;
    public const int ID_MONSTER_15 = 15;
    public const int ID_MONSTER_16 = 16;
    public const int ID_MONSTER_17 = 17;
    public const int ID_MONSTER_18 = 18;
    public const int ID_MONSTER_19 = 19;
    public const int ID_MONSTER_20 = 20;
    public const int ID_MONSTER_21 = 21;
    public const int ID_MONSTER_22 = 22;
    public const int ID_MONSTER_23 = 23;

    /// <summary>
    /// Set handles only ids 0–23 and ID_TREASURE; this boss id and the quest ids further down leave
    /// both the baggage sprite and the spotlight empty.
    /// </summary>
    public const int ID_MONSTER_BOSS = 100;
    public const int ID_TREASURE = 30;
    //クエスト用モンスター
    public const int ID_MONSTER_FIRE = 50;
    public const int ID_MONSTER_WATER = 51;
    public const int ID_OTHER = 52;
    public const int ID_BOSS_STORY_LAST = 101;

    // color
    public const int COLOR_RED = 1;
    public const int COLOR_BLUE = 2;
    public const int COLOR_BLACK = 0;
    public enum COLOR
    {
        /// <summary>
        /// WHITE shares value 0 with COLOR_BLACK, and Set shows no monster image for that color.
        /// </summary>
        WHITE = COLOR_BLACK,
        RED = COLOR_RED,
        BLUE = COLOR_BLUE,
    }
    // state
    public const int STATE_NONE = 0;
    public const int STATE_MOVE = 1;
    public const int STATE_DROP = 2;
    public const int STATE_TO_DROP_1 = 3;
    public const int STATE_TO_DROP_2 = 4;
    public const int STATE_TO_LEAVE_FROM_MOVE = 5;
    public const int STATE_TO_LEAVE_FROM_DROP = 6;
    public const int STATE_TO_LEAVE_FROM_FEVER = 7;
    //===============================
    // private変数
    //===============================
    private int id = 0;
    private int color = 0;
    private float distance;    // ギャランポンからの距離
    private Hashtable special = null;   // 荷物からのフィーバーモード突入時の報酬
    //===============================
    // インスペクタから参照
    //===============================
	[HideInInspector] public int toDropAnim;
    [HideInInspector] public bool fever;
    private bool isInit;
    private ResourceSprite rs;
    private SpriteRenderer baggageSpriteRenderer;
    private Image baggageImage;
    private SpriteRenderer spotlightSpriteRenderer;


    //===============================
    // public関数
    //===============================
    public void Init()
    {
        // Set calls this on first use; the object needs a SpriteRenderer and an Image on itself,
        // plus a child named Spotlight that has a SpriteRenderer.
        rs = ResourceSprite.Instance;
        baggageSpriteRenderer = GetComponent<SpriteRenderer>();
        baggageImage = GetComponent<Image>();
        spotlightSpriteRenderer = transform.FindChild("Spotlight").GetComponent<SpriteRenderer>();
    }

    /// //////////////////////////////
    /// getter/setter
    /// //////////////////////////////
    public int GetId()
    {
        return this.id;
    }
    public int GetColor()
    {
        return this.color;
    }
    public void Set( int id, int color )
    {
        if( !this.isInit )
        {
            this.isInit = true;
            Init();
        }
        this.id = id;
        this.color = color;
        // ここでid別の画像設定処理
        Sprite img = null;
        Sprite spotlight = null;
        switch( id )
        {
            // 赤スポットライトOK
            case ID_MONSTER_0:
            case ID_MONSTER_1:
            case ID_MONSTER_2:
            case ID_MONSTER_3:
            case ID_MONSTER_4:
            case ID_MONSTER_5:
            case ID_MONSTER_6:
            case ID_MONSTER_7:
            case ID_MONSTER_8:
            case ID_MONSTER_9:
            case ID_MONSTER_10:
            case ID_MONSTER_11:
            case ID_MONSTER_12:
            case ID_MONSTER_13:
            case ID_MONSTER_14:
            case ID_MONSTER_15:
            case ID_MONSTER_16:
            case ID_MONSTER_17:
            case ID_MONSTER_18:
            case ID_MONSTER_19:
            case ID_MONSTER_20:
            case ID_MONSTER_21:
            case ID_MONSTER_22:
            case ID_MONSTER_23:
                if (color == COLOR_RED)
                {
                    // The id doubles as the list index, so monsterFireList must hold an entry at
                    // that position; the blue branch has the same rule for monsterWaterList.
                    img = rs.monsterFireList[id];    // 400x400想定
                    spotlight = rs.spotlightRed;
                }
                else if (color == COLOR_BLUE)
                {
                    img = rs.monsterWaterList[id];   // 400x400想定
                    spotlight = rs.spotlightBlue;
                }
                // Any other color, such as COLOR_BLACK, leaves img and spotlight still null here.
                break;
			case ID_TREASURE:
				img = rs.treasure;
				break;
        }
        // 画像設定
		this.baggageSpriteRenderer.sprite = img;
        this.baggageImage.sprite = img;
        // Resizes the UI rect to the chosen sprite's pixel dimensions.
        this.baggageImage.SetNativeSize();
        // スポットライト設定
        this.spotlightSpriteRenderer.sprite = spotlight;
    }


    public float GetDistance()
    {
        return this.distance;
    }
    public void SetDistance( float distance )
    {
        this.distance = distance;
    }

    public Hashtable GetSpecial()
    {
        return this.special;
    }
    public void SetSpecial( int sId )
    {
        // Linear search where the first entry whose "id" equals sId wins; if none matches, special
        // keeps whatever it held before, so ResetSpecial is needed to guarantee a null result on a
        // miss.
        foreach( Hashtable h in SettingData.collectionGoodsList )
        {
            if( (int)h["id"] == sId )
            {
                this.special = h;
                break;
            }
        }
    }
    public void ResetSpecial()
    {
        this.special = null;
    }
}
