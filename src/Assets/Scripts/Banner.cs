/*
 * Drives an animated banner that slides in from the right, bobs in place, then slides back out,
 * swapping between two sprites as it moves. Update runs a small mode machine (none, fadein, into,
 * fadeout), but only while Area reports play mode. It uses count as a first-frame flag, which
 * SetMode resets to zero. SetId picks the sprite pair, Fadein starts the sequence, and Fadeout or
 * None ends it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Banner : MonoBehaviour
{
    public const int BANNER_1 = 1;
	public const int BANNER_2 = 2;
	public const int BANNER_3 = 3;
	public const int BANNER_4 = 4;
	public const int BANNER_5 = 5;

	// インスペクタから参照
    public Sprite banner_a01;
	public Sprite banner_a02;
    public Sprite banner_b01;
	public Sprite banner_b02;
    public Sprite banner_c01;
	public Sprite banner_c02;
    public Sprite banner_d01;
	public Sprite banner_d02;
    public Sprite banner_e01;
	public Sprite banner_e02;
    private Sprite[] banner1List;
    private Sprite[] banner2List;
    private Sprite[] banner3List;
    private Sprite[] banner4List;
    private Sprite[] banner5List;
    private Sprite[] bannerList;

    private int id = 0;
    private Banner.Mode mode = Banner.Mode.none;
    /// <summary>
    /// Frames spent in the current mode; 0 means the mode was just entered, which triggers the
    /// one-time setup in fadein and none.
    /// </summary>
    private int count = 0;
    private float time = 0f;
    private int spriteNum = 0;
    private float moveTime = 0f;
    private bool isIntoUp = false;
	// Startメソッド
	void Start()
	{
        this.banner1List = new Sprite[] { this.banner_a01, this.banner_a02 };
        this.banner2List = new Sprite[] { this.banner_b01, this.banner_b02 };
        this.banner3List = new Sprite[] { this.banner_c01, this.banner_c02 };
        this.banner4List = new Sprite[] { this.banner_d01, this.banner_d02 };
        this.banner5List = new Sprite[] { this.banner_e01, this.banner_e02 };
        // Placeholder pair of null sprites; a SetId made before Start would be overwritten here,
        // so ids must be set afterwards.
        this.bannerList = new Sprite[2];
        this.SetMode( Banner.Mode.none );
	}
	// Updateメソッド
	void Update()
    {
        // Returning here freezes every mode, including the first-frame setup after Fadein, until
        // play resumes.
        if( Area.Instance.GetMode() != Area.Mode.play )
        {
            return;
        }
        if( this.mode == Banner.Mode.fadein )
        {
            if( this.count == 0 )
            {
                // Ids outside 1–5 have no sprite pair, so the banner goes straight to none;
                // because the mode checks below are separate ifs, the none block hides it in this
                // same frame.
                if( this.id >= BANNER_1 && this.id <= BANNER_5 )
                {
                    this.moveTime = 0f;
                    this.spriteNum = 0;
                    this.transform.GetComponent<Image>().sprite = this.bannerList[this.spriteNum];
                    this.transform.GetComponent<Image>().SetNativeSize();
                    // Starts off to the right at x 700; banner 3 is drawn at native size, the
                    // others enlarged by half.
                    this.transform.localPosition = new Vector3( 700f, 500f );
                    if (this.id == Banner.BANNER_3)
                        this.transform.localScale = Vector3.one;
                    else
                        this.transform.localScale = Vector3.one * 1.5f;
                    this.gameObject.SetActive( true );
                }
                else
                {
                    this.SetMode( Banner.Mode.none );
                }
            }
            else
            {
                // Moves about 60 units a second regardless of frame rate, so the 300-unit slide
                // from 700 to 400 takes roughly 5 seconds.
                this.transform.localPosition += new Vector3( -1f, 0f ) * Time.deltaTime * 60f;
                if( this.transform.localPosition.x <= 400f )
                {
                    this.transform.localPosition = new Vector3( 400f, 500f );
                    // Switching to into here lets the into block below run in this same frame.
                    this.SetMode( Banner.Mode.into );
                }
            }
        }
        if( this.mode == Banner.Mode.into )
        {
            if( this.isIntoUp == true )
            {
                // Bobs between y 470 and 530 at about 36 units a second, reversing once a bound is
                // crossed.
                this.transform.localPosition += new Vector3( 0f, 0.6f ) * Time.deltaTime * 60f;
                if( this.transform.localPosition.y >= 530f )
                {
                    this.isIntoUp = false;
                }
            }
            else
            {
                this.transform.localPosition += new Vector3( 0f, -0.6f ) * Time.deltaTime * 60f;
                if( this.transform.localPosition.y <= 470f )
                {
                    this.isIntoUp = true;
                }
            }
        }
        if( this.mode == Banner.Mode.fadeout )
        {
            this.transform.localPosition += new Vector3( 1f, 0f ) * Time.deltaTime * 60f;
            // On reaching x 700 the mode goes to none, and the none block below hides the object
            // within this frame.
            if( this.transform.localPosition.x >= 700f )
            {
                this.SetMode( Banner.Mode.none );
            }
        }
        if( this.mode == Banner.Mode.none )
        {
            // The early return skips count++, so count stays 0 in none and this park-and-hide runs
            // on any Update made in that mode.
            if( this.count == 0 )
            {
                this.transform.localPosition = new Vector3( 1000f, 0f );
                this.gameObject.SetActive( false );
                this.isIntoUp = false;
            }
            return;
        }


        // Sprite swap timing for every moving mode: banners 1–3 flip each second, 4 and 5 every
        // 2.5 seconds, with spriteNum alternating 0, 1, 0.
        this.moveTime += Time.deltaTime;
        bool sw = false;
        if( this.id == BANNER_1 || this.id == BANNER_2 || this.id == BANNER_3 )
        {
            if( this.moveTime >= 1f )
            {
                sw = true;
            }
        }
        else if( this.id == BANNER_4 || this.id == BANNER_5 )
        {
            if( this.moveTime >= 2.5f )
            {
                sw = true;
            }
        }
        if( sw )
        {
            this.moveTime = 0f;
            this.spriteNum = ( this.spriteNum + 1 ) % 2;
            this.transform.GetComponent<Image>().sprite = this.bannerList[this.spriteNum];
            this.transform.GetComponent<Image>().SetNativeSize();
        }
        this.time += Time.deltaTime;
        this.count++;
    }

    /// /////////////////////////////////////
    /// getter/setter
    /// /////////////////////////////////////
    public Banner.Mode GetMode()
    {
        return this.mode;
    }
    public void SetMode( Banner.Mode mode )
    {
        this.mode = mode;
        this.count = 0;
        this.time = 0f;
    }
    public int GetId()
    {
        return this.id;
    }
    public void SetId( int id )
    {
        // An id outside 1–5 leaves bannerList unchanged, but Update checks the id itself and will
        // not show the banner.
        this.id = id;
        if( id == BANNER_1 )
        {
            this.bannerList = this.banner1List;
        }
        else if( id == BANNER_2 )
        {
            this.bannerList = this.banner2List;
        }
        else if( id == BANNER_3 )
        {
            this.bannerList = this.banner3List;
        }
        else if( id == BANNER_4 )
        {
            this.bannerList = this.banner4List;
        }
        else if( id == BANNER_5 )
        {
            this.bannerList = this.banner5List;
        }
    }
    public enum Mode
    {
        none    = 0,
        fadein  = 1,
        into    = 2,
        fadeout = 3,
    }

    /// //////////////////////////////////
    /// クエストクリア時の再生用関数
    /// //////////////////////////////////
    public void Fadein()
    {
        // Activates first because Update only runs on an active object; the positioning itself
        // happens on the next play-mode Update.
        this.gameObject.SetActive( true );
        this.SetMode( Banner.Mode.fadein );
    }
    public void Fadeout()
    {
        this.SetMode( Banner.Mode.fadeout );
    }
    public void None()
    {
        this.SetMode( Banner.Mode.none );
    }
}
