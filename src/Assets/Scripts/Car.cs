/*
 * Configures a character's sign images from an id and color. Set chooses up to two sprites, each
 * with its own offset and scale, and toggles three named children, Sign(Image), Sign2(Image) and
 * SignBack(Image), to match. Monster ids 0–23 show a character, fire or water image depending on
 * color, with red and blue adding a spotlight in the second slot; the quest fire and water ids
 * show a sign with a backing plate. Every other id hides all three children, which are looked up
 * by name on each call rather than cached.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 馬車のキャラクター
/// 荷物のキャラクターもこちら
/// </summary>
public class Car : MonoBehaviour
{
    private int id;    // ns_id
    private int color;

    public int GetId()
    {
        return this.id;
    }
    public int GetColor()
    {
        return this.color;
    }
    /// <summary>
    /// Color defaults to COLOR_BLACK, which selects the plain character image for monster ids.
    /// </summary>
    public void Set( int id, int color = Baggage.COLOR_BLACK )
    {
        this.id = id;
        this.color = color;
        // ここでid別の画像設定処理
        Sprite img = null;
        float scale = 1f;
        Vector3 pos = Vector3.zero;
        Sprite img2 = null;
        float scale2 = 1f;
        Vector3 pos2 = Vector3.zero;
        bool isSignBack = false;
        switch( id )
        {
            case Baggage.ID_MONSTER_0:
            case Baggage.ID_MONSTER_1:
            case Baggage.ID_MONSTER_2:
            case Baggage.ID_MONSTER_3:
            case Baggage.ID_MONSTER_4:
            case Baggage.ID_MONSTER_5:
            case Baggage.ID_MONSTER_6:
            case Baggage.ID_MONSTER_7:
            case Baggage.ID_MONSTER_8:
            case Baggage.ID_MONSTER_9:
            case Baggage.ID_MONSTER_10:
            case Baggage.ID_MONSTER_11:
            case Baggage.ID_MONSTER_12:
            case Baggage.ID_MONSTER_13:
            case Baggage.ID_MONSTER_14:
            case Baggage.ID_MONSTER_15:
            case Baggage.ID_MONSTER_16:
            case Baggage.ID_MONSTER_17:
            case Baggage.ID_MONSTER_18:
            case Baggage.ID_MONSTER_19:
            case Baggage.ID_MONSTER_20:
            case Baggage.ID_MONSTER_21:
            case Baggage.ID_MONSTER_22:
            case Baggage.ID_MONSTER_23:
                if (color == Baggage.COLOR_BLACK)
                {
                    // The id is the list index, so monsterCharaList needs an entry at that
                    // position; the same holds for the fire and water lists below.
                    img = ResourceSprite.Instance.monsterCharaList[id];
                    scale = 1.2f;
                    pos = new Vector3(0, 10f);
                }
                else if( color == Baggage.COLOR_RED )
                {
                    img = ResourceSprite.Instance.monsterFireList[id];    // 400x400想定
                    scale = 0.66f;
                    pos = new Vector3( 0, 5f );
                    img2 = ResourceSprite.Instance.spotlightRed;
                    scale2 = 0.66f;
                    // The spotlight sits 60 units below center, under the monster image, which is
                    // raised by 5.
                    pos2 = new Vector3(0,-60f);
                }
                else if( color == Baggage.COLOR_BLUE )
                {
                    img = ResourceSprite.Instance.monsterWaterList[id];   // 400x400想定
                    scale = 0.66f;
                    pos = new Vector3(0, 5f);
                    img2 = ResourceSprite.Instance.spotlightBlue;
                    scale2 = 0.66f;
                    pos2 = new Vector3( 0,-60f );
                }
                // Colors other than black, red or blue leave img null, so every sign child ends
                // hidden.
                break;
            case Baggage.ID_MONSTER_FIRE:
                  img = ResourceSprite.Instance.sign_fire;
                  isSignBack = true;
				  break;
            case Baggage.ID_MONSTER_WATER:
                img = ResourceSprite.Instance.sign_water;
                isSignBack = true;
                break;
            // ID_OTHER shows its sign without the SignBack plate.
            case Baggage.ID_OTHER:
                  img = ResourceSprite.Instance.sign_other;
                  break;
        }
        // 画像設定 Sign 画像が存在しない場合はSignを隠す
        if (img == null)
        {
            transform.FindChild("Sign(Image)").gameObject.SetActive( false );
        }
        else
        {
            transform.FindChild("Sign(Image)").gameObject.SetActive(true);
            transform.FindChild("Sign(Image)").GetComponent<Image>().sprite = img;
            transform.FindChild("Sign(Image)").GetComponent<Image>().SetNativeSize();
            transform.FindChild("Sign(Image)").localPosition = pos;
            // Scale is applied after SetNativeSize, so a 400-pixel sprite at 0.66 appears about
            // 264 pixels wide.
            transform.FindChild("Sign(Image)").localScale = scale * Vector3.one;
        }
        // Sign2 SetActive
        if (img2 == null)
        {
            transform.FindChild("Sign2(Image)").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("Sign2(Image)").gameObject.SetActive(true);
            transform.FindChild("Sign2(Image)").GetComponent<Image>().sprite = img2;
            transform.FindChild("Sign2(Image)").GetComponent<Image>().SetNativeSize();
            transform.FindChild("Sign2(Image)").localPosition = pos2;
            transform.FindChild("Sign2(Image)").localScale = scale2 * Vector3.one;
        }
        // SignBack SetActive
        transform.FindChild("SignBack(Image)").gameObject.SetActive( isSignBack );
    }
}
