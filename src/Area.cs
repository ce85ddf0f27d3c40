/*
 * Runs one stage of a sorting game: items spawn on a conveyor as its meter advances, the player
 * flicks each held item into the left or right car or sweeps resting items out of the drop area,
 * and correct sorts pay money scaled by the combo. Update is a state machine over Mode in which
 * SetMode zeroes a frame counter, so each mode's setup block runs the first time its branch is
 * reached, and a do-while lets one mode hand over to another within the same frame. Flying items
 * report back through the iTween callbacks OnMiddleValue and OnCompleteValue. Two shared lists,
 * baggageAnimationList and specialBaggageList, hold back mode changes and the item detail page
 * until their animations drain. Fever periods swap the cars and the spawn rules, while timed
 * banners, tutorials and upgrade popups run from the play loop. Progress is kept in PlayerPrefs:
 * Start loads it after AD has advanced it for the time the app was closed, and S, S_Lottery and
 * S_Tutorial write it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// Start finds every widget by path under this object's parent, so the scene must keep the UI,
/// UI_Move, UI_Back and UI_Under children with the exact names used below. A renamed child makes
/// FindChild return null, and the GetComponent call that follows then throws.
/// </summary>
public class Area : MonoBehaviour
{
    /// <summary>
    /// Offset from the goal at which the final item spawns. When SetNextBaggageMeter schedules a
    /// spawn at or past goal - 0.16, or AD one at or past goal - 0.08, the spawn is pinned here
    /// instead: with a goal of 20 the last item appears at meter 19.92.
    /// </summary>
    private const float LAST_BAGGAGE_TO_GOAL = -0.08f;

    /// <summary>
    /// Conversion factor used as speed * CHOSEI * 60 to turn a conveyor speed into meters per
    /// second in SetNextBaggageMeter, AD and GetPushTime. A speed of 1 gives 0.102 per second.
    /// </summary>
    public const float CHOSEI = 0.0017f;

    /// <summary>
    /// Fever lengths in seconds, chosen by FeverStart from mm.returnLeader: the movie path gives
    /// 40, and review and the plain case give 30. Update counts feverTime down by Time.deltaTime,
    /// so these are seconds of play.
    /// </summary>
    public const float FEVER_NORMAL_MAX_TIME = 30f;
    public const float FEVER_REVIEW_MAX_TIME = 30f;
    public const float FEVER_MOVIE_MAX_TIME = 40f;

    /// <summary>
    /// Values of endType, which DeleteDetail reads to choose the mode after the detail page closes.
    /// TO_END is set by SetDetail when the chapter's clear item is opened, and TO_STORY by the end
    /// sequence once its telop has run.
    /// </summary>
    private const int END_TYPE_NONE = 0;
    private const int END_TYPE_TO_END = 1;
    private const int END_TYPE_TO_STORY = 2;

    /// <summary>
    /// States of postingShare, which is saved under the same key. SetDetail sets POSSIBLE to show
    /// the share bubble on the detail page, and SetLottyBanner turns BANNER back into NONE while
    /// requesting the leader banner.
    /// </summary>
    public const int POSTING_SHARE_NONE = 0;
    public const int POSTING_SHARE_POSSIBLE = 1;
    public const int POSTING_SHARE_BANNER = 2;
    
    /// <summary>
    /// Values of separateId, set by SetCar together with the current car pair. SetBaggageDataList
    /// compares against them to decide how the next item's id and color are drawn. They are private
    /// and are only compared for equality in this class.
    /// </summary>
    private const int SEPARATE_NORMAL_ID = 25;
    private const int SEPARATE_FEVER_ID = 10;
    private const int SEPARATE_FEVER_OTHER_ID = 11;

    /// <summary>
    /// Minutes a banner stays up after it appears. While a banner is shown, its rest time is
    /// recomputed as this value minus the minutes since bannerNoPushStartTime, so a banner shown 2
    /// minutes ago has 3 minutes left and closes when that reaches 0.
    /// </summary>
    private const float LOTTY_ALL_IN_MINUTE_TIME = 5f;

    /// <summary>
    /// Each tutorial moves from NONE to NOW to END. Start keeps a saved END and turns any other
    /// saved value back into NONE, so a tutorial left half done begins again on the next load.
    /// </summary>
    private const int TUTORIAL_FLICKBAGGAGE_NONE = 0;
    private const int TUTORIAL_FLICKBAGGAGE_NOW = 1;
    private const int TUTORIAL_FLICKBAGGAGE_END = 2;

    private const int TUTORIAL_FLICK_NONE = 0;
    private const int TUTORIAL_FLICK_NOW = 1;
    private const int TUTORIAL_FLICK_END = 2;

    private const int TUTORIAL_CAGE_NONE = 0;
    private const int TUTORIAL_CAGE_NOW = 1;
    private const int TUTORIAL_CAGE_END = 2;

    private const int TUTORIAL_FEVER_NONE = 0;
    private const int TUTORIAL_FEVER_NOW = 1;
    private const int TUTORIAL_FEVER_END = 2;

    private const int TUTORIAL_REMODEL_NONE = 0;
    private const int TUTORIAL_REMODEL_NOW = 1;
    private const int TUTORIAL_REMODEL_END = 2;

    /// <summary>
    /// Ids for the promotional icon picked at random in Start; JumpObtenix reads iconObtenix to
    /// choose which link to open.
    /// </summary>
    private const int ICON_OBTENIX = 0;
    private const int ICON_AMASAN = 1;
    private const int ICON_HERABUNA = 2;
    private const int ICON_MAOUDARUI = 3;
    private const int ICON_KARAAGE = 4;
    private const int ICON_HIYOKOGOURMET = 5;
    private const int ICON_FSJHAGASHI = 6;

    /// <summary>
    /// Local positions an item passes through on its way into a car. Both x values are multiplied
    /// by rotSymbol, -1 for the left car and +1 for the right, so the same constants serve both
    /// sides: the left path enters at (-240, -210) and leaves at (-540, -210).
    /// </summary>
    private const float IN_POS_X = 240f;
    private const float IN_POS_Y = -210f;

    private const float OUT_POS_X = 540f;
    private const float OUT_POS_Y = -210f;

    private const int AD_REDUCE = 5;

    /// <summary>
    /// ready plays the start telop and then switches to play; play is the main loop; pause and
    /// pauseDetail stop the conveyor and all tweens; feverReady runs the fever intro; end runs the
    /// closing sequence; moveEpiStory waits for the animations to finish before handing control to
    /// MainManager.
    /// </summary>
    [HideInInspector]
    public enum Mode
    {
        ready, play, pause, end, feverReady, pauseDetail, moveEpiStory
    }

    /// <summary>
    /// Input phase for one frame as classified by Touch. other means no button is held and no
    /// tracked finger is down, and then nothing is dispatched.
    /// </summary>
    private enum Tap
    {
        down, up, other, swipe,
    }

    private static Area instance;
    /// <summary>
    /// Looked up from the scene object named Area on first access and reused afterwards. If no such
    /// object exists yet, GameObject.Find returns null and the GetComponent call throws.
    /// </summary>
    public static Area Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("Area").GetComponent<Area>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Current state of Update's state machine. Change it only through SetMode so that count is
    /// reset along with it.
    /// </summary>
    private Mode mode;
    /// <summary>
    /// Frames since the last SetMode, incremented once at the end of Update. A value of 0 marks the
    /// first pass through the new mode's branch, where each mode runs its one-time setup.
    /// </summary>
    private int count;

    /// <summary>
    /// Run of consecutive correct sorts, capped at 999. A wrong flick resets it to 0 and tapping a
    /// special item adds 1. It scales payouts through GetMultiBonusMoney and is saved and restored
    /// under the combo key.
    /// </summary>
    [HideInInspector]
    public int combo = 0;

    private MainManager mm;
    private ResourceSprite rs;

    private Conveyor conveyor;
    /// <summary>
    /// Item currently held by the pointer. Press sets it for an ordinary item hit by the ray;
    /// Release, a completed flick and SetDetail clear it.
    /// </summary>
    private Baggage bringBaggage;
    /// <summary>
    /// Conveyor meter at which the next item spawns. The play loop spawns once the meter passes it
    /// and then calls SetNextBaggageMeter to move it forward; SetText shows the distance left in
    /// the speech bubble.
    /// </summary>
    private float nextBaggageMeter;
    /// <summary>
    /// Set once the next spawn has been pinned just before the goal. From then on
    /// SetNextBaggageMeter returns at once, and the next spawn is the chapter's clear item.
    /// </summary>
    private bool lastBaggageFlag;
    /// <summary>
    /// Set when the clear item has spawned. It stops all further spawns and makes SetText hide the
    /// next-spawn digits.
    /// </summary>
    private bool endBaggageFlag = false;

    /// <summary>
    /// The two sorting targets. SetCar assigns their ids and colors, IsSorting tests an item
    /// against one of them, and OnMiddleValue receives one of them with the flight result.
    /// </summary>
    private Car leftCar;
    private Car rightCar;

    /// <summary>
    /// Hit effects for the left and right car. OnMiddleValue moves one to the item and sets it to
    /// ok or ng.
    /// </summary>
    private Eff leftEff;
    private Eff rightEff;

    [HideInInspector]
    public Banner banner;

    /// <summary>
    /// Whether the money on hand covers the next level of each upgrade. They are recomputed every
    /// play frame; SetText uses them to show the LevelUp markers, and SetTutorial uses them to
    /// start the remodel tutorial.
    /// </summary>
    private bool buyMotorLevelFlag = false;
    private bool buyOilLevelFlag = false;
    private bool buyCageLevelFlag = false;

    /// <summary>
    /// Fever seconds left; any value above 0 means fever is active. It is set from feverReadyTime
    /// when the fever intro starts, counted down in play, saved by S, and reduced by the time away
    /// in AD.
    /// </summary>
    [HideInInspector]
    public float feverTime = 0f;
    /// <summary>
    /// Number of fever-flagged items still in play. It goes up when an item spawns during fever and
    /// down when such an item is flicked or opened. The fever cars stay until both this and
    /// feverTime are 0.
    /// </summary>
    [HideInInspector]
    public int feverBaggageCount = 0;
    /// <summary>
    /// True while the cars hold their fever assignment; SetCar reads it to choose fever or normal
    /// cars.
    /// </summary>
    [HideInInspector]
    public bool feverCarFlag = false;
    /// <summary>
    /// Timer and frame counters for the fever HUD animation in SetTextFever. Every 0.3 s the fever
    /// image advances one frame and the background pair alternates.
    /// </summary>
    private float feverImageTime = 0f;
    private int feverImagePart = 0;
    private int feverImageBackPart = 0;
    /// <summary>
    /// A pending request to enter fever, set by FeverStart or by AD when saved fever time remains,
    /// with feverReadyTime holding the duration to use. The feverReady setup consumes and clears
    /// it.
    /// </summary>
    private bool feverReadyFlag = false;
    private float feverReadyTime = 0f;
    /// <summary>
    /// Remaining fever seconds below which new spawns become special items. SetFeverSpeed sets it
    /// to 0.3, 0.4 or 0.5 for the high, middle and low fever speeds.
    /// </summary>
    private float feverSpecialLastTime;
    
    /// <summary>
    /// One of the END_TYPE values; Start resets it to NONE and DeleteDetail reads it.
    /// </summary>
    private int endType;

    /// <summary>
    /// Fever speed drawn by SetFeverSpeed from the chapter's weighted table each time a fever
    /// starts.
    /// </summary>
    [HideInInspector]
    public float feverSpeed;

    /// <summary>
    /// One of the POSTING_SHARE values. Start loads it, and it is saved whenever SetDetail or
    /// SetLottyBanner changes it.
    /// </summary>
    [HideInInspector]
    public int postingShare = 0;

    /// <summary>
    /// One of the SEPARATE values, set by SetCar alongside the car pair so that spawns match the
    /// cars.
    /// </summary>
    private int separateId;

    /// <summary>
    /// Pool of ten combo popups made once in Start. SetBonus takes them in turn, using comboNum as
    /// the index and wrapping to 0 after the last one.
    /// </summary>
    private List<Combo> comboList;
    private int comboNum = 0;

    /// <summary>
    /// Chapter parameters loaded by SetGoalMeter. goalMeter is the meter where the stage ends,
    /// interval is the base spacing between spawns, and specialPer is the percent chance of a
    /// special spawn outside fever.
    /// </summary>
    private float goalMeter;
    private float interval;
    private float specialPer;

    private GameObject popObj;
    private GameObject motorObj;
    private GameObject oilObj;
    private GameObject cageObj;

    private Image meterBarOnImage;
    private Image powerMotorLevelUpImage;
    private Image powerOilLevelUpImage;
    private Image powerCageLevelUpImage;

    /// <summary>
    /// Digit widgets for the remaining distance (6 digits), money (9), speed (3) and next-spawn
    /// distance (4). Index 0 is the leftmost digit; SetText fills them from zero-padded strings and
    /// hides the leading zeros.
    /// </summary>
    private GameObject[] remainMeterNumObjList;
    private Image[] remainMeterNumImageList;
    private GameObject[] remainMeterCommaObjList;

    private GameObject[] moneyNumObjList;
    private Image[] moneyNumImageList;
    private GameObject[] moneyCommaObjList;

    private GameObject[] speedNumObjList;
    private Image[] speedNumImageList;

    /// <summary>
    /// backgroundImage_1 sits on the UI_Under canvas and backgroundImage_2 on UI_Back. In each
    /// sprite pair below, the a image goes to the first and the b image to the second.
    /// </summary>
    private Image backgroundImage_1;
    private Image backgroundImage_2;

    private Sprite bg_normal_a;
    private Sprite bg_normal_b;

    /// <summary>
    /// Fever background sprites. They are loaded when fever starts and set to null when it ends, so
    /// they are only referenced during fever.
    /// </summary>
    private Sprite bg_fever_1_a;
    private Sprite bg_fever_1_b;
    private Sprite bg_fever_2_a;
    private Sprite bg_fever_2_b;

    private GameObject[] nextMeterNumObjList;
    private Image[] nextMeterNumImageList;
    private GameObject[] nextMeterCommaObjList;
    private GameObject nextMeterMObj;

    private GameObject remainingMeterObj;
    /// <summary>
    /// fukidashi shows the distance to the next spawn, fukidashiStop replaces it while the conveyor
    /// is stopped, and feverTimeObj shows the fever countdown. SetTower and SetTextFeverInit switch
    /// between them.
    /// </summary>
    private GameObject fukidashi;
    private GameObject fukidashiStop;
    private GameObject feverTimeObj;
    private Image fukidashiStopBackImage;
    private Image[] feverTimeImageNumList;
    private GameObject readyObj;
    private GameObject telopObj;
    private GameObject detail;
    /// <summary>
    /// Container graphics that OnCompleteVessel pulses while the drop area is full.
    /// </summary>
    private GameObject vesselObj;
    private GameObject vesselFrontObj;
    [HideInInspector]
    public Image piyotaImage;
    [HideInInspector]
    public Image lightImage;
    [HideInInspector]
    public Image sweatImage;
    /// <summary>
    /// Frame counters and timer for the stage side animations advanced in SetStage.
    /// </summary>
    private Image stageLeftImage;
    private Image stageRightImage;
    private int stageLeftNum = 0;
    private int stageRightNum = 0;
    private float stageTime = 0f;

    //抽選
    private DateTime lotterySaleLastTime;
    /// <summary>
    /// Lottery state for the timed banners. The LastTime values record when each banner type was
    /// last chosen and limit how often it can return. The OpenNum values are 0 for idle, 1 for
    /// requested and 2 for on screen. The RestInMinuteTime values hold a shown banner's minutes
    /// left and are saved, so a banner still running when the stage closed is shown again on the
    /// next load.
    /// </summary>
    private DateTime lotteryReviewLastTime;
    private DateTime lotteryAdverLastTime;
    private DateTime lotteryWarpLastTime;
    private int saleOpenNum = 0;
    private int saleLeaderOpenNum = 0;
    private int reviewOpenNum = 0;
    private int adverOpenNum = 0;
    private int warpOpenNum = 0;
    private float lotterySaleRestInMinuteTime = 0f;
    private float lotterySaleLeaderRestInMinuteTime = 0f;
    private float lotteryReviewRestInMinuteTime = 0f;
    private float lotteryAdverRestInMinuteTime = 0f;
    private float lotteryWarpRestInMinuteTime = 0f;

    //チュートリアル
    private int tutorialFlickBaggage;
    /// <summary>
    /// Progress of the five tutorials; S_Tutorial saves all five whenever one of them finishes.
    /// </summary>
    private int tutorialFlick;
    private int tutorialCage;
    private int tutorialFever;
    private int tutorialRemodel;
    /// <summary>
    /// Hint panel and arrow for the flick tutorial. The arrow is reparented onto the item it points
    /// at and moved back under UI/Tutorial when the hint ends.
    /// </summary>
    private GameObject tutorialFlickBaggageObj;
    private GameObject tutorialFlickBaggageYajirushiObj;
    private Baggage keepTutorialFlickBaggage;
    /// <summary>
    /// Correct flicks made while the flick tutorial is showing; the tutorial ends at the second
    /// one.
    /// </summary>
    private int tutorialFlickNum = 0;

    //コレクション
    [HideInInspector]
    public bool isReview = false;
    /// <summary>
    /// Whole meter last used as a save point; the play loop saves each time the meter reaches
    /// sPoint + 1.
    /// </summary>
    private int sPoint = 0;
    /// <summary>
    /// Request for a save on the next play frame; OnCompleteValue sets it after each finished sort.
    /// </summary>
    [HideInInspector]
    public bool sFlag = false;
    /// <summary>
    /// Owned count per collection item, indexed like SettingData.collectionGoodsList and loaded
    /// from the item keys; missing keys read as 0.
    /// </summary>
    private List<int> itemNumList;
    /// <summary>
    /// True while a special item with that index is on the conveyor or in the drop area, so
    /// GetConditionsSpecialId does not spawn it twice. SetDetail clears it when the item is opened.
    /// </summary>
    [HideInInspector]
    public List<bool> itemStageInList;
    /// <summary>
    /// Condition flags for two special items. itemCombo200 is set once combo reaches 150;
    /// itemSpeed200 is set after 200 seconds in a row at a conveyor speed of 2 or more.
    /// </summary>
    private bool itemCombo200 = false;
    private bool itemSpeed200 = false;
    private float itemSpeed200Time = 0f;
    /// <summary>
    /// Per-monster success counts for red and blue items, indexed by item id. separateSuccessNum is
    /// the sum of both lists, and item 22's condition needs that sum to reach 3000.
    /// </summary>
    private List<int> monsterFireSubjugationList;
    private List<int> monsterWaterSubjugationList;
    private int separateSuccessNum;

    //広告
    [HideInInspector]
    public DateTime bannerNoActiveStartTime;
    /// <summary>
    /// bannerNoPushStartTime is when the current banner appeared and drives its countdown.
    /// bannerNoActiveStartTime above is when the last banner closed or a fever was requested, and
    /// SetLottyBanner waits 3 minutes after it before drawing a new banner.
    /// </summary>
    [HideInInspector]
    public DateTime bannerNoPushStartTime;

    /// <summary>
    /// Output of SetBaggageDataList: index 0 is the item id and index 1 its color.
    /// </summary>
    private List<int> baggageDataList = new List<int>(2) { 0, 0 };

    /// <summary>
    /// Which promotional icon Start showed, one of the ICON values.
    /// </summary>
    private int iconObtenix;

    /// <summary>
    /// Seconds since the current timed sequence began, and its phase: 0 before the drop area is
    /// auto-sorted and 1 after.
    /// </summary>
    private float time = 0f;
    private int timePat = 0;

    /// <summary>
    /// Finger tracked by Touch, or null when no finger is down. swipeScreenPosition is the pointer
    /// position from the previous Press or Swipe and is the base for the next swipe delta.
    /// </summary>
    private int? touchId = null;
    private Vector3 swipeScreenPosition = Vector3.zero;

    /// <summary>
    /// Ordinary items flying into a car, each removed by OnCompleteValue. specialBaggageList holds
    /// special items waiting to open. Both lists must be empty before fever starts, before the
    /// fever intro ends and before the stage hands over to the story.
    /// </summary>
    private List<Baggage> baggageAnimationList = new List<Baggage>();
    private List<Baggage> specialBaggageList = new List<Baggage>();

    /// <summary>
    /// Car ids and colors saved by SetCar, so SetCarFeverReady can flash between the fever pair and
    /// the normal pair and then restore the fever pair.
    /// </summary>
    private int leftCarId;
    private int rightCarId;
    private int leftCarColor;
    private int rightCarColor;
    private bool carReadyOn;
    private float carReadyTime;

    /// <summary>
    /// Special item playing its opening animation in pauseDetail. speAnimBaggage is one tapped on
    /// the conveyor, a SpriteRenderer that drifts toward the camera; speAnimBaggage2 is one taken
    /// from the drop area, a UI Image that grows. Either one being set sends play into pauseDetail.
    /// </summary>
    private Baggage speAnimBaggage;
    private Baggage speAnimBaggage2;

    // Use this for initialization
    private void Start()
    {
        // Caches the singletons that all the code below depends on, so this must run first.
        mm = MainManager.Instance;
        rs = ResourceSprite.Instance;

        // UI and UI_Move render through the main camera, and the two back canvases through the
        // orthographic sub cameras.
        transform.parent.FindChild("UI").GetComponent<Canvas>().worldCamera = mm.mainCamera;
        transform.parent.FindChild("UI_Move").GetComponent<Canvas>().worldCamera = mm.mainCamera;

        transform.parent.FindChild("UI_Back").GetComponent<Canvas>().worldCamera = mm.subOrthCamera;
        transform.parent.FindChild("UI_Under").GetComponent<Canvas>().worldCamera = mm.subOrth2Camera;

        conveyor = transform.FindChild("Conveyor").GetComponent<Conveyor>();
        leftCar = transform.parent.FindChild("UI_Back/Car/LeftCar").GetComponent<Car>();
        rightCar = transform.parent.FindChild("UI_Back/Car/RightCar").GetComponent<Car>();

        leftEff = transform.parent.FindChild("UI_Move/Effect/LeftEff(Image)").GetComponent<Eff>();
        rightEff = transform.parent.FindChild("UI_Move/Effect/RightEff(Image)").GetComponent<Eff>();

        banner = transform.parent.FindChild("UI_Move/Banner").GetComponent<Banner>();

        // Shows the chapter as chapter + 1. Chapter 9 needs two digits, so both images are nudged,
        // shrunk to 0.9 and set to 1 and 0. Other chapters hide the tens image, so chapter 0 shows
        // a single 1.
        if (mm.chapter == 9)
        {
            transform.parent.FindChild("UI/Icon/Chapter/Num1(Image)").localPosition += new Vector3(-18, 0);
            transform.parent.FindChild("UI/Icon/Chapter/Num0(Image)").localPosition += new Vector3(8, 0);

            transform.parent.FindChild("UI/Icon/Chapter/Num1(Image)").localScale = Vector3.one * 0.9f;
            transform.parent.FindChild("UI/Icon/Chapter/Num0(Image)").localScale = Vector3.one * 0.9f;

            transform.parent.FindChild("UI/Icon/Chapter/Num1(Image)").GetComponent<Image>().sprite = rs.numList[1];
            transform.parent.FindChild("UI/Icon/Chapter/Num0(Image)").GetComponent<Image>().sprite = rs.numList[0];
        }
        else
        {
            transform.parent.FindChild("UI/Icon/Chapter/Num1(Image)").gameObject.SetActive(false);
            transform.parent.FindChild("UI/Icon/Chapter/Num0(Image)").GetComponent<Image>().sprite = rs.numList[mm.chapter + 1];
        }

        // Builds the combo popup pool once; the popups start hidden under UI_Move/Combo, and
        // SetBonus reuses them.
        comboList = new List<Combo>();
        GameObject obj = (GameObject)Resources.Load("Prefab/Game/Combo");
        for (int i = 0; i < 10; i++)
        {
            GameObject go = Instantiate(obj);
            go.transform.SetParent(transform.parent.FindChild("UI_Move/Combo"));
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.GetComponent<Combo>().Init();
            go.SetActive(false);
            comboList.Add(go.GetComponent<Combo>());
        }

        itemNumList = new List<int>();
        itemStageInList = new List<bool>();
        for (int i = 0; i < SettingData.collectionGoodsList.Length; i++)
        {
            itemNumList.Add(PlayerPrefs.GetInt("item" + i));
            itemStageInList.Add(false);
        }

        // Loads both per-monster counts. separateSuccessNum reads the same keys again and ends as
        // the total of both lists.
        monsterFireSubjugationList = new List<int>();
        monsterWaterSubjugationList = new List<int>();
        for (int i = 0; i < SettingData.collectionMonsterList.Count; i++)
        {
            int num = PlayerPrefs.GetInt("monsterFireSubjugation" + i);
            monsterFireSubjugationList.Add(num);

            num = PlayerPrefs.GetInt("monsterWaterSubjugation" + i);
            monsterWaterSubjugationList.Add(num);

            separateSuccessNum += PlayerPrefs.GetInt("monsterFireSubjugation" + i);
            separateSuccessNum += PlayerPrefs.GetInt("monsterWaterSubjugation" + i);
        }

        iTween.ValueTo(gameObject, iTween.Hash(
           "from", 0,
           "to", 10,
           "onupdate", "UpdateHandler"
        ));

        // The lookups below cache widgets, so per-frame code does not have to search the
        // hierarchy.
        popObj = transform.parent.FindChild("UI/Popup").gameObject;
        motorObj = transform.parent.FindChild("UI/Popup/Motor").gameObject;
        oilObj = transform.parent.FindChild("UI/Popup/Oil").gameObject;
        cageObj = transform.parent.FindChild("UI/Popup/Cage").gameObject;

        meterBarOnImage = transform.parent.FindChild("UI/Icon/Chapter/MeterBar/On").GetComponent<Image>();
        powerMotorLevelUpImage = transform.parent.FindChild("UI/Powerup/Motor/LevelUp").GetComponent<Image>();
        powerOilLevelUpImage = transform.parent.FindChild("UI/Powerup/Oil/LevelUp").GetComponent<Image>();
        powerCageLevelUpImage = transform.parent.FindChild("UI/Powerup/Cage/LevelUp").GetComponent<Image>();

        remainMeterNumObjList = new GameObject[6]{
            transform.parent.FindChild("UI/Icon/Chapter/Num0").gameObject,
            transform.parent.FindChild("UI/Icon/Chapter/Num1").gameObject,
            transform.parent.FindChild("UI/Icon/Chapter/Num2").gameObject,
            transform.parent.FindChild("UI/Icon/Chapter/Num3").gameObject,
            transform.parent.FindChild("UI/Icon/Chapter/Num4").gameObject,
            transform.parent.FindChild("UI/Icon/Chapter/Num5").gameObject
        };

        remainMeterNumImageList = new Image[6]{
             transform.parent.FindChild("UI/Icon/Chapter/Num0").GetComponent<Image>(),
             transform.parent.FindChild("UI/Icon/Chapter/Num1").GetComponent<Image>(),
             transform.parent.FindChild("UI/Icon/Chapter/Num2").GetComponent<Image>(),
             transform.parent.FindChild("UI/Icon/Chapter/Num3").GetComponent<Image>(),
             transform.parent.FindChild("UI/Icon/Chapter/Num4").GetComponent<Image>(),
             transform.parent.FindChild("UI/Icon/Chapter/Num5").GetComponent<Image>()
        };

        remainMeterCommaObjList = new GameObject[1]{
             transform.parent.FindChild("UI/Icon/Chapter/Comma0").gameObject
        };

        moneyNumObjList = new GameObject[9]{
            transform.parent.FindChild("UI/Icon/Money/Num0").gameObject,
            transform.parent.FindChild("UI/Icon/Money/Num1").gameObject,
            transform.parent.FindChild("UI/Icon/Money/Num2").gameObject,
            transform.parent.FindChild("UI/Icon/Money/Num3").gameObject,
            transform.parent.FindChild("UI/Icon/Money/Num4").gameObject,
            transform.parent.FindChild("UI/Icon/Money/Num5").gameObject,
            transform.parent.FindChild("UI/Icon/Money/Num6").gameObject,
            transform.parent.FindChild("UI/Icon/Money/Num7").gameObject,
            transform.parent.FindChild("UI/Icon/Money/Num8").gameObject
        };

        moneyNumImageList = new Image[9]{
            transform.parent.FindChild("UI/Icon/Money/Num0").GetComponent<Image>(),
            transform.parent.FindChild("UI/Icon/Money/Num1").GetComponent<Image>(),
            transform.parent.FindChild("UI/Icon/Money/Num2").GetComponent<Image>(),
            transform.parent.FindChild("UI/Icon/Money/Num3").GetComponent<Image>(),
            transform.parent.FindChild("UI/Icon/Money/Num4").GetComponent<Image>(),
            transform.parent.FindChild("UI/Icon/Money/Num5").GetComponent<Image>(),
            transform.parent.FindChild("UI/Icon/Money/Num6").GetComponent<Image>(),
            transform.parent.FindChild("UI/Icon/Money/Num7").GetComponent<Image>(),
            transform.parent.FindChild("UI/Icon/Money/Num8").GetComponent<Image>()
        };

        moneyCommaObjList = new GameObject[2]{
            transform.parent.FindChild("UI/Icon/Money/Comma0").gameObject,
            transform.parent.FindChild("UI/Icon/Money/Comma1").gameObject
        };

        speedNumObjList = new GameObject[3]{
            transform.parent.FindChild("UI/Icon/Speed/Num0").gameObject,
            transform.parent.FindChild("UI/Icon/Speed/Num1").gameObject,
            transform.parent.FindChild("UI/Icon/Speed/Num2").gameObject
        };

        speedNumImageList = new Image[3]{
            transform.parent.FindChild("UI/Icon/Speed/Num0").GetComponent<Image>(),
            transform.parent.FindChild("UI/Icon/Speed/Num1").GetComponent<Image>(),
            transform.parent.FindChild("UI/Icon/Speed/Num2").GetComponent<Image>()
        };

        backgroundImage_1 = transform.parent.FindChild("UI_Under/Background").GetComponent<Image>();
        backgroundImage_2 = transform.parent.FindChild("UI_Back/Background").GetComponent<Image>();
        bg_normal_a = Resources.Load<Sprite>("Texture/BG_normal_a");
        bg_normal_b = Resources.Load<Sprite>("Texture/BG_normal_b");

        remainingMeterObj = transform.parent.FindChild("UI_Back/RemainingMeter").gameObject;
        fukidashi = remainingMeterObj.transform.FindChild("Fukidashi").gameObject;
        fukidashiStop = remainingMeterObj.transform.FindChild("FukidashiStop").gameObject;
        feverTimeObj = remainingMeterObj.transform.FindChild("FeverTime").gameObject;

        nextMeterNumObjList = new GameObject[4]{
            fukidashi.transform.FindChild("Num0").gameObject,
            fukidashi.transform.FindChild("Num1").gameObject,
            fukidashi.transform.FindChild("Num2").gameObject,
            fukidashi.transform.FindChild("Num3").gameObject
        };

        nextMeterNumImageList = new Image[4]{
            fukidashi.transform.FindChild("Num0").GetComponent<Image>(),
            fukidashi.transform.FindChild("Num1").GetComponent<Image>(),
            fukidashi.transform.FindChild("Num2").GetComponent<Image>(),
            fukidashi.transform.FindChild("Num3").GetComponent<Image>()
        };

        nextMeterCommaObjList = new GameObject[1]{
            remainingMeterObj.transform.FindChild("Fukidashi/Comma0").gameObject
        };

        nextMeterMObj = remainingMeterObj.transform.FindChild("Fukidashi/M").gameObject;

        fukidashiStopBackImage = fukidashiStop.transform.FindChild("Background").GetComponent<Image>();
        feverTimeImageNumList = new Image[4]{
            feverTimeObj.transform.FindChild("Num0(Image)").GetComponent<Image>(),
            feverTimeObj.transform.FindChild("Num1(Image)").GetComponent<Image>(),
            feverTimeObj.transform.FindChild("Num2(Image)").GetComponent<Image>(),
            feverTimeObj.transform.FindChild("Num3(Image)").GetComponent<Image>()
        };

        readyObj = transform.parent.FindChild("UI/Ready").gameObject;
        telopObj = transform.parent.FindChild("UI/Ready/Telop(Image)").gameObject;

        piyotaImage = remainingMeterObj.transform.FindChild("King/King(Image)").GetComponent<Image>();
        sweatImage = remainingMeterObj.transform.FindChild("King/King(Image)/Sweat(Image)").GetComponent<Image>();
        lightImage = remainingMeterObj.transform.FindChild("King/Light(Image)").GetComponent<Image>();

        detail = transform.parent.FindChild("UI/Detail").gameObject;
        // The share bubble bobs on a ping-pong loop. SetDetail resumes this tween because
        // pauseDetail pauses every tween.
        iTween.MoveTo(detail.transform.FindChild("Page/FukidashiShare").gameObject, iTween.Hash(
           "y", -810,
           "time", 1f,
           "looptype", iTween.LoopType.pingPong
        ));

        vesselObj = transform.parent.FindChild("UI_Move/Vessel(Image)").gameObject;
        vesselFrontObj = transform.parent.FindChild("UI_Move/VesselFront(Image)").gameObject;

        stageLeftImage = transform.parent.FindChild("UI_Back/Stage/LeftEff(Image)").GetComponent<Image>();
        stageRightImage = transform.parent.FindChild("UI_Back/Stage/RightEff(Image)").GetComponent<Image>();

        // The detail page is active at first and is hidden when ready begins.
        detail.SetActive(true);

        motorObj.SetActive(false);
        oilObj.SetActive(false);
        cageObj.SetActive(false);
        fukidashiStop.SetActive(false);
        readyObj.SetActive(false);

        // Starts in the normal look, then loads the chapter data. SetCar runs before AD because AD
        // calls SetBaggageDataList, which reads separateId and the cars.
        SetTextFeverInit(false);
        conveyor.SetKingFeverInit(false);

        SetGoalMeter();

        SetCar();
        AD();

        // These keys are read after AD because AD rewrites combo, nextBaggageMeter and lastBaggage
        // while catching up on the time away.
        combo = PlayerPrefs.GetInt("combo");
        nextBaggageMeter = PlayerPrefs.GetFloat("nextBaggageMeter");
        lastBaggageFlag = PlayerPrefs.GetInt("lastBaggage") == 1;
        isReview = PlayerPrefs.GetInt("isReview") == 1;
        postingShare = PlayerPrefs.GetInt("postingShare");

        //抽選
        DateTime saveInitTime = new DateTime(2015, 1, 1, 0, 0, 0);
        string saveTimeString = PlayerPrefs.GetString("lotterySaleLastTime");
        lotterySaleLastTime = (string.IsNullOrEmpty(saveTimeString)) ? saveInitTime : DateTime.Parse(saveTimeString);
        saveTimeString = PlayerPrefs.GetString("lotteryReviewLastTime");
        lotteryReviewLastTime = (string.IsNullOrEmpty(saveTimeString)) ? saveInitTime : DateTime.Parse(saveTimeString);
        saveTimeString = PlayerPrefs.GetString("lotteryAdverLastTime");
        lotteryAdverLastTime = (string.IsNullOrEmpty(saveTimeString)) ? saveInitTime : DateTime.Parse(saveTimeString);
        saveTimeString = PlayerPrefs.GetString("lotteryWarpLastTime");
        lotteryWarpLastTime = (string.IsNullOrEmpty(saveTimeString)) ? saveInitTime : DateTime.Parse(saveTimeString);
        lotterySaleRestInMinuteTime = PlayerPrefs.GetFloat("lotterySaleRestInMinuteTime");
        lotterySaleLeaderRestInMinuteTime = PlayerPrefs.GetFloat("lotterySaleLeaderRestInMinuteTime");
        lotteryReviewRestInMinuteTime = PlayerPrefs.GetFloat("lotteryReviewRestInMinuteTime");
        lotteryAdverRestInMinuteTime = PlayerPrefs.GetFloat("lotteryAdverRestInMinuteTime");
        lotteryWarpRestInMinuteTime = PlayerPrefs.GetFloat("lotteryWarpRestInMinuteTime");

        //チュートリアル
        if (mm.chapter >= 2)
        {
            PlayerPrefs.SetInt("tutorialFlickBaggage", TUTORIAL_FLICKBAGGAGE_END);
            PlayerPrefs.SetInt("tutorialFlick", TUTORIAL_FLICK_END);
            PlayerPrefs.SetInt("tutorialCage", TUTORIAL_CAGE_END);
            PlayerPrefs.SetInt("tutorialFever", TUTORIAL_FEVER_END);
            PlayerPrefs.SetInt("tutorialRemodel", TUTORIAL_REMODEL_END);
        }

        // Only a saved END survives; NONE and NOW both start as NONE.
        tutorialFlickBaggage = (PlayerPrefs.GetInt("tutorialFlickBaggage") == TUTORIAL_FLICKBAGGAGE_END) ? TUTORIAL_FLICKBAGGAGE_END : TUTORIAL_FLICKBAGGAGE_NONE;
        tutorialFlick = (PlayerPrefs.GetInt("tutorialFlick") == TUTORIAL_FLICK_END) ? TUTORIAL_FLICK_END : TUTORIAL_FLICK_NONE;
        tutorialCage = (PlayerPrefs.GetInt("tutorialCage") == TUTORIAL_CAGE_END) ? TUTORIAL_CAGE_END : TUTORIAL_CAGE_NONE;
        tutorialFever = (PlayerPrefs.GetInt("tutorialFever") == TUTORIAL_FEVER_END) ? TUTORIAL_FEVER_END : TUTORIAL_FEVER_NONE;
        tutorialRemodel = (PlayerPrefs.GetInt("tutorialRemodel") == TUTORIAL_REMODEL_END) ? TUTORIAL_REMODEL_END : TUTORIAL_REMODEL_NONE;

        //広告
        bannerNoActiveStartTime = saveInitTime;

        endType = END_TYPE_NONE;

        float pos;

        tutorialFlickBaggageObj = transform.parent.FindChild("UI/Tutorial/FlickBaggage").gameObject;
        tutorialFlickBaggageYajirushiObj = transform.parent.FindChild("UI/Tutorial/FlickBaggageYajirushi").gameObject;
        tutorialFlickBaggageObj.SetActive(false);
        tutorialFlickBaggageYajirushiObj.SetActive(false);

        // Each hint gets its looping bob and is then hidden; SetTutorial shows it when its
        // condition holds.
        pos = transform.parent.FindChild("UI/Tutorial/Cage").localPosition.y;
        iTween.MoveTo(transform.parent.FindChild("UI/Tutorial/Cage").gameObject, iTween.Hash(
            "y", pos + 50,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear,
            "looptype", iTween.LoopType.pingPong
        ));
        transform.parent.FindChild("UI/Tutorial/Cage").gameObject.SetActive(false);

        pos = transform.parent.FindChild("UI/Tutorial/FlickYajirushi").localPosition.y;
        iTween.MoveTo(transform.parent.FindChild("UI/Tutorial/FlickYajirushi").gameObject, iTween.Hash(
            "y", pos - 300,
            "time", 1f,
            "easetype", iTween.EaseType.linear,
            "looptype", iTween.LoopType.loop
        ));
        transform.parent.FindChild("UI/Tutorial/Flick").gameObject.SetActive(false);
        transform.parent.FindChild("UI/Tutorial/FlickYajirushi").gameObject.SetActive(false);

        pos = transform.parent.FindChild("UI/Tutorial/Fever").localPosition.y;
        iTween.MoveTo(transform.parent.FindChild("UI/Tutorial/Fever").gameObject, iTween.Hash(
            "y", pos + 50,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear,
            "looptype", iTween.LoopType.pingPong
        ));
        transform.parent.FindChild("UI/Tutorial/Fever").gameObject.SetActive(false);

        pos = transform.parent.FindChild("UI/Tutorial/Remodel").localPosition.y;
        iTween.MoveTo(transform.parent.FindChild("UI/Tutorial/Remodel").gameObject, iTween.Hash(
            "y", pos + 50,
            "time", 0.5f,
            "easetype", iTween.EaseType.linear,
            "looptype", iTween.LoopType.pingPong
        ));
        transform.parent.FindChild("UI/Tutorial/Remodel").gameObject.SetActive(false);

        // Random.Range with int bounds excludes the upper bound, so one of the seven icons is
        // chosen with equal odds.
        int rand = UnityEngine.Random.Range(0, 7);
        if (rand == 0)
        {
            iconObtenix = ICON_OBTENIX;
            transform.parent.FindChild("UI_Back/IconObtenix(Image)").GetComponent<Image>().sprite = rs.iconObtenix;
        }
        else if (rand == 1)
        {
            iconObtenix = ICON_AMASAN;
            transform.parent.FindChild("UI_Back/IconObtenix(Image)").GetComponent<Image>().sprite = rs.iconAmasan;
        }
        else if (rand == 2)
        {
            iconObtenix = ICON_HERABUNA;
            transform.parent.FindChild("UI_Back/IconObtenix(Image)").GetComponent<Image>().sprite = rs.iconHerabuna;
        }
        else if (rand == 3)
        {
            iconObtenix = ICON_MAOUDARUI;
            transform.parent.FindChild("UI_Back/IconObtenix(Image)").GetComponent<Image>().sprite = rs.iconMaoudarui;
        }
        else if (rand == 4)
        {
            iconObtenix = ICON_KARAAGE;
            transform.parent.FindChild("UI_Back/IconObtenix(Image)").GetComponent<Image>().sprite = rs.iconKaraage;
        }
        else if (rand == 5)
        {
            iconObtenix = ICON_HIYOKOGOURMET;
            transform.parent.FindChild("UI_Back/IconObtenix(Image)").GetComponent<Image>().sprite = rs.iconHiyokogourmet;
        }
        else if (rand == 6)
        {
            iconObtenix = ICON_FSJHAGASHI;
            transform.parent.FindChild("UI_Back/IconObtenix(Image)").GetComponent<Image>().sprite = rs.iconFsjhagashi;
        }

        // The shop and setting icons are shown and the third icon is hidden on each load.
        transform.parent.FindChild("UI/Icon/IconShop(Image)").gameObject.SetActive(true);
        transform.parent.FindChild("UI/Icon/IconSetting(Image)").gameObject.SetActive(true);
        transform.parent.FindChild("UI/Icon/IconSettingAmazon(Image)").gameObject.SetActive(false);

        // Start leaves the stage paused: the first pause pass stops the conveyor and all tweens,
        // and the stage stays paused until another mode is set.
        SetMode(Mode.pause);
    }

    // Update is called once per frame
    private void Update()
    {
        // When a branch sets setFrameFlag after SetMode, the loop checks the modes again in the
        // same frame, so the new mode's setup runs at once rather than a frame later. Branches are
        // checked in order, so a switch to a branch further down also runs in the same pass.
        bool setFrameFlag = false;
        do
        {
            setFrameFlag = false;

            if (mode == Mode.ready)
            {
                // Ready setup: halts the conveyor, takes the current whole meter as the save point
                // and hides the detail page.
                if (count == 0)
                {
                    time = 0;

                    conveyor.SetMode(Conveyor.Mode.none);

                    sPoint = Mathf.FloorToInt(conveyor.GetMeter());
                    detail.SetActive(false);

                    // A pending fever skips the start telop. The feverReady branch below runs in
                    // this same pass with count still 0.
                    if (feverReadyFlag)
                    {
                        SetMode(Mode.feverReady);
                    }
                    else
                    {
                        iTween.Stop(telopObj);

                        readyObj.SetActive(true);
                        telopObj.GetComponent<Image>().sprite = rs.telopStart;
                        telopObj.GetComponent<Image>().SetNativeSize();
                        // The telop enters from x 1080 and reaches the centre over 0.5 s after a
                        // 0.3 s delay; the second tween slides it out to -1080 starting at 1.8 s.
                        telopObj.transform.localPosition = new Vector3(1080f, -20f);
                        iTween.Defaults.easeType = iTween.EaseType.linear;
                        float time1 = 0.5f;
                        float delay1 = 0.3f;
                        float delay2 = 1.8f;
                        iTween.MoveTo(telopObj, iTween.Hash(
                            "position", new Vector3(0f, -20f),
                            "time", time1,
                            "delay", delay1
                        ));
                        iTween.MoveTo(telopObj, iTween.Hash(
                            "position", new Vector3(-1080f, -20f),
                            "time", time1,
                            "delay", delay2
                        ));

                        SoundManager.Instance.StopBGM();
                        SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_GAME);
                        SoundManager.Instance.PlaySE(SoundManager.se.JNG_GAME_START);
                    }

                    mm.SetVisibilityAdvertisingBanner(true);
                    mm.SetVisibilityAdvertisingIcon(false);
                    S();
                }

                // After 2.5 s the telop is gone and play begins; the play branch runs in this same
                // pass.
                time += Time.deltaTime;
                if (time >= 2.5f)
                {
                    readyObj.SetActive(false);

                    SetMode(Mode.play);
                }
            }

            if (mode == Mode.feverReady)
            {
                if (count == 0)
                {
                    // Fever intro setup: the conveyor stops, any banner is cleared, and the fever
                    // telop runs with the same timing as the start telop.
                    time = 0;
                    timePat = 0;

                    conveyor.SetMode(Conveyor.Mode.stop);

                    banner.None();

                    iTween.Stop(telopObj);

                    readyObj.SetActive(true);
                    telopObj.GetComponent<Image>().sprite = rs.telopFever;
                    telopObj.GetComponent<Image>().SetNativeSize();
                    telopObj.transform.localPosition = new Vector3(1080f, -20f, 0f);
                    iTween.Defaults.easeType = iTween.EaseType.linear;
                    float time1 = 0.5f;
                    float delay1 = 0.3f;
                    float delay2 = 1.8f;
                    iTween.MoveTo(telopObj, iTween.Hash(
                        "position", new Vector3(0f, -20f),
                        "time", time1,
                        "delay", delay1
                    ));
                    iTween.MoveTo(telopObj, iTween.Hash(
                        "position", new Vector3(-1080f, -20f),
                        "time", time1,
                        "delay", delay2
                    ));

                    feverReadyFlag = false;

                    // feverTime is set before SetNextBaggageMeter so the dense fever spacing
                    // applies to the first fever spawn, and feverCarFlag is set before SetCar so
                    // that fever cars are drawn.
                    feverTime = feverReadyTime;
                    feverBaggageCount = 0;

                    feverCarFlag = true;

                    feverImageTime = 0f;
                    feverImagePart = 0;
                    feverImageBackPart = 0;

                    SetNextBaggageMeter();

                    SetCar();
                    SetFeverSpeed();

                    SetTextFeverInit(true);
                    SetTextFever();

                    conveyor.SetKingFeverInit(true);
                    // carReadyOn starts true and is toggled every 0.2 s below, so the cars flash
                    // between the fever pair and the normal pair during the intro.
                    carReadyOn = true;
                    carReadyTime = 0f;

                    SoundManager.Instance.StopBGM();
                    // Plays one of three fever tracks with equal odds.
                    int rand = UnityEngine.Random.Range(0, 3);
                    if (rand == 0)
                    {
                        SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_FEVER_1);
                    }
                    else if (rand == 1)
                    {
                        SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_FEVER_2);
                    }
                    else if (rand == 2)
                    {
                        SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_FEVER_3);
                    }
                    
                    mm.SetVisibilityAdvertisingIcon(false);
                    S();
                }

                time += Time.deltaTime;

                // Half a second in, each item resting in the drop area is sorted automatically.
                // Special items are queued for opening; ordinary ones fly to the side chosen by
                // IsSorting against leftCar and are paid as successes.
                if (timePat == 0)
                {
                    if (time >= 0.5f)
                    {
                        timePat = 1;

                        for (int i = 0; i < conveyor.GetDropList().Count; i++)
                        {
                            Baggage bag = conveyor.GetDropList()[i];
                            if (bag != null)
                            {
                                // Items already flying or leaving have moved past STATE_DROP and
                                // are skipped, so no item is scheduled twice.
                                if (bag.toDropAnim != Baggage.STATE_DROP)
                                {
                                    continue;
                                }

                                if (bag.GetSpecial() != null)
                                {
                                    if (!specialBaggageList.Exists(((obj) => obj == bag)))
                                    {
                                        specialBaggageList.Add(bag);
                                    }
                                }
                                else
                                {
                                    // Tracked until OnCompleteValue removes it, so the intro
                                    // cannot end while the item is in the air.
                                    baggageAnimationList.Add(bag);

                                    bool flag = IsSorting(leftCar, bag);
                                    Car useCar = null;
                                    Eff useEff = null;
                                    int rotSymbol = -1;
                                    if (flag)
                                    {
                                        useCar = leftCar;
                                        useEff = leftEff;
                                        rotSymbol = -1;
                                    }
                                    else
                                    {
                                        useCar = rightCar;
                                        useEff = rightEff;
                                        rotSymbol = 1;
                                    }

                                    // The item follows a path from (150, -150) to the car entrance
                                    // over 0.3 s, then moves out to x 540 after a 0.3 s delay, all
                                    // mirrored by rotSymbol. OnMiddleValue fires when the second
                                    // move starts and OnCompleteValue when it ends.
                                    Vector3 pos0 = new Vector3(150 * rotSymbol, -150f);
                                    Vector3 pos1 = new Vector3(IN_POS_X * rotSymbol, IN_POS_Y);
                                    Vector3 pos2 = new Vector3(OUT_POS_X * rotSymbol, OUT_POS_Y);
                                    float delay1 = 0f;
                                    float time1 = 0.3f;
                                    float time2 = 0.3f;
                                    float delay2 = 0.3f;

                                    Vector3[] moveList = new Vector3[2];
                                    moveList[0] = pos0;
                                    moveList[1] = pos1;
                                    iTween.MoveTo(bag.gameObject, iTween.Hash(
                                        "path", moveList,
                                        "time", time1,
                                        "delay", delay1,
                                        "easetype", iTween.EaseType.linear
                                    ));

                                    // combo is copied into the hashtable now, so the payout uses
                                    // the combo at scheduling time. isCombo false means no combo
                                    // popup is shown.
                                    iTween.MoveTo(bag.gameObject, iTween.Hash(
                                        "position", pos2,
                                        "time", time2,
                                        "delay", delay2,
                                        "onstart", "OnMiddleValue",
                                        "onstarttarget", gameObject,
                                        "onstartparams", new Hashtable()
                                        {
                                            {"success", true},
                                            {"car", useCar},
                                            {"eff", useEff},
                                            {"baggage", bag},
                                            {"combo", combo},
                                            {"isCombo", false}
                                        },
                                        "oncomplete", "OnCompleteValue",
                                        "oncompletetarget", gameObject,
                                        "oncompleteparams", new Hashtable()
                                        {
                                            {"baggage", bag}
                                        }
                                    ));

                                    // Scales to 0.56 over 0.2 s and then back up to 0.8.
                                    iTween.ScaleTo(bag.gameObject, iTween.Hash(
                                        "scale", new Vector3(0.28f, 0.28f) * 2f,
                                        "time", 0.2f
                                    ));
                                    iTween.ScaleTo(bag.gameObject, iTween.Hash(
                                        "scale", new Vector3(0.4f, 0.4f) * 2f,
                                        "time", 0.2f,
                                        "delay", 0.2f
                                    ));

                                    // Marks the item as leaving so later scans skip it.
                                    bag.toDropAnim = Baggage.STATE_TO_LEAVE_FROM_FEVER;
                                }
                            }
                        }

                        // Opens the oldest queued special item only if no ordinary item is in the
                        // air; otherwise OnCompleteValue tries again later.
                        AppearDetail();
                    }
                }

                if (timePat == 1)
                {
                    // After 2.5 s, an opening special item takes over through pauseDetail.
                    // Otherwise the intro waits here until both lists are empty and then starts
                    // play.
                    if (time >= 2.5f)
                    {
                        if (speAnimBaggage || speAnimBaggage2)
                        {
                            SetMode(Mode.pauseDetail);
                        }
                        else
                        {
                            if (baggageAnimationList.Count == 0 && specialBaggageList.Count == 0)
                            {//フィーバー全ての流れ終了
                                readyObj.SetActive(false);

                                SetMode(Mode.play);
                            }
                        }
                    }
                }

                // Toggles the car display every 0.2 s. Subtracting 0.2 keeps the leftover time, so
                // the rhythm does not drift with frame time.
                carReadyTime += Time.deltaTime;
                if (carReadyTime >= 0.2f)
                {
                    carReadyTime -= 0.2f;

                    carReadyOn = !carReadyOn;
                    SetCarFeverReady(carReadyOn);
                }

                // If the intro has just ended, the fever cars are restored, so the flashing cannot
                // leave the normal pair showing.
                if(mode == Mode.play)
                {
                    SetCarFeverReady(true);
                }
            }

            if (mode == Mode.play)
            {
                // Play setup: the conveyor moves, tweens paused by pause or pauseDetail resume,
                // and the ready telop is hidden.
                if (count == 0)
                {
                    conveyor.SetMode(Conveyor.Mode.move);
                    iTween.Resume();
                    readyObj.SetActive(false);

                    mm.SetVisibilityAdvertisingIcon(true);
                }

                // A special item being opened always takes priority over the rest of the play
                // loop.
                if (speAnimBaggage || speAnimBaggage2)
                {
                    SetMode(Mode.pauseDetail);
                }
                else
                {
                    // While fever is pending, nothing else in play runs. Once the last flying item
                    // lands, the fever intro starts in this same frame through setFrameFlag.
                    if (feverReadyFlag)
                    {
                        if (baggageAnimationList.Count == 0 && specialBaggageList.Count == 0)
                        {//最後のバゲージアニメーションが終了なので勢いよくフィーバースタート
                            SetMode(Mode.feverReady);

                            setFrameFlag = true;
                        }
                    }
                    else
                    {
                        //feverTime
                        if (feverTime > 0f)
                        {
                            // Counts fever down. When it runs out, the normal look and music
                            // return, and the fever cars stay until feverBaggageCount also reaches
                            // 0.
                            feverTime -= Time.deltaTime;
                            if (feverTime <= 0f)
                            {
                                feverTime = 0f;

                                SetTextFeverInit(false);
                                conveyor.SetKingFeverInit(false);

                                SoundManager.Instance.StopBGM();
                                SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_GAME);
                            }
                            else
                            {
                                SetTextFever();
                            }
                        }

                        //feverCar
                        //feverTime==0かつfeverBaggageCount==0じゃないと、次のbagganeがフィーバーの扱い受ける
                        if (feverCarFlag && feverTime == 0f && feverBaggageCount == 0)
                        {
                            feverCarFlag = false;

                            SetCar();
                        }

                        // Spawns once the meter has passed the scheduled point, and never after
                        // the clear item.
                        if (!endBaggageFlag && conveyor.GetMeter() > nextBaggageMeter)
                        {
                            Baggage tmp;

                            if (lastBaggageFlag)
                            {
                                // The clear item is a BAGGAGE_30_ID item carrying the chapter's
                                // clearItemId as its special id.
                                int clearItemId = int.Parse(SettingData.chapterDataList[mm.chapter]["clearItemId"].ToString());
                                tmp = conveyor.MoveBaggage(GlobalData.BAGGAGE_30_ID, 1, clearItemId);
                                endBaggageFlag = true;
                            }
                            else
                            {
                                // Special items can spawn only after both flick tutorials are
                                // finished; before that, every spawn is ordinary.
                                if (tutorialFlickBaggage == TUTORIAL_FLICKBAGGAGE_END && tutorialFlick == TUTORIAL_FLICK_END)
                                {
                                    if (feverTime > 0f)
                                    {
                                        // During fever, specials appear only in its last moments:
                                        // with feverSpecialLastTime at 0.5, a spawn with 0.4 s
                                        // left is special. A condition item has priority;
                                        // otherwise a random other item is used.
                                        if (feverTime <= feverSpecialLastTime)
                                        {
                                            int tmpSpecialId = GetConditionsSpecialId();
                                            if (tmpSpecialId != -1)
                                            {
                                                tmp = conveyor.MoveBaggage(GlobalData.BAGGAGE_30_ID, 1, tmpSpecialId);
                                                // Marks the item as present, so the same condition
                                                // item is not offered again before it is opened.
                                                itemStageInList[tmpSpecialId] = true;
                                            }
                                            else
                                            {
                                                tmpSpecialId = GetConditionsOtherSpecialId();
                                                tmp = conveyor.MoveBaggage(GlobalData.BAGGAGE_30_ID, 1, tmpSpecialId);
                                                itemStageInList[tmpSpecialId] = true;
                                            }
                                        }
                                        else
                                        {
                                            // Earlier in fever, items come from
                                            // SetBaggageDataList, which follows the fever car
                                            // rules.
                                            SetBaggageDataList();
                                            tmp = conveyor.MoveBaggage(baggageDataList[0], baggageDataList[1]);
                                        }
                                    }
                                    else
                                    {
                                        // Outside fever a pending condition item always comes
                                        // first. Otherwise a roll of 0 to 999 that falls below
                                        // specialPer * 10 gives a random special, so specialPer
                                        // 2.5 means 25 chances in 1000.
                                        int tmpSpecialId = GetConditionsSpecialId();
                                        if (tmpSpecialId != -1)
                                        {
                                            tmp = conveyor.MoveBaggage(GlobalData.BAGGAGE_30_ID, 1, tmpSpecialId);
                                            itemStageInList[tmpSpecialId] = true;
                                        }
                                        else if (UnityEngine.Random.Range(0, 1000) < specialPer * 10f)
                                        {
                                            tmpSpecialId = GetConditionsOtherSpecialId();
                                            tmp = conveyor.MoveBaggage(GlobalData.BAGGAGE_30_ID, 1, tmpSpecialId);
                                            itemStageInList[tmpSpecialId] = true;
                                        }
                                        else
                                        {
                                            SetBaggageDataList();
                                            tmp = conveyor.MoveBaggage(baggageDataList[0], baggageDataList[1]);
                                        }
                                    }
                                }
                                else
                                {
                                    SetBaggageDataList();
                                    tmp = conveyor.MoveBaggage(baggageDataList[0], baggageDataList[1]);
                                }
                            }

                            //フィーバー中に出現したバゲージか、フィーバー時間が残っている場合はフィーバー用バゲージとする
                            if (feverTime > 0f)
                            {
                                tmp.fever = true;
                                feverBaggageCount++;
                            }

                            // Schedules the next spawn from the current meter.
                            SetNextBaggageMeter();

                        }

                        // Updates the next-spawn bubble and handles input. Input is read only in
                        // this branch, so taps in other modes do nothing.
                        SetTower();

                        Touch();

                        // The conveyor stops at the goal or when the drop area holds its maximum;
                        // when neither holds any longer, it restarts at its minimum speed.
                        if (conveyor.GetMeter() >= goalMeter)
                        {//終わり
                            conveyor.SetMode(Conveyor.Mode.stop);
                            conveyor.SetSpeedZero();
                        }
                        else if (conveyor.GetDropCount() >= conveyor.GetDropCountMax())
                        {//ゴンドラに落ちてる数がエキスが入るMAX
                            conveyor.SetMode(Conveyor.Mode.stop);
                            conveyor.SetSpeedZero();
                        }
                        else if (conveyor.GetMode() == Conveyor.Mode.stop)
                        {//conveyor.GetMode() == Conveyor.Mode.stopで、それ以外の条件は満たした、また動くように
                            conveyor.SetMode(Conveyor.Mode.move);
                            conveyor.SetSpeedToMinSpeed();
                        }

                        // A level index below the table length means a next level exists, so its
                        // price can be compared with the money on hand.
                        buyMotorLevelFlag = false;
                        if (conveyor.motorLevel < SettingData.motorLevelNeedMoneyList.Length)
                        {
                            buyMotorLevelFlag = (mm.money >= SettingData.motorLevelNeedMoneyList[conveyor.motorLevel]);
                        }

                        buyOilLevelFlag = false;
                        if (conveyor.oilLevel < SettingData.oilLevelNeedMoneyList.Length)
                        {
                            buyOilLevelFlag = (mm.money >= SettingData.oilLevelNeedMoneyList[conveyor.oilLevel]);
                        }

                        buyCageLevelFlag = false;
                        if (conveyor.cageLevel < SettingData.cageLevelNeedMoneyList.Length)
                        {
                            buyCageLevelFlag = (mm.money >= SettingData.cageLevelNeedMoneyList[conveyor.cageLevel]);
                        }

                        // Saves each time the meter crosses a new whole meter, for example at 4.0
                        // after a save at 3.
                        if (conveyor.GetMeter() >= sPoint + 1)
                        {
                            sPoint++;
                            sFlag = true;
                        }

                        // sFlag may also have been set by OnCompleteValue, so one save covers both
                        // causes.
                        if (sFlag)
                        {
                            sFlag = false;
                            S();
                        }

                        // Tracks 200 continuous seconds at speed 2 or more; dropping below that
                        // resets the timer. Once set, the flag stays for the rest of the stage.
                        if (itemSpeed200 == false)
                        {
                            if (conveyor.GetSpeed() >= 2f)
                            {
                                itemSpeed200Time += Time.deltaTime;
                                if (itemSpeed200Time >= 200f)
                                {
                                    itemSpeed200 = true;
                                }
                            }
                            else
                            {
                                itemSpeed200Time = 0f;
                            }
                        }

                        // The banner lottery, tutorials and stage animation run last, after this
                        // frame's spawns and state changes.
                        SetLottyBanner();

                        SetTutorial();

                        SetStage();
                    }
                }
            }

            if (mode == Mode.pause)
            {
                // Pause setup only. The mode stays until SetMode is called from outside, for
                // example by ClosePopup or DeleteDetail.
                if (count == 0)
                {
                    conveyor.SetMode(Conveyor.Mode.stop);

                    iTween.Pause();
                }
            }

            if (mode == Mode.pauseDetail)
            {
                // Stops the conveyor and every tween so the opening animation plays alone.
                if (count == 0)
                {
                    conveyor.SetMode(Conveyor.Mode.stop);

                    iTween.Pause();
                }

                if (speAnimBaggage != null)
                {
                    // Moves 2% of the remaining distance toward the sub perspective camera and
                    // lowers alpha by 0.02 per 1/60 s, so the fade lasts about 50 frames at 60
                    // fps.
                    Vector3 cameraPos = mm.subPersCamera.transform.position;
                    Vector3 baggagePos = speAnimBaggage.transform.position;
                    Vector3 subV = (cameraPos - baggagePos) * 0.02f;
                    speAnimBaggage.transform.position += subV * Time.deltaTime * 60f;

                    SpriteRenderer bagImage = speAnimBaggage.GetComponent<SpriteRenderer>();
                    bagImage.color = new Color(1f, 1f, 1f, bagImage.color.a - 0.02f * Time.deltaTime * 60f);

                    // Reparented each frame under DropUp at a high sibling index, so it draws
                    // above the other items.
                    speAnimBaggage.transform.SetParent(transform.parent.FindChild("UI_Move/DropUp"));
                    speAnimBaggage.transform.SetSiblingIndex(100);

                    // Once faded out, the item's special id opens the detail page. A fever item is
                    // uncounted, the item is destroyed and progress is saved. The mode stays
                    // pauseDetail until DeleteDetail chooses the next one.
                    if (bagImage.color.a <= 0f)
                    {
                        int index = int.Parse(speAnimBaggage.GetSpecial()["id"].ToString());
                        SetDetail(index);

                        if (speAnimBaggage.fever)
                        {
                            speAnimBaggage.fever = false;
                            feverBaggageCount--;
                        }

                        iTween.Stop(speAnimBaggage.gameObject);
                        conveyor.DestroyBaggage(speAnimBaggage);
                        speAnimBaggage = null;

                        S();
                    }
                }
                else if (speAnimBaggage2 != null)
                {
                    // Grows by 0.02 scale and fades by 0.02 alpha per 1/60 s.
                    speAnimBaggage2.transform.localScale += Vector3.one * 0.02f * Time.deltaTime * 60f;

                    Image bagImage = speAnimBaggage2.GetComponent<Image>();
                    bagImage.color = new Color(1f, 1f, 1f, bagImage.color.a - 0.02f * Time.deltaTime * 60f);

                    speAnimBaggage2.transform.SetParent(transform.parent.FindChild("UI_Move/DropUp"));
                    speAnimBaggage2.transform.SetSiblingIndex(100);

                    if (bagImage.color.a <= 0f)
                    {
                        int index = int.Parse(speAnimBaggage2.GetSpecial()["id"].ToString());
                        SetDetail(index);

                        iTween.Stop(speAnimBaggage2.gameObject);
                        conveyor.DestroyBaggage(speAnimBaggage2);
                        speAnimBaggage2 = null;

                        S();
                    }
                }
            }

            if (mode == Mode.end)
            {
                if (count == 0)
                {
                    // End setup. Tweens may still be paused from pauseDetail, so they resume
                    // first. The conveyor halts, the end telop slides in and stays, sounds stop
                    // and the end jingle plays.
                    iTween.Resume();

                    time = 0;
                    timePat = 0;

                    conveyor.SetMode(Conveyor.Mode.stop);
                    conveyor.SetSpeedZero();

                    iTween.Stop(telopObj);

                    readyObj.SetActive(true);
                    telopObj.GetComponent<Image>().sprite = rs.telopEnd;
                    telopObj.GetComponent<Image>().SetNativeSize();
                    telopObj.transform.localPosition = new Vector3(1080f, -20f, 0f);
                    iTween.Defaults.easeType = iTween.EaseType.linear;
                    float time1 = 0.5f;
                    float delay1 = 0.3f;
                    iTween.MoveTo(telopObj, iTween.Hash(
                        "position", new Vector3(0f, -20f),
                        "time", time1,
                        "delay", delay1
                    ));

                    SoundManager.Instance.StopBGM();
                    SoundManager.Instance.StopSE();
                    SoundManager.Instance.PlaySE(SoundManager.se.JNG_GAME_END);

                    mm.SetVisibilityAdvertisingIcon(false);
                    S();

                    // Stores round + 1 under the game key for this chapter.
                    PlayerPrefs.SetInt("game" + mm.chapter, mm.round + 1);
                }

                time += Time.deltaTime;

                if (timePat == 0)
                {
                    // After 0.5 s the drop area is auto-sorted as in the fever intro, so every
                    // resting item pays out before the stage closes.
                    if (time >= 0.5f)
                    {
                        timePat = 1;

                        for (int i = 0; i < conveyor.GetDropList().Count; i++)
                        {
                            Baggage bag = conveyor.GetDropList()[i];
                            if (bag != null)
                            {
                                if (bag.toDropAnim != Baggage.STATE_DROP)
                                {
                                    continue;
                                }

                                if (bag.GetSpecial() != null)
                                {
                                    if (!specialBaggageList.Exists(((obj) => obj == bag)))
                                    {
                                        specialBaggageList.Add(bag);
                                    }
                                }
                                else
                                {
                                    baggageAnimationList.Add(bag);

                                    bool flag = IsSorting(leftCar, bag);
                                    Car useCar = null;
                                    Eff useEff = null;
                                    int rotSymbol = -1;
                                    if (flag)
                                    {
                                        useCar = leftCar;
                                        useEff = leftEff;
                                        rotSymbol = -1;
                                    }
                                    else
                                    {
                                        useCar = rightCar;
                                        useEff = rightEff;
                                        rotSymbol = 1;
                                    }

                                    Vector3 pos0 = new Vector3(150 * rotSymbol, -150f);
                                    Vector3 pos1 = new Vector3(IN_POS_X * rotSymbol, IN_POS_Y);
                                    Vector3 pos2 = new Vector3(OUT_POS_X * rotSymbol, OUT_POS_Y);
                                    float delay1 = 0f;
                                    float time1 = 0.3f;
                                    float time2 = 0.3f;
                                    float delay2 = 0.3f;

                                    Vector3[] moveList = new Vector3[2];
                                    moveList[0] = pos0;
                                    moveList[1] = pos1;
                                    iTween.MoveTo(bag.gameObject, iTween.Hash(
                                        "path", moveList,
                                        "time", time1,
                                        "delay", delay1,
                                        "easetype", iTween.EaseType.linear
                                    ));

                                    iTween.MoveTo(bag.gameObject, iTween.Hash(
                                        "position", pos2,
                                        "time", time2,
                                        "delay", delay2,
                                        "onstart", "OnMiddleValue",
                                        "onstarttarget", gameObject,
                                        "onstartparams", new Hashtable()
                                        {
                                        {"success", true},
                                        {"car", useCar},
                                        {"eff", useEff},
                                        {"baggage", bag},
                                        {"combo", combo},
                                        {"isCombo", false}
                                        },
                                        "oncomplete", "OnCompleteValue",
                                        "oncompletetarget", gameObject,
                                        "oncompleteparams", new Hashtable()
                                        {
                                        {"baggage", bag}
                                        }
                                    ));

                                    iTween.ScaleTo(bag.gameObject, iTween.Hash(
                                        "scale", new Vector3(0.28f, 0.28f) * 2f,
                                        "time", 0.2f
                                    ));
                                    iTween.ScaleTo(bag.gameObject, iTween.Hash(
                                        "scale", new Vector3(0.4f, 0.4f) * 2f,
                                        "time", 0.2f,
                                        "delay", 0.2f
                                    ));

                                    bag.toDropAnim = Baggage.STATE_TO_LEAVE_FROM_FEVER;
                                }
                            }
                        }

                        AppearDetail();
                    }
                }

                if (timePat == 1)
                {
                    // Three seconds in, endType becomes TO_STORY, and moveEpiStory waits for the
                    // animations.
                    if (time >= 3f)
                    {
                        endType = END_TYPE_TO_STORY;
                        SetMode(Mode.moveEpiStory);
                    }
                }
            }

            if (mode == Mode.moveEpiStory)
            {
                // An opening special item runs first; DeleteDetail then returns here because
                // endType is TO_STORY.
                if (speAnimBaggage || speAnimBaggage2)
                {
                    SetMode(Mode.pauseDetail);
                    setFrameFlag = true;
                }
                else
                {
                    // Hands over to the story only when no item is in the air or waiting to open.
                    if (baggageAnimationList.Count == 0 && specialBaggageList.Count == 0 && mm.GetMode() != MainManager.Mode.epiStory)
                    {//ゲームが消えるまで毎フレーム呼ばれるので一度だけ
                        mm.SetMode(MainManager.Mode.epiStory);
                    }                   
                }
            }

        } while (setFrameFlag);

        // Advanced once per frame after all passes, so count stays 0 for every branch visited in
        // the frame a mode was set.
        count++;
    }
    /// <summary>
    /// Redraws the HUD after Update, so it shows this frame's meter, money and speed.
    /// </summary>
    private void LateUpdate()
    {
        SetText();
    }

    public Mode GetMode()
    {
        return mode;
    }

    /// <summary>
    /// Resetting count makes the new mode's branch run its setup on its next pass; calling this
    /// again with the same mode reruns that setup.
    /// </summary>
    public void SetMode(Mode mode)
    {
        this.mode = mode;
        count = 0;
    }

    /// <summary>
    /// Each number is zero-padded and walked from the left. setFlag turns true at the first nonzero
    /// digit and stays true, which hides leading zeros but keeps inner ones, and one fixed position
    /// is forced on so some digits always show. The meter bar fill is meter divided by goal.
    /// </summary>
    private void SetText()
    {
        //meterbar
        meterBarOnImage.fillAmount = conveyor.GetMeter() / goalMeter;

        powerMotorLevelUpImage.enabled = buyMotorLevelFlag;
        powerOilLevelUpImage.enabled = buyOilLevelFlag;
        powerCageLevelUpImage.enabled = buyCageLevelFlag;

        //chapter
        bool setFlag = false;

        // Remaining distance is shown in tenths: 12.34 left becomes 123, padded to 000123, and
        // only 123 shows. Position 4 is forced on, so under 1.0 left still shows two digits, such
        // as 05 for 0.5.
        float meter = Mathf.Max(0, goalMeter - conveyor.GetMeter());
        meter = Mathf.Floor(meter * 10f);
        string numStr = meter.ToString().PadLeft(6, '0');

        for (int i = 0; i < 6; i++)
        {
            string num = numStr.Substring(i, 1);
            if (num != "0")
            {
                setFlag = true;
            }
            else
            {
                if (i == 4)
                {
                    setFlag = true;
                }
            }

            if (setFlag != remainMeterNumObjList[i].activeSelf)
            {
                remainMeterNumObjList[i].SetActive(setFlag);
            }

            if (setFlag)
            {
                remainMeterNumImageList[i].sprite = rs.numList[int.Parse(num)];
            }
        }

        // Comma0 appears once the tenths value reaches 10000.
        remainMeterCommaObjList[0].SetActive((meter >= 10000f));

        setFlag = false;

        // Money 12345 pads to 000012345 and shows as 12345. The last position is forced on, so 0
        // shows as a single 0. Comma1 appears from 1000 and Comma0 from 1000000.
        string moneyStr = mm.money.ToString().PadLeft(9, '0');

        for (int i = 0; i < 9; i++)
        {
            string num = moneyStr.Substring(i, 1);
            if (num != "0")
            {
                setFlag = true;
            }
            else
            {
                if (i == 8)
                {
                    setFlag = true;
                }
            }

            if (setFlag != moneyNumObjList[i].activeSelf)
            {
                moneyNumObjList[i].SetActive(setFlag);
            }

            if (setFlag)
            {
                moneyNumImageList[i].sprite = rs.numList[int.Parse(num)];
            }
        }

        moneyCommaObjList[0].SetActive((mm.money >= 1000000));
        moneyCommaObjList[1].SetActive((mm.money >= 1000));

        setFlag = false;

        bool isMax = (conveyor.GetSpeed() == conveyor.GetSpeedMax());
        // Speed is shown in hundredths: 1.5 becomes 150, and 0.05 shows as 5.
        string speedStr = Mathf.Max(0, Mathf.Floor(conveyor.GetSpeed() * 100)).ToString().PadLeft(3, '0');

        for (int i = 0; i < 3; i++)
        {
            string num = speedStr.Substring(i, 1);
            if (num != "0")
            {
                setFlag = true;
            }
            else
            {
                if (i == 2)
                {
                    setFlag = true;
                }
            }

            if (setFlag != speedNumObjList[i].activeSelf)
            {
                speedNumObjList[i].SetActive(setFlag);
            }

            if (setFlag)
            {
                speedNumImageList[i].sprite = rs.speedNumList[int.Parse(num)];
            }
        }

        //tower
        setFlag = false;

        // Distance to the next spawn is shown in thousandths: 0.034 left becomes 34. After the
        // clear item has spawned, all of these digits, the comma and the unit are hidden.
        float nextMeter = Mathf.Max(0, nextBaggageMeter - conveyor.GetMeter());
        nextMeter = Mathf.Floor(nextMeter * 1000);
        string nextMeterStr = nextMeter.ToString().PadLeft(4, '0');

        for (int i = 0; i < 4; i++)
        {
            string num = nextMeterStr.Substring(i, 1);
            if (num != "0")
            {
                setFlag = true;
            }
            else
            {
                if (i == 3)
                {
                    setFlag = true;
                }
            }

            if (setFlag != nextMeterNumObjList[i].activeSelf)
            {
                nextMeterNumObjList[i].SetActive(setFlag);
            }

            if (setFlag)
            {
                nextMeterNumImageList[i].sprite = rs.nextNumList[int.Parse(num)];
            }
        }

        nextMeterCommaObjList[0].SetActive((nextMeter >= 1000));

        if (endBaggageFlag)
        {
            for (int i = 0; i < 4; i++)
            {
                nextMeterNumObjList[i].SetActive(false);
            }
            nextMeterCommaObjList[0].SetActive(false);
            nextMeterMObj.SetActive(false);
        }
    }

    /// <summary>
    /// Switches the HUD between the fever and normal looks. Entering fever loads the four fever
    /// backgrounds. Leaving fever sets them to null, so only the normal sprites stay referenced,
    /// and shows the next-spawn bubble again.
    /// </summary>
    private void SetTextFeverInit(bool isFever)
    {
        if (isFever)
        {
            //cache
            bg_fever_1_a = Resources.Load<Sprite>("Texture/BG_fever_1_a");
            bg_fever_1_b = Resources.Load<Sprite>("Texture/BG_fever_1_b");
            bg_fever_2_a = Resources.Load<Sprite>("Texture/BG_fever_2_a");
            bg_fever_2_b = Resources.Load<Sprite>("Texture/BG_fever_2_b");

            fukidashi.SetActive(false);
            fukidashiStop.SetActive(false);
            feverTimeObj.SetActive(true);

            backgroundImage_1.sprite = bg_fever_1_a;
            backgroundImage_2.sprite = bg_fever_1_b;

            remainingMeterObj.transform.FindChild("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/p_frame_fever");

            lightImage.gameObject.SetActive(true);
            transform.parent.FindChild("UI/FeverEff").gameObject.SetActive(true);
        }
        else
        {
            bg_fever_1_a = null;
            bg_fever_1_b = null;
            bg_fever_2_a = null;
            bg_fever_2_b = null;

            fukidashi.SetActive(true);
            fukidashiStop.SetActive(false);
            feverTimeObj.SetActive(false);

            backgroundImage_1.sprite = bg_normal_a;
            backgroundImage_2.sprite = bg_normal_b;

            remainingMeterObj.transform.FindChild("Background").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/p_frame_normal");

            lightImage.gameObject.SetActive(false);
            transform.parent.FindChild("UI/FeverEff").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the fever countdown as mm:ss: 75.4 s gives 01 and 15. Every 0.3 s the fever image, the
    /// background pair and the conveyor's piyota and light frames each advance by one, each
    /// wrapping at its list length.
    /// </summary>
    private void SetTextFever()
    {
        string minute = Mathf.Floor(feverTime / 60f).ToString().PadLeft(2, '0');
        string second = Mathf.Floor(feverTime % 60f).ToString().PadLeft(2, '0');
        feverTimeImageNumList[0].sprite = rs.numList[int.Parse(minute.Substring(0, 1))];
        feverTimeImageNumList[1].sprite = rs.numList[int.Parse(minute.Substring(1, 1))];
        feverTimeImageNumList[2].sprite = rs.numList[int.Parse(second.Substring(0, 1))];
        feverTimeImageNumList[3].sprite = rs.numList[int.Parse(second.Substring(1, 1))];

        feverImageTime += Time.deltaTime;
        if (feverImageTime >= 0.3f)
        {
            feverImageTime -= 0.3f;

            feverImagePart = (feverImagePart + 1) % rs.feverList.Length;
            feverTimeObj.transform.FindChild("Fever(Image)").GetComponent<Image>().sprite = rs.feverList[feverImagePart];

            feverImageBackPart = (feverImageBackPart + 1) % 2;
            if (feverImageBackPart == 0)
            {
                backgroundImage_1.sprite = bg_fever_1_a;
                backgroundImage_2.sprite = bg_fever_1_b;
            }
            else if (feverImageBackPart == 1)
            {
                backgroundImage_1.sprite = bg_fever_2_a;
                backgroundImage_2.sprite = bg_fever_2_b;
            }

            conveyor.piyotaFeverNum = (conveyor.piyotaFeverNum + 1) % rs.piyotaFeverList.Length;
            conveyor.lightNum = (conveyor.lightNum + 1) % rs.lightList.Length;
        }
    }

    /// <summary>
    /// On a phone this is the first touch, or zero when there is none; otherwise it is the mouse
    /// position.
    /// </summary>
    private Vector3 GetTouchPosition()
    {
        if (mm.IsSmartphone())
        {
            if (Input.touches.Length > 0)
            {
                return Input.touches[0].position;
            }
        }
        else
        {
            return Input.mousePosition;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Classifies this frame's input. On a phone the first touch's finger is remembered, and later
    /// frames act only while touches[0] is that finger. Moved and Stationary both count as swipe,
    /// so Swipe runs every frame a finger or mouse button is held. The finger is forgotten only
    /// when no touch remains.
    /// </summary>
    private void Touch()
    {
        Tap tap = Tap.other;

        if (mm.IsSmartphone())
        {
            if (Input.touches.Length > 0)
            {
                Touch touch = Input.touches[0];
                if (touchId == null)
                {
                    touchId = touch.fingerId;
                }
                if (touchId == touch.fingerId)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        tap = Tap.down;
                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        tap = Tap.up;
                    }
                    else if (touch.phase == TouchPhase.Canceled)
                    {
                        tap = Tap.up;
                    }
                    else if (touch.phase == TouchPhase.Moved)
                    {
                        tap = Tap.swipe;
                    }
                    else if (touch.phase == TouchPhase.Stationary)
                    {
                        tap = Tap.swipe;
                    }
                }
            }
            else
            {
                touchId = null;
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                tap = Tap.down;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                tap = Tap.up;
            }
            else if (Input.GetMouseButton(0))
            {
                tap = Tap.swipe;
            }
        }

        if (tap == Tap.down)
        {
            Press();
        }
        else if (tap == Tap.up)
        {
            Release();
        }
        else if (tap == Tap.swipe)
        {
            Swipe();
        }
    }

    /// <summary>
    /// Casts from the sub perspective camera. A special item that is hit opens at once through
    /// SetDetail1 and counts toward the combo; an ordinary item becomes the held item for Swipe.
    /// Nothing happens while an item is already held.
    /// </summary>
    private void Press()
    {
        Vector3 pos = GetTouchPosition();
        swipeScreenPosition = pos;

        if (!bringBaggage)
        {//掴んでいなかったら
            RaycastHit hit;
            hit = new RaycastHit();

            Ray ray = mm.subPersCamera.ScreenPointToRay(pos);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.name.IndexOf("Baggage") != -1)
                {
                    Baggage bag = hit.collider.GetComponent<Baggage>();

                    if (bag.GetSpecial() != null)
                    {
                        SetDetail1(bag);

                        combo++;
                        if (combo > 999)
                        {
                            combo = 999;
                        }

                        if (combo >= 150)
                        {
                            itemCombo200 = true;
                        }
                    }
                    else
                    {
                        bringBaggage = bag;
                    }

                    return;
                }
            }
        }
    }

    /// <summary>
    /// Lifting the finger drops the held item without sorting it.
    /// </summary>
    private void Release()
    {
        bringBaggage = null;
    }

    /// <summary>
    /// Uses the movement since the previous frame, converted into main-camera world units despite
    /// the variable's name. With an item held, a horizontal move of more than 0.2 units in one
    /// frame flicks it; with none held, the path just moved along sweeps resting items out of the
    /// drop area.
    /// </summary>
    private void Swipe()
    {
        Vector3 oldScreenPosition = swipeScreenPosition;
        swipeScreenPosition = GetTouchPosition();
        Vector3 diffScreenPosition = mm.mainCamera.ScreenToWorldPoint(swipeScreenPosition) - mm.mainCamera.ScreenToWorldPoint(oldScreenPosition);

        if (bringBaggage)
        {//掴んでいたら
            // Only an item still riding the conveyor can be flicked.
            if (bringBaggage.toDropAnim != Baggage.STATE_MOVE)
            {
                return;
            }

            bool setFlag = false;
            bool checkFlag = false;
            bool setSymbol = false;
            Vector3 touchWorldPos = mm.mainCamera.ScreenToWorldPoint(GetTouchPosition());
            // Right flick. When the right car is CAR_52_ATE, which takes anything, the flick
            // counts only if the item does not belong to the left car. Otherwise it counts if the
            // item belongs to the right car, or if it belongs to neither car and the left car is
            // not CAR_52_ATE.
            if (diffScreenPosition.x > 0.2f)
            {
                setFlag = true;
                setSymbol = false;

                if (rightCar.GetId() == ResourceSprite.CAR_52_ATE)
                {//Ateか?
                    checkFlag = !IsSorting(leftCar, bringBaggage);
                }
                else
                {//Ateじゃない
                    checkFlag = IsSorting(rightCar, bringBaggage);

                    if (!checkFlag)
                    {//不正解
                        if (leftCar.GetId() != ResourceSprite.CAR_52_ATE)
                        {//もし右がATEで左がATEじゃなかったら逆を見る
                            if (!IsSorting(leftCar, bringBaggage))
                            {
                                checkFlag = true;
                            }
                        }
                    }
                }

            }
            else if (diffScreenPosition.x < -0.2f)
            {
                // Left flick: the mirror of the right case with the cars swapped; setSymbol true
                // marks the left side.
                setFlag = true;
                setSymbol = true;

                if (leftCar.GetId() == ResourceSprite.CAR_52_ATE)
                {//Ateか?
                    checkFlag = !IsSorting(rightCar, bringBaggage);
                }
                else
                {//Ateじゃない
                    checkFlag = IsSorting(leftCar, bringBaggage);

                    if (!checkFlag)
                    {///不正解
                        if (rightCar.GetId() != ResourceSprite.CAR_52_ATE)
                        {//もし左がATEで右がATEじゃなかったら逆を見る
                            if (!IsSorting(rightCar, bringBaggage))
                            {
                                checkFlag = true;
                            }
                        }
                    }
                }
            }

            if (setFlag)
            {
                // From here the item is committed to a flight and tracked in baggageAnimationList
                // until OnCompleteValue.
                baggageAnimationList.Add(bringBaggage);

                conveyor.RemoveBaggageToAnim(bringBaggage);
                // Scale depends on depth: z 0 gives 1.5, and z 10 gives (1 - 0.14) * 1.5 = 1.29.
                bringBaggage.transform.localScale = (new Vector2(bringBaggage.transform.position.z * -0.014f + 1f, bringBaggage.transform.position.z * -0.014f + 1f)) * 1.5f;

                bringBaggage.transform.localPosition = new Vector3(0f, 50 * touchWorldPos.y, 0f);
                bringBaggage.transform.localRotation = Quaternion.Euler(Vector3.zero);

                Car useCar = null;
                Eff useEff = null;
                int rotSymbol = -1;
                if (setSymbol)
                {
                    useCar = leftCar;
                    useEff = leftEff;
                    rotSymbol = -1;
                }
                else
                {
                    useCar = rightCar;
                    useEff = rightEff;
                    rotSymbol = 1;
                }

                // Correct flick: the combo rises, capped at 999, and from 150 it sets the
                // condition flag for item 18. During the flick tutorial each correct flick hides
                // the hint. The second flick ends the tutorial; the first returns it to NONE so
                // SetTutorial points at the next item.
                if (checkFlag)
                {
                    combo++;
                    if (combo > 999)
                    {
                        combo = 999;
                    }

                    if (combo >= 150)
                    {
                        itemCombo200 = true;
                    }

                    if (tutorialFlickBaggage == TUTORIAL_FLICKBAGGAGE_NOW)
                    {
                        tutorialFlickBaggageObj.SetActive(false);
                        tutorialFlickBaggageYajirushiObj.SetActive(false);
                        tutorialFlickBaggageYajirushiObj.transform.SetParent(transform.parent.FindChild("UI/Tutorial"));
                        tutorialFlickNum++;
                        if (tutorialFlickNum == 2)
                        {
                            tutorialFlickBaggage = TUTORIAL_FLICKBAGGAGE_END;
                            S_Tutorial();
                        }
                        else
                        {
                            tutorialFlickBaggage = TUTORIAL_FLICKBAGGAGE_NONE;
                        }
                    }
                }
                else
                {
                    // Any wrong flick breaks the combo.
                    combo = 0;
                }

                SoundManager.Instance.PlaySE(SoundManager.se.SE_SORTING);

                // Flies from the current height to the car entrance over 0.5 s and out 0.5 s
                // later. The hashtable carries the result so OnMiddleValue pays or marks the miss,
                // and isCombo true shows the combo popup.
                Vector3 pos0 = new Vector3(150 * rotSymbol, bringBaggage.transform.localPosition.y);
                Vector3 pos1 = new Vector3(IN_POS_X * rotSymbol, IN_POS_Y);
                Vector3 pos2 = new Vector3(OUT_POS_X * rotSymbol, OUT_POS_Y);
                float delay1 = 0f;
                float time1 = 0.5f;
                float time2 = 0.3f;
                float delay2 = 0.5f;
                Vector3[] moveList = new Vector3[2];
                moveList[0] = pos0;
                moveList[1] = pos1;
                iTween.MoveTo(bringBaggage.gameObject, iTween.Hash(
                    "path", moveList,
                    "time", time1,
                    "delay", delay1,
                    "easetype", iTween.EaseType.linear
                ));

                iTween.MoveTo(bringBaggage.gameObject, iTween.Hash(
                    "position", pos2,
                    "time", time2,
                    "delay", delay2,
                    "onstart", "OnMiddleValue",
                    "onstarttarget", gameObject,
                    "onstartparams", new Hashtable()
                    {
                        {"success", checkFlag},
                        {"car", useCar},
                        {"eff", useEff},
                        {"baggage", bringBaggage},
                        {"combo", combo},
                        {"isCombo", true}
                    },
                    "oncomplete", "OnCompleteValue",
                    "oncompletetarget", gameObject,
                    "oncompleteparams", new Hashtable()
                    {
                        {"baggage", bringBaggage}
                    }
                ));

                iTween.ScaleTo(bringBaggage.gameObject, iTween.Hash(
                    "scale", new Vector3(0.4f, 0.4f) * 2f,
                    "time", 0.3f,
                    "delay", 0.2f
                ));

                // A flicked fever item no longer counts as pending. Clearing the held item stops
                // the same drag from flicking again.
                bringBaggage.toDropAnim = Baggage.STATE_TO_LEAVE_FROM_MOVE;
                if (bringBaggage.fever)
                {
                    bringBaggage.fever = false;
                    feverBaggageCount--;
                }
                bringBaggage = null;
            }
        }
        else
        {//掴んでいなかったら
            RaycastHit hit;
            hit = new RaycastHit();

            // Samples the segment from the old pointer position in steps of 0.1 world units: a
            // move of 0.35 gives num 3, and so four samples at 0.1 to 0.4 from the start.
            Vector3 currentMousePos = mm.mainCamera.ScreenToWorldPoint(oldScreenPosition);
            int num = Mathf.FloorToInt(diffScreenPosition.magnitude * 10);

            for (int i = 0; i < num + 1; i++)
            {
                currentMousePos += diffScreenPosition.normalized * 0.1f;
                // Only samples inside this box are ray-tested; the others are skipped.
                if (currentMousePos.x <= -5f || currentMousePos.x >= 5f || currentMousePos.y <= -16f || currentMousePos.y >= -8f)
                {

                }
                else
                {
                    Ray ray = mm.mainCamera.ScreenPointToRay(mm.mainCamera.WorldToScreenPoint(currentMousePos));
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.collider.name.IndexOf("Baggage") != -1)
                        {
                            Baggage bag = hit.collider.GetComponent<Baggage>();
                            // Hitting any item that is not resting in the drop area ends the whole
                            // sweep for this frame.
                            if (bag.toDropAnim != Baggage.STATE_DROP)
                            {
                                return;
                            }

                            if (bag.GetSpecial() != null)
                            {//bag.GetSpecial() != nullの時
                                // A special item is queued once and starts a looping squash pulse
                                // until AppearDetail picks it up.
                                if (!specialBaggageList.Exists(((obj) => obj == bag)))
                                {
                                    specialBaggageList.Add(bag);

                                    float defScale = bag.transform.localScale.x;
                                    iTween.ScaleTo(bag.gameObject, iTween.Hash(
                                        "scale", new Vector3(defScale * 1.5f, defScale * 0.75f),
                                        "time", 0.3f,
                                        "looptype", iTween.LoopType.pingPong
                                    ));
                                }
                            }
                            else
                            {//bag.GetSpecial() == nullの時
                                // An item already flying is skipped, so one sweep cannot send it
                                // twice.
                                if (baggageAnimationList.Exists(((obj) => obj == bag)))
                                {
                                    continue;
                                }

                                baggageAnimationList.Add(bag);

                                bool flag = IsSorting(leftCar, bag);
                                Car useCar = null;
                                Eff useEff = null;
                                int rotSymbol = -1;
                                if (flag)
                                {
                                    useCar = leftCar;
                                    useEff = leftEff;
                                    rotSymbol = -1;
                                }
                                else
                                {
                                    useCar = rightCar;
                                    useEff = rightEff;
                                    rotSymbol = 1;
                                }

                                Vector3 pos0 = new Vector3(150 * rotSymbol, -150f);
                                Vector3 pos1 = new Vector3(IN_POS_X * rotSymbol, IN_POS_Y);
                                Vector3 pos2 = new Vector3(OUT_POS_X * rotSymbol, OUT_POS_Y);
                                // Swept items wait 0.6 s for a bounce before flying, and they
                                // always count as successes.
                                float delay1 = 0.6f;
                                float time1 = 0.3f;
                                float time2 = 0.3f;
                                float delay2 = 0.9f;

                                Vector3[] moveList = new Vector3[2];
                                moveList[0] = pos0;
                                moveList[1] = pos1;
                                iTween.MoveTo(bag.gameObject, iTween.Hash(
                                    "path", moveList,
                                    "time", time1,
                                    "delay", delay1,
                                    "easetype", iTween.EaseType.linear
                                ));

                                iTween.MoveTo(bag.gameObject, iTween.Hash(
                                    "position", pos2,
                                    "time", time2,
                                    "delay", delay2,
                                    "onstart", "OnMiddleValue",
                                    "onstarttarget", gameObject,
                                    "onstartparams", new Hashtable()
                                    {
                                        {"success", true},
                                        {"car", useCar},
                                        {"eff", useEff},
                                        {"baggage", bag},
                                        {"combo", combo},
                                        {"isCombo", false}
                                    },
                                    "oncomplete", "OnCompleteValue",
                                    "oncompletetarget", gameObject,
                                    "oncompleteparams", new Hashtable()
                                    {
                                        {"baggage", bag}
                                    }
                                ));

                                // Bounces to 0.8, 0.56 and 0.8 over 0.6 s; the last step plays the
                                // fly sound through OnCompleteS.
                                iTween.ScaleTo(bag.gameObject, iTween.Hash(
                                    "scale", new Vector3(0.4f,0.4f)*2f,
                                    "time", 0.2f,
                                    "easetype", iTween.EaseType.linear
                                ));
                                iTween.ScaleTo(bag.gameObject, iTween.Hash(
                                    "scale", new Vector3(0.28f, 0.28f) * 2f,
                                    "time", 0.2f,
                                    "delay", 0.2f,
                                    "onstarttarget", gameObject,
                                    "onstartparams", bag.gameObject
                                ));
                                iTween.ScaleTo(bag.gameObject, iTween.Hash(
                                    "scale", new Vector3(0.4f, 0.4f) * 2f,
                                    "time", 0.2f,
                                    "delay", 0.4f,
                                    "oncomplete", "OnCompleteS",
                                    "oncompletetarget", gameObject,
                                    "oncompleteparams", bag.gameObject
                                ));

                                bag.toDropAnim = Baggage.STATE_TO_LEAVE_FROM_DROP;
                                SoundManager.Instance.PlaySE(SoundManager.se.SE_EXTRACT);
                            }
                        }
                    }
                }
            }

            // Tries to open a queued special item after the sweep.
            AppearDetail();

        }
    }

    /// <summary>
    /// iTween callback for the end of a swept item's bounce; it only plays a sound.
    /// </summary>
    private void OnCompleteS(GameObject obj)
    {
        SoundManager.Instance.PlaySE(SoundManager.se.SE_EXTRACT_FLY);
    }

    /// <summary>
    /// iTween onstart callback for the second move of every flight. Places the hit effect 100 units
    /// below the item. A success pays through AddMoney with the combo captured at scheduling, shows
    /// ok and, for red or blue items, counts the item in that color's list at its id; a miss shows
    /// ng.
    /// </summary>
    private void OnMiddleValue(Hashtable hash)
    {
        bool success = (bool)hash["success"];
        Car useCar = (Car)hash["car"];
        Eff useEff = (Eff)hash["eff"];
        Baggage bag = (Baggage)hash["baggage"];
        int comboValue = (int)hash["combo"];
        bool isCombo = (bool)hash["isCombo"];

        useEff.transform.localPosition = bag.transform.localPosition + new Vector3(0f, -100f);

        if (success)
        {//成功
            AddMoney(comboValue, bag.GetId());

            useEff.SetMode(Eff.Mode.ok);

            switch (bag.GetColor())
            {
                case (int)Baggage.COLOR.RED:
                    monsterFireSubjugationList[bag.GetId()]++;
                    separateSuccessNum++;
                    break;

                case (int)Baggage.COLOR.BLUE:
                    monsterWaterSubjugationList[bag.GetId()]++;
                    separateSuccessNum++;
                    break;
            }

            SoundManager.Instance.PlaySE(SoundManager.se.SE_SORTING_SUCCESS);

            if (isCombo)
            {
                SetBonus(comboValue);
            }
        }
        else
        {//失敗
            useEff.SetMode(Eff.Mode.ng);
            SoundManager.Instance.PlaySE(SoundManager.se.SE_SORTING_FAILURE);
        }
    }

    /// <summary>
    /// iTween oncomplete callback: the item leaves the flying list, a waiting special item may open
    /// now, the item is destroyed and a save is requested.
    /// </summary>
    private void OnCompleteValue(Hashtable hash)
    {
        Baggage bag = (Baggage)hash["baggage"];

        baggageAnimationList.Remove(bag);

        AppearDetail();
        conveyor.DestroyBaggage(bag);
        sFlag = true;
    }

    /// <summary>
    /// True only when no ordinary item is flying and at least one special item is waiting.
    /// </summary>
    public bool IsAppearDetail()
    {
        if (baggageAnimationList.Count == 0 && specialBaggageList.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Hides the detail page, then starts the oldest waiting special item if allowed. Its page
    /// opens later through SetDetail, when its animation in pauseDetail ends.
    /// </summary>
    public void AppearDetail()
    {
        detail.SetActive(false);

        if (IsAppearDetail())
        {
            Baggage bag = specialBaggageList[0];
            specialBaggageList.RemoveAt(0);

            SetDetail2(bag);
        }
    }

    /// <summary>
    /// The fire car takes red items, the water car blue ones, and CAR_52_ATE anything. For other
    /// cars, a red or blue car also needs a matching color, while white and other car colors skip
    /// the color test; then the ids must match, so car 7 in red refuses a blue item 7.
    /// </summary>
    public bool IsSorting(Car car, Baggage baggage)
    {
        switch (car.GetId())
        {
            case GlobalData.CAR_50_FIRE:
                return (baggage.GetColor() == (int)Baggage.COLOR.RED);

            case GlobalData.CAR_51_WATER:
                return (baggage.GetColor() == (int)Baggage.COLOR.BLUE);

            case ResourceSprite.CAR_52_ATE:
                return true;
        }

        switch (car.GetColor())
        {
            case (int)Baggage.COLOR.WHITE:
                //なにもしない
                break;

            case (int)Baggage.COLOR.RED:
            case (int)Baggage.COLOR.BLUE:
                if (car.GetColor() != baggage.GetColor())
                {
                    return false;
                }
                break;
        }

        return (car.GetId() == baggage.GetId());
    }

    /// <summary>
    /// During fever this estimates how far the conveyor would travel at top speed over the fever
    /// time left; if that exceeds 0.034, the next spawn is only 0.034 ahead. Otherwise the gap is
    /// interval plus up to 10% at random, so an interval of 0.5 gives 0.5 to 0.55.
    /// </summary>
    private void SetNextBaggageMeter()
    {
        if (lastBaggageFlag)
        {
            return;
        }

        bool fever2Flag = false;
        if (feverTime > 0f)
        {
            float beforeMeter;
            beforeMeter = conveyor.GetSpeedMax() * CHOSEI * 60f;
            float afterMeter = beforeMeter * feverTime;
            if (afterMeter > 0.034f)
            {
                fever2Flag = true;
            }
        }

        if (fever2Flag)
        {
            nextBaggageMeter = conveyor.GetMeter() + 0.034f;
        }
        else
        {
            nextBaggageMeter = conveyor.GetMeter() + interval + UnityEngine.Random.Range(0f, interval * 0.1f);
        }

        // Example: with goal 20, a next spawn at 19.9 is past 19.84, so it is pinned to 19.92 and
        // lastBaggageFlag is set.
        if (nextBaggageMeter >= goalMeter - 0.16f)
        {//next more over goal meter
            nextBaggageMeter = goalMeter + LAST_BAGGAGE_TO_GOAL;
            lastBaggageFlag = true;
        }
    }

    //open special item
    public int GetConditionsSpecialId()
    {
        // Returns the first of items 15 to 24, checked in fixed order, that is neither on stage
        // nor owned and whose unlock condition holds; otherwise -1. Items 15 to 17 need upgrade
        // level 5, 18 and 23 the combo and speed flags, 19 five shares, 20 a review, 21 a local
        // hour of 12, 22 3000 successes, and 24 ownership of every item 0 to 23.
        int checkCondition = 15;
        if (itemStageInList[checkCondition] == false && itemNumList[checkCondition] == 0 && conveyor.motorLevel >= 5)
        {
            return checkCondition;
        }

        checkCondition = 16;
        if (itemStageInList[checkCondition] == false && itemNumList[checkCondition] == 0 && conveyor.oilLevel >= 5)
        {
            return checkCondition;
        }

        checkCondition = 17;
        if (itemStageInList[checkCondition] == false && itemNumList[checkCondition] == 0 && conveyor.cageLevel >= 5)
        {
            return checkCondition;
        }

        checkCondition = 18;
        if (itemStageInList[checkCondition] == false && itemNumList[checkCondition] == 0 && itemCombo200)
        {
            return checkCondition;
        }

        checkCondition = 19;
        if (itemStageInList[checkCondition] == false && itemNumList[checkCondition] == 0 && PlayerPrefs.GetInt("shareNum") >= 5)
        {
            return checkCondition;
        }

        checkCondition = 20;
        if (itemStageInList[checkCondition] == false && itemNumList[checkCondition] == 0 && isReview)
        {
            return checkCondition;
        }

        checkCondition = 21;
        if (itemStageInList[checkCondition] == false && itemNumList[checkCondition] == 0)
        {
            DateTime now = System.DateTime.Now;
            int hour = now.Hour;
            if (hour >= 12 && hour < 13)
            {
                return checkCondition;
            }
        }

        checkCondition = 22;
        if (itemStageInList[checkCondition] == false && itemNumList[checkCondition] == 0 && separateSuccessNum >= 3000)
        {
            return checkCondition;
        }

        checkCondition = 23;
        if (itemStageInList[checkCondition] == false && itemNumList[checkCondition] == 0 && itemSpeed200)
        {
            return checkCondition;
        }

        checkCondition = 24;
        if (itemStageInList[checkCondition] == false && itemNumList[checkCondition] == 0)
        {
            bool tmpFlag = true;
            for (int i = 0; i <= 23; i++)
            {
                if (itemNumList[i] == 0)
                {
                    tmpFlag = false;
                    break;
                }
            }

            if (tmpFlag)
            {
                return checkCondition;
            }
        }

        return -1;
    }

    /// <summary>
    /// Draws a random special item. In round 0 it makes a weighted draw over items 5 to 14 and
    /// returns the pick only if it is unowned. From round 1 the draw covers only unowned items
    /// among 5 to 14. If that yields nothing, it returns a uniform pick among owned items 5 to 24.
    /// </summary>
    public int GetConditionsOtherSpecialId()
    {
        if (mm.round == 0)
        {
            //open list
            int total = 0;
            for (int i = 5; i <= 14; i++)
            {
                total += int.Parse(SettingData.collectionGoodsList[i]["probability"].ToString());
            }

            int rand = UnityEngine.Random.Range(0, total);
            int current = 0;
            // Walks the cumulative weights: weights 10 and 20 give a total of 30, and a roll of 15
            // passes 10 and then reaches 30, picking the second item.
            for (int i = 5; i <= 14; i++)
            {
                current += int.Parse(SettingData.collectionGoodsList[i]["probability"].ToString());
                if (current > rand)
                {
                    if (itemNumList[i] == 0)
                    {
                        return i;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            //ura list
            List<int> itemList = new List<int>();
            // Fallback pool of owned items 5 to 24.
            for (int i = 5; i <= 24; i++)
            {
                if (itemNumList[i] >= 1)
                {
                    itemList.Add(i);
                }
            }

            return itemList[UnityEngine.Random.Range(0, itemList.Count)];
        }
        else
        {
            //option list
            int total = 0;
            for (int i = 5; i <= 14; i++)
            {
                if (itemNumList[i] == 0)
                {
                    total += int.Parse(SettingData.collectionGoodsList[i]["probability"].ToString());
                }
            }

            int rand = UnityEngine.Random.Range(0, total);
            int current = 0;
            // With no unowned item the total is 0, nothing accumulates, and the fallback below is
            // used.
            for (int i = 5; i <= 14; i++)
            {
                if (itemNumList[i] == 0)
                {
                    current += int.Parse(SettingData.collectionGoodsList[i]["probability"].ToString());
                    if (current > rand)
                    {
                        return i;
                    }
                }
            }

            //ura list
            List<int> itemList = new List<int>();
            for (int i = 5; i <= 24; i++)
            {
                if (itemNumList[i] >= 1)
                {
                    itemList.Add(i);
                }
            }

            return itemList[UnityEngine.Random.Range(0, itemList.Count)];
        }
    }

    /// <summary>
    /// Fills baggageDataList with the next ordinary spawn, with red or blue chosen at random.
    /// Normal cars draw a weighted id from the chapter table, leaving out the special id. Two fever
    /// cars pick one car's id with equal odds. A fever pair that includes CAR_52_ATE uses the rule
    /// below.
    /// </summary>
    public void SetBaggageDataList()
    {
        int id = 0;
        int color = (UnityEngine.Random.Range(0, 2) == 0) ? Baggage.COLOR_RED : Baggage.COLOR_BLUE;

        if (separateId == SEPARATE_NORMAL_ID)
        {
            //items
            List<int> keyList = new List<int>(SettingData.chapterBaggageIdList[mm.chapter].Keys);
            List<Hashtable> valueList = new List<Hashtable>(SettingData.chapterBaggageIdList[mm.chapter].Values);

            int clearItemIndex = keyList.FindIndex((s => s == GlobalData.BAGGAGE_30_ID));
            if (clearItemIndex != -1)
            {
                keyList.RemoveAt(clearItemIndex);
                valueList.RemoveAt(clearItemIndex);
            }

            int total = 0;
            for (int i = 0; i < keyList.Count; i++)
            {
                total += int.Parse(valueList[i]["probability"].ToString());
            }

            int rand = UnityEngine.Random.Range(0, total);
            int current = 0;
            for (int i = 0; i < keyList.Count; i++)
            {
                current += int.Parse(valueList[i]["probability"].ToString());
                if (current > rand)
                {
                    id = keyList[i];
                    break;
                }
            }
        }
        else if (separateId == SEPARATE_FEVER_ID)
        {
            List<int> carList = new List<int>();
            carList.Add(leftCar.GetId());
            carList.Add(rightCar.GetId());
            id = carList[UnityEngine.Random.Range(0, carList.Count)];
        }
        else if (separateId == SEPARATE_FEVER_OTHER_ID)
        {
            //items
            List<int> keyList = new List<int>(SettingData.chapterBaggageIdList[mm.chapter].Keys);
            List<Hashtable> valueList = new List<Hashtable>(SettingData.chapterBaggageIdList[mm.chapter].Values);

            int clearItemIndex = keyList.FindIndex((s => s == GlobalData.BAGGAGE_30_ID));
            if (clearItemIndex != -1)
            {
                keyList.RemoveAt(clearItemIndex);
                valueList.RemoveAt(clearItemIndex);
            }

            // Drops the special id and the first entry with weight 0, appends the real car's id,
            // and picks uniformly. Only when the appended last entry is picked does the color
            // follow that car, so that item always sorts into it.
            int deleteIndex = valueList.FindIndex((obj => int.Parse(obj["probability"].ToString()) == 0));
            if (deleteIndex != -1)
            {
                keyList.RemoveAt(deleteIndex);
                valueList.RemoveAt(deleteIndex);
            }

            int outCarColor;
            if (leftCar.GetId() == ResourceSprite.CAR_52_ATE)
            {
                keyList.Add(rightCar.GetId());
                outCarColor = rightCar.GetColor();
            }
            else
            {
                keyList.Add(leftCar.GetId());
                outCarColor = leftCar.GetColor();
            }

            int rand = UnityEngine.Random.Range(0, keyList.Count);
            id = keyList[rand]; 
            if (rand == keyList.Count - 1)
            {
                color = outCarColor;
            }
        }

        baggageDataList[0] = id;
        baggageDataList[1] = color;
    }

    /// <summary>
    /// SetTower state: lidif names the branch run on the last frame, so a timer restarts only when
    /// the branch changes; litime is that timer; pingNum is the step in the OnCompleteVessel
    /// sequence, with 0 meaning idle.
    /// </summary>
    private float litime = 0f;
    private string lidif = "none";
    private int pingNum = 0;
    /// <summary>
    /// Runs only outside fever. On the first stopped frame it starts the vessel pulse if idle, then
    /// blinks the stop bubble's background every 0.6 s. While moving, litime cycles every 0.5 s
    /// within 1 m of the next spawn and every 1.5 s otherwise, and the normal bubble is shown.
    /// </summary>
    private void SetTower()
    {
        if (feverTime > 0f)
        {
            return;
        }

        float range = nextBaggageMeter - conveyor.GetMeter();
        if (conveyor.GetMode() == Conveyor.Mode.stop)
        {
            if (lidif != "stop")
            {
                lidif = "stop";
                litime = 0.6f;

                if (pingNum == 0)
                {
                    OnCompleteVessel();
                }
            }
            else
            {
                litime -= Time.deltaTime;
                if (litime <= 0)
                {
                    litime = 0.6f;
                    fukidashiStopBackImage.enabled = !fukidashiStopBackImage.enabled;
                }
            }

            if (!fukidashiStop.activeSelf)
            {
                fukidashiStop.SetActive(true);
            }

            if (fukidashi.activeSelf)
            {
                fukidashi.SetActive(false);
            }
        }
        else
        {
            if (range < 1f)
            {
                if (lidif != "near")
                {
                    lidif = "near";
                    litime = 0.5f;
                }
                else
                {
                    litime -= Time.deltaTime;
                    if (litime <= 0)
                    {
                        litime = 0.5f;
                    }
                }
            }
            else
            {
                if (lidif != "other")
                {
                    lidif = "other";
                    litime = 1.5f;
                }
                else
                {
                    litime -= Time.deltaTime;
                    if (litime <= 0)
                    {
                        litime = 1.5f;
                    }
                }
            }


            if (fukidashiStop.activeSelf)
            {
                fukidashiStop.SetActive(false);
            }

            if (!fukidashi.activeSelf)
            {
                fukidashi.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Runs as an iTween completion chain while the drop area is full. Steps 0 and 2 pulse the
    /// vessel to 1.1, steps 1 and 3 only advance, step 4 waits 0.2 s through a ValueTo, and step 5
    /// wraps to 0 so the pattern repeats. Once the area is no longer full, the chain stops and
    /// pingNum returns to 0.
    /// </summary>
    private void OnCompleteVessel()
    {
        if (conveyor.GetDropCount() < conveyor.GetDropCountMax())
        {
            pingNum = 0;
            return;
        }

        if (pingNum == 5)
        {
            pingNum = 0;
        }

        if (pingNum == 4)
        {
            iTween.ValueTo(vesselObj, iTween.Hash(
                "from", 0,
                "to", 1,
                "time", 0.2f,
                "onupdate", "UpdateHandler",
                "oncomplete", "OnCompleteVessel",
                "oncompletetarget", gameObject
            ));
            pingNum = 5;
        }
        else
        {
            if (pingNum == 0 || pingNum == 2)
            {
                iTween.ScaleTo(vesselObj, iTween.Hash(
                    "x", 1.1f,
                     "y", 1.1f,
                     "time", 0.2f,
                     "looptype", iTween.LoopType.pingPong,
                     "oncomplete", "OnCompleteVessel",
                    "oncompletetarget", gameObject
                ));

                iTween.ScaleTo(vesselFrontObj, iTween.Hash(
                    "x", 1.1f,
                     "y", 1.1f,
                     "time", 0.2f,
                     "looptype", iTween.LoopType.pingPong
                ));
            }

            pingNum++;
        }
    }


    /// <summary>
    /// Outside fever the pair is fire and water. In fever the ids come from the chapter table minus
    /// the special id and the first weight-0 entry. One time in three, a random id with a random
    /// red or blue color faces CAR_52_ATE on a random side; otherwise two different ids are drawn,
    /// both in black, which needs at least two ids.
    /// </summary>
    private void SetCar()
    {
        if (feverCarFlag)
        {//フィーバータイムだったら
            List<int> keyList = new List<int>(SettingData.chapterBaggageIdList[mm.chapter].Keys);
            List<Hashtable> valueList = new List<Hashtable>(SettingData.chapterBaggageIdList[mm.chapter].Values);

            //除外リスト-----
            int deleteIndex = keyList.FindIndex((s => s == GlobalData.BAGGAGE_30_ID));
            if (deleteIndex != -1)
            {
                keyList.RemoveAt(deleteIndex);
                valueList.RemoveAt(deleteIndex);
            }

            deleteIndex = valueList.FindIndex((obj => int.Parse(obj["probability"].ToString()) == 0));
            if (deleteIndex != -1)
            {
                keyList.RemoveAt(deleteIndex);
                valueList.RemoveAt(deleteIndex);
            }

            int randomId;

            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                randomId = UnityEngine.Random.Range(0, keyList.Count);


                int color = (UnityEngine.Random.Range(0, 2) == 0) ? Baggage.COLOR_RED : Baggage.COLOR_BLUE;

                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    leftCar.Set(keyList[randomId], color);
                    rightCar.Set(ResourceSprite.CAR_52_ATE, Baggage.COLOR_BLACK);
                }
                else
                {
                    leftCar.Set(ResourceSprite.CAR_52_ATE, Baggage.COLOR_BLACK);
                    rightCar.Set(keyList[randomId], color);
                }

                separateId = SEPARATE_FEVER_OTHER_ID;
            }
            else
            {
                randomId = UnityEngine.Random.Range(0, keyList.Count);

                leftCar.Set(keyList[randomId], Baggage.COLOR_BLACK);

                keyList.RemoveAt(randomId);

                randomId = UnityEngine.Random.Range(0, keyList.Count);

                rightCar.Set(keyList[randomId], Baggage.COLOR_BLACK);

                keyList.RemoveAt(randomId);

                separateId = SEPARATE_FEVER_ID;
            }
        }
        else
        {
            leftCar.Set(GlobalData.CAR_50_FIRE, Baggage.COLOR_BLACK);
            rightCar.Set(GlobalData.CAR_51_WATER, Baggage.COLOR_BLACK);

            separateId = SEPARATE_NORMAL_ID;
        }

        // Saved so SetCarFeverReady can restore this pair after flashing.
        leftCarId = leftCar.GetId();
        rightCarId = rightCar.GetId();
        leftCarColor = leftCar.GetColor();
        rightCarColor = rightCar.GetColor();
    }

    /// <summary>
    /// True shows the saved fever pair; false shows the normal fire and water pair.
    /// </summary>
    private void SetCarFeverReady(bool on)
    {
        if (on)
        {
            leftCar.Set(leftCarId, leftCarColor);
            rightCar.Set(rightCarId, rightCarColor);
        }
        else
        {
            leftCar.Set(GlobalData.CAR_50_FIRE, Baggage.COLOR_BLACK);
            rightCar.Set(GlobalData.CAR_51_WATER, Baggage.COLOR_BLACK);
        }
    }

    /// <summary>
    /// Weighted draw of the fever speed from the chapter table, defaulting to the low speed. Each
    /// speed sets how late in fever specials start to spawn; a key that matches none of the three
    /// leaves feverSpecialLastTime unchanged.
    /// </summary>
    private void SetFeverSpeed()
    {
        feverSpeed = SettingData.FEVER_SPEED_LOW;

        List<float> keyList = new List<float>(SettingData.chapterFeverSpeedList[mm.chapter].Keys);
        List<int> valueList = new List<int>(SettingData.chapterFeverSpeedList[mm.chapter].Values);

        int total = 0;
        for (int i = 0; i < keyList.Count; i++)
        {
            total += valueList[i];
        }

        int rand = UnityEngine.Random.Range(0, total);
        int current = 0;
        for (int i = 0; i < keyList.Count; i++)
        {
            current += valueList[i];
            if (current > rand)
            {
                feverSpeed = keyList[i];
                break;
            }
        }

        if (feverSpeed == SettingData.FEVER_SPEED_HIGH)
        {
            feverSpecialLastTime = 0.3f;
        }
        else if (feverSpeed == SettingData.FEVER_SPEED_MIDDLE)
        {
            feverSpecialLastTime = 0.4f;
        }
        else if (feverSpeed == SettingData.FEVER_SPEED_LOW)
        {
            feverSpecialLastTime = 0.5f;
        }
    }

    /// <summary>
    /// New banners are considered only outside fever with no banner on screen. A banner with
    /// minutes left is restored first, in the order sale, leader, review, advert, warp; advert and
    /// warp also need a loaded movie and a network. Next, a pending share or a return from a movie
    /// brings the leader banner. Otherwise a cascade of checks runs after 3 minutes without a
    /// banner, 1 minute since mm.startTime and with more than 3 m left.
    /// </summary>
    private void SetLottyBanner()
    {
        bool saleCheck = false;
        bool reviewCheck = false;
        bool adverCheck = false;
        bool warpCheck = false;

        DateTime now = System.DateTime.Now;

        //広告チェック用lotteryAdverの
        bool networkCheck = false;
        if (mm.movieState == MainManager.MOVIE_STATE_LOADED)
        {//広告表示可能か?
            if  (Application.internetReachability != NetworkReachability.NotReachable)
            {//ネットに繋がってるか？
                networkCheck = true;
            }
        }

        if ((feverTime == 0)
            && banner.GetMode() == Banner.Mode.none)
        {
            if (lotterySaleRestInMinuteTime > 0)
            {
                saleOpenNum = 1;
            }
            else if (lotterySaleLeaderRestInMinuteTime > 0)
            {
                saleLeaderOpenNum = 1;
            }
            else if (lotteryReviewRestInMinuteTime > 0)
            {
                reviewOpenNum = 1;
            }
            else if(lotteryAdverRestInMinuteTime > 0 && networkCheck)
            {
                adverOpenNum = 1;
            }
            else if(lotteryWarpRestInMinuteTime > 0 && networkCheck)
            {
                warpOpenNum = 1;
            }
            else if (postingShare == POSTING_SHARE_BANNER)
            {
                postingShare = POSTING_SHARE_NONE;
                PlayerPrefs.SetInt("postingShare", postingShare);
                saleLeaderOpenNum = 1;
            }
            else if(mm.returnMovie)
            {
                mm.returnMovie = false;
                saleLeaderOpenNum = 1;
            }
            else if((now - bannerNoActiveStartTime).TotalMinutes >= 3)
            {
                if ((now - mm.startTime).TotalMinutes >= 1)
                {
                    float restMeter = goalMeter - conveyor.GetMeter();
                    if (restMeter > 3)
                    {
                        saleCheck = true;
                    }
                }
            }

            // Cascade: in chapter 0 only the sale banner is tried, at most every 2 hours. In later
            // chapters review is tried every 12 hours; if it is not due, advert every 15 minutes
            // with a network; if that is not due, warp every 15 minutes while the conveyor moves.
            if(saleCheck && tutorialFlickBaggage == TUTORIAL_FLICKBAGGAGE_END && tutorialFlick == TUTORIAL_FLICK_END)
            {
                if(mm.chapter == 0)
                {
                    if((now - lotterySaleLastTime).TotalHours >= 2)
                    {
                        lotterySaleLastTime = now;
                        saleOpenNum = 1;
                    }
                }
                else
                {
                    reviewCheck = true;
                } 
            }

            if (reviewCheck)
            {
                if ((now - lotteryReviewLastTime).TotalHours >= 12)
                {
                    lotteryReviewLastTime = now;
                    reviewOpenNum = 1;
                }
                else
                {
                    adverCheck = true;
                }
            }

            if (adverCheck && networkCheck)
            {
                if ((now - lotteryAdverLastTime).TotalMinutes >= 15)
                {
                    lotteryAdverLastTime = now;
                    adverOpenNum = 1;
                }
                else
                {
                    warpCheck = true;
                }
            }

            if (warpCheck && conveyor.GetMode()==Conveyor.Mode.move)
            {
                if ((now - lotteryWarpLastTime).TotalMinutes >= 15)
                {
                    lotteryWarpLastTime = now;
                    warpOpenNum = 1;
                }
            }

            // Shows at most one requested banner per frame, in this priority, gives it the full 5
            // minutes and saves the lottery state.
            if (saleOpenNum == 1)
            {
                saleOpenNum = 2;

                bannerNoPushStartTime = now;
                lotterySaleRestInMinuteTime = LOTTY_ALL_IN_MINUTE_TIME;
                banner.SetId(Banner.BANNER_1);
                banner.Fadein();

                S_Lottery();
            }
            else if (saleLeaderOpenNum == 1)
            {
                saleLeaderOpenNum = 2;

                bannerNoPushStartTime = now;
                lotterySaleLeaderRestInMinuteTime = LOTTY_ALL_IN_MINUTE_TIME;
                banner.SetId(Banner.BANNER_2);
                banner.Fadein();

                S_Lottery();
            }
            else if ( reviewOpenNum == 1)
            {
                reviewOpenNum = 2;

                bannerNoPushStartTime = now;
                lotteryReviewRestInMinuteTime = LOTTY_ALL_IN_MINUTE_TIME;
                banner.SetId(Banner.BANNER_3);
                banner.Fadein();

                S_Lottery();
            }
            else if ( adverOpenNum == 1)
            {
                adverOpenNum = 2;

                bannerNoPushStartTime = now;
                lotteryAdverRestInMinuteTime = LOTTY_ALL_IN_MINUTE_TIME;
                banner.SetId(Banner.BANNER_4);
                banner.Fadein();

                S_Lottery();
            }
            else if (warpOpenNum == 1)
            {
                warpOpenNum = 2;

                bannerNoPushStartTime = now;
                lotteryWarpRestInMinuteTime = LOTTY_ALL_IN_MINUTE_TIME;
                banner.SetId(Banner.BANNER_5);
                banner.Fadein();

                S_Lottery();
            }

        }

        //存在しているときの処理
        if (saleOpenNum == 2)
        {
            // While a banner is up, its minutes left are recomputed from when it appeared. Sale,
            // review, advert and warp close within 3 m of the goal or when their time runs out;
            // review also closes once a review is recorded, and warp when the drop area is full.
            bool off = false;
            float restMeter = goalMeter - conveyor.GetMeter();

            lotterySaleRestInMinuteTime = LOTTY_ALL_IN_MINUTE_TIME - (float)(now - bannerNoPushStartTime).TotalMinutes;
            if (restMeter <= 3f)
            {
                off = true;
            }
            else if (lotterySaleRestInMinuteTime <= 0)
            {
                off = true;
            }

            if (off)
            {
                banner.Fadeout();
                ResetSaleOpenNum();
            }
        }

        // The leader banner's time is held at the full 5 minutes, so it has no timeout here.
        if(saleLeaderOpenNum == 2)
        {
            lotterySaleLeaderRestInMinuteTime = LOTTY_ALL_IN_MINUTE_TIME;
        }

        if (reviewOpenNum == 2)
        {
            bool off = false;
            float restMeter = goalMeter - conveyor.GetMeter();

            lotteryReviewRestInMinuteTime = LOTTY_ALL_IN_MINUTE_TIME - (float)(now - bannerNoPushStartTime).TotalMinutes;
            if (restMeter <= 3f)
            {
                off = true;
            }
            else if (lotteryReviewRestInMinuteTime <= 0)
            {
                off = true;
            }
            else if (isReview)
            {
                off = true;
            }

            if (off)
            {
                banner.Fadeout();
                ResetReviewOpenNum();
            }
        }

        if (adverOpenNum == 2)
        {
            bool off = false;
            float restMeter = goalMeter - conveyor.GetMeter();

            lotteryAdverRestInMinuteTime = LOTTY_ALL_IN_MINUTE_TIME - (float)(now - bannerNoPushStartTime).TotalMinutes;
            if (restMeter <= 3f)
            {
                off = true;
            }
            else if (lotteryAdverRestInMinuteTime <= 0)
            {
                off = true;
            }

            if (off)
            {
                banner.Fadeout();
                ResetAdverOpenNum();
            }
        }

        if (warpOpenNum == 2)
        {
            bool off = false;
            float restMeter = goalMeter - conveyor.GetMeter();

            lotteryWarpRestInMinuteTime = LOTTY_ALL_IN_MINUTE_TIME - (float)(now - bannerNoPushStartTime).TotalMinutes;
            if (restMeter <= 3f)
            {
                off = true;
            }
            else if (lotteryWarpRestInMinuteTime <= 0)
            {
                off = true;
            }
            else if(conveyor.GetDropCount() == conveyor.GetDropCountMax())
            {
                off = true;
            }

            if (off)
            {
                banner.Fadeout();
                ResetWarpOpenNum();
            }
        }
    }

    /// <summary>
    /// Closing a banner marks it idle, restarts the 3-minute gap from now, clears its remaining
    /// time and saves. The four methods below do the same for the other banner types.
    /// </summary>
    public void ResetSaleOpenNum()
    {
        saleOpenNum = 0;

        bannerNoActiveStartTime = System.DateTime.Now;
        lotterySaleRestInMinuteTime = 0;

        S_Lottery();
        S();
    }

    public void ResetSaleLeaderOpenNum()
    {
        saleLeaderOpenNum = 0;

        bannerNoActiveStartTime = System.DateTime.Now;
        lotterySaleLeaderRestInMinuteTime = 0;

        S_Lottery();
        S();
    }

    public void ResetReviewOpenNum()
    {
        reviewOpenNum = 0;

        bannerNoActiveStartTime = System.DateTime.Now;
        lotteryReviewRestInMinuteTime = 0;

        S_Lottery();
        S();
    }

    public void ResetAdverOpenNum()
    {
        adverOpenNum = 0;

        bannerNoActiveStartTime = System.DateTime.Now;
        lotteryAdverRestInMinuteTime = 0;

        S_Lottery();
        S();
    }

    public void ResetWarpOpenNum()
    {
        warpOpenNum = 0;

        bannerNoActiveStartTime = System.DateTime.Now;
        lotteryWarpRestInMinuteTime = 0;

        S_Lottery();
        S();
    }

    /// <summary>
    /// Pays for item id: the chapter's money value times the combo multiplier, truncated, then
    /// times 10 from round 1 on, capped at MAX_MONEY. Money 100 with combo 25 gives 130, or 1300 in
    /// round 1.
    /// </summary>
    private void AddMoney(int combo, int id)
    {
        int money = int.Parse(SettingData.chapterBaggageIdList[mm.chapter][id]["money"].ToString());
        money = (int)(money * GetMultiBonusMoney(combo));

        if (mm.round >= 1)
        {
            money *= 10;
        }

        mm.money += money;

        if (mm.money > MainManager.MAX_MONEY)
        {
            mm.money = MainManager.MAX_MONEY;
        }
    }

    /// <summary>
    /// Shows a combo popup for combos above 1, shifted left as the digit count grows: x 430 for one
    /// digit, 380 for two and 330 for three.
    /// </summary>
    private void SetBonus(int combo)
    {
        if (combo > 1)
        {
            Combo eff = comboList[comboNum];

            eff.gameObject.SetActive(true);
            if (combo < 10)
            {
                eff.transform.localPosition = new Vector3(430f, 600f);
            }
            else if (combo < 100)
            {
                eff.transform.localPosition = new Vector3(380f, 600f);
            }
            else
            {
                eff.transform.localPosition = new Vector3(330f, 600f);
            }
            eff.SetStart(combo);

            comboNum++;
            if (comboNum == comboList.Count)
            {
                comboNum = 0;
            }
        }
    }

    /// <summary>
    /// Multiplier by combo: 1.0 up to 1, 1.1 up to 9, 1.2 up to 19, 1.3 up to 29 and 1.5 above
    /// that.
    /// </summary>
    private float GetMultiBonusMoney(int combo)
    {
        if (combo <= 1) return 1.0f;
        if (combo <= 9) return 1.1f;
        if (combo <= 19) return 1.2f;
        if (combo <= 29) return 1.3f;
        if (combo <= 49) return 1.5f;
        return 1.5f;
    }

    /// <summary>
    /// A special item tapped on the conveyor is taken off the conveyor and becomes speAnimBaggage,
    /// which moves play into pauseDetail.
    /// </summary>
    public void SetDetail1(Baggage baggage)
    {
        speAnimBaggage = baggage;
        conveyor.RemoveBaggage(baggage);

        SoundManager.Instance.PlaySE(SoundManager.se.SE_OPEN_ITEM);
    }

    /// <summary>
    /// A special item taken from the drop area stays in the conveyor's lists until pauseDetail
    /// destroys it.
    /// </summary>
    public void SetDetail2(Baggage baggage)
    {
        speAnimBaggage2 = baggage;

        SoundManager.Instance.PlaySE(SoundManager.se.SE_OPEN_ITEM);
    }

    /// <summary>
    /// Reads the chapter's goal, spawn interval and special percent; float.Parse throws if an entry
    /// is not a number.
    /// </summary>
    private void SetGoalMeter()
    {
        goalMeter = float.Parse(SettingData.chapterDataList[mm.chapter]["goalMeter"].ToString());
        interval = float.Parse(SettingData.chapterDataList[mm.chapter]["interval"].ToString());
        specialPer = float.Parse(SettingData.chapterDataList[mm.chapter]["specialPer"].ToString());
    }

    /// <summary>
    /// Opens the detail page for a special item and grants it by its limit: one grants only the
    /// first copy, round grants once per round when the count equals mm.round, and none grants
    /// every time. Each grant pays the special item's money. The item is then marked off the stage,
    /// the page is filled, sharing is decided and saved, and opening the chapter's clear item sets
    /// endType to TO_END.
    /// </summary>
    public void SetDetail(int index)
    {
        detail.SetActive(true);
        UIDetail.itemIndex = index;

        string limit = SettingData.collectionGoodsList[index]["limit"].ToString();
        if (limit == "one")
        {
            if (itemNumList[index] == 0)
            {
                itemNumList[index] = 1;
                AddMoney(combo, GlobalData.BAGGAGE_30_ID);
            }
        }
        else if (limit == "round")
        {
            if (itemNumList[index] == mm.round)
            {
                itemNumList[index] = mm.round + 1;
                AddMoney(combo, GlobalData.BAGGAGE_30_ID);
            }
        }
        else if (limit == "none")
        {
            itemNumList[index]++;
            AddMoney(combo, GlobalData.BAGGAGE_30_ID);
        }

        // num is the count after the grant, so the New badge shows when this is the first copy.
        int num = itemNumList[index];
        itemStageInList[index] = false;

        Hashtable tmpData = SettingData.collectionGoodsList[index];
        int monster = int.Parse(tmpData["monster"].ToString());

        GameObject pageObj = detail.transform.FindChild("Page").gameObject;
        pageObj.transform.FindChild("Item(Image)").gameObject.SetActive(true);
        pageObj.transform.FindChild("ItemBlack(Image)").gameObject.SetActive(false);
        pageObj.transform.FindChild("Name(Text)").GetComponent<Text>().text = SettingData.collectionMonsterList[monster]["name"].ToString();
        pageObj.transform.FindChild("Name2(Text)").GetComponent<Text>().text = SettingData.collectionMonsterList[monster]["name2"].ToString();
        pageObj.transform.FindChild("Item(Image)").GetComponent<Image>().sprite = rs.itemList[index];
        pageObj.transform.FindChild("New(Image)").gameObject.SetActive((num == 1));
        pageObj.transform.FindChild("Description(Text)").GetComponent<Text>().text = tmpData["description"].ToString();
        pageObj.transform.FindChild("Possesion(Text)").GetComponent<Text>().text = "発行部数 : " + num;


        string shareDate = PlayerPrefs.GetString("shareDate");

        // No share while the leader banner is in any state or when feverTime is exactly 30.
        // Otherwise sharing is possible if nothing was shared yet or the last share was at least
        // an hour ago; if neither holds, postingShare keeps its current value.
        if (saleLeaderOpenNum != 0)
        {
            postingShare = POSTING_SHARE_NONE;
        }
        else if (feverTime == 30f)
        {
            postingShare = POSTING_SHARE_NONE;
        }
        else
        {
            if (string.IsNullOrEmpty(shareDate))
            {
                postingShare = POSTING_SHARE_POSSIBLE;
            }
            else
            {
                DateTime share = System.DateTime.Parse(shareDate);
                if ((System.DateTime.Now - share).TotalSeconds >= 3600)
                {
                    postingShare = POSTING_SHARE_POSSIBLE;
                }
            }
        }
        

        pageObj.transform.FindChild("FukidashiShare").gameObject.SetActive((postingShare == POSTING_SHARE_POSSIBLE));
        iTween.Resume(pageObj.transform.FindChild("FukidashiShare").gameObject);

        PlayerPrefs.SetInt("postingShare", postingShare);

        if (index == int.Parse(SettingData.chapterDataList[mm.chapter]["clearItemId"].ToString()))
        {
            endType = END_TYPE_TO_END;
        }

        mm.SetVisibilityAdvertisingIcon(false);

        // Drops any held item so it cannot be flicked after the page closes.
        bringBaggage = null;

        System.GC.Collect();
    }

    /// <summary>
    /// Closes the detail page and resumes by endType: TO_STORY goes back to moveEpiStory, TO_END
    /// starts the end sequence, and NONE returns to play.
    /// </summary>
    public void DeleteDetail()
    {
        detail.SetActive(false);

        if (endType == END_TYPE_TO_STORY)
        {
            SetMode(Mode.moveEpiStory);
        }

        if (endType == END_TYPE_TO_END)
        {
            SetMode(Mode.end);
        }
        else if (endType == END_TYPE_NONE)
        {
            SetMode(Mode.play);
        }
    }

    /// <summary>
    /// Opens the motor upgrade popup: the hide graphic is reset to full scale with its TweenScale
    /// off, the texts are filled and the stage pauses. The oil and cage versions below follow the
    /// same steps.
    /// </summary>
    public void OpenPopupMotor()
    {

        mm.SetVisibilityAdvertisingIcon(false);

        popObj.SetActive(true);
        motorObj.SetActive(true);
        motorObj.transform.FindChild("HidePopup(Image)").localScale = Vector3.one;
        if (motorObj.transform.FindChild("HidePopup(Image)").GetComponent<TweenScale>())
        {
            motorObj.transform.FindChild("HidePopup(Image)").GetComponent<TweenScale>().enabled = false;
        }

        SetPopupMotor();

        SetMode(Mode.pause);
    }

    public void OpenPopupOil()
    {
        mm.SetVisibilityAdvertisingIcon(false);

        popObj.SetActive(true);
        oilObj.SetActive(true);
        oilObj.transform.FindChild("HidePopup(Image)").localScale = Vector3.one;
        if (oilObj.transform.FindChild("HidePopup(Image)").GetComponent<TweenScale>())
        {
            oilObj.transform.FindChild("HidePopup(Image)").GetComponent<TweenScale>().enabled = false;
        }

        SetPopupOil();

        SetMode(Mode.pause);
    }

    public void OpenPopupCage()
    {
        mm.SetVisibilityAdvertisingIcon(false);

        popObj.SetActive(true);
        cageObj.SetActive(true);
        cageObj.transform.FindChild("HidePopup(Image)").localScale = Vector3.one;
        if (cageObj.transform.FindChild("HidePopup(Image)").GetComponent<TweenScale>())
        {
            cageObj.transform.FindChild("HidePopup(Image)").GetComponent<TweenScale>().enabled = false;
        }

        SetPopupCage();

        SetMode(Mode.pause);
    }

    /// <summary>
    /// Buys one motor level if affordable, refreshes the popup and saves; nothing happens when
    /// money is short.
    /// </summary>
    public void BuyPopupMotor()
    {
        if (mm.money >= SettingData.motorLevelNeedMoneyList[conveyor.motorLevel])
        {
            mm.money -= SettingData.motorLevelNeedMoneyList[conveyor.motorLevel];
            conveyor.motorLevel++;

            SetPopupMotor();
            S();

            SoundManager.Instance.PlaySE(SoundManager.se.SE_STATUS_UP);
        }
    }

    public void BuyPopupOil()
    {
        if (mm.money >= SettingData.oilLevelNeedMoneyList[conveyor.oilLevel])
        {
            mm.money -= SettingData.oilLevelNeedMoneyList[conveyor.oilLevel];
            conveyor.oilLevel++;

            SetPopupOil();
            S();

            SoundManager.Instance.PlaySE(SoundManager.se.SE_STATUS_UP);
        }
    }

    public void BuyPopupCage()
    {
        if (mm.money >= SettingData.cageLevelNeedMoneyList[conveyor.cageLevel])
        {
            mm.money -= SettingData.cageLevelNeedMoneyList[conveyor.cageLevel];
            conveyor.cageLevel++;

            SetPopupCage();
            S();

            SoundManager.Instance.PlaySE(SoundManager.se.SE_STATUS_UP);
        }
    }

    /// <summary>
    /// Levels display one higher than stored. Level 9 is treated as the top: a single level shows,
    /// and the price texts and buy button hide. Otherwise prices use {0:#,0}, so 12345 shows as
    /// 12,345, and the button is dimmed to half grey when money is short.
    /// </summary>
    private void SetPopupMotor()
    {
        motorObj.transform.FindChild("Description(Text)").GetComponent<Text>().text = SettingData.motorLevelDescriptionList[conveyor.motorLevel];

        if (conveyor.motorLevel == 9)
        {
            motorObj.transform.FindChild("Level").localPosition = new Vector3(120f, -80f);
            motorObj.transform.FindChild("Level/Level0(Text)").GetComponent<Text>().text = (conveyor.motorLevel + 1).ToString();

            motorObj.transform.FindChild("Level/Level1(Text)").gameObject.SetActive(false);
            motorObj.transform.FindChild("Level/Arrow(Image)").gameObject.SetActive(false);

            motorObj.transform.FindChild("Need(Text)").gameObject.SetActive(false);
            motorObj.transform.FindChild("Possesion(Text)").gameObject.SetActive(false);
            motorObj.transform.FindChild("Slice(Text)").gameObject.SetActive(false);
        }
        else
        {
            motorObj.transform.FindChild("Level/Level0(Text)").GetComponent<Text>().text = (conveyor.motorLevel + 1).ToString();
            motorObj.transform.FindChild("Level/Level1(Text)").GetComponent<Text>().text = (conveyor.motorLevel + 2).ToString();

            motorObj.transform.FindChild("Need(Text)").GetComponent<Text>().text = string.Format("{0:#,0}", SettingData.motorLevelNeedMoneyList[conveyor.motorLevel]);
            motorObj.transform.FindChild("Possesion(Text)").GetComponent<Text>().text = string.Format("{0:#,0}", mm.money);
        }

        bool checkFlag = false;
        if (conveyor.motorLevel == 9)
        {//最大レベルなら
            //ボタンを消す
            motorObj.transform.FindChild("BuyMotor(Button)").gameObject.SetActive(false);
        }
        else
        {
            if (mm.money >= SettingData.motorLevelNeedMoneyList[conveyor.motorLevel])
            {
                checkFlag = true;
            }
        }

        if (checkFlag)
        {
            //ボタン通常色
            motorObj.transform.FindChild("BuyMotor(Button)").GetComponent<Image>().color = Color.white;
        }
        else
        {
            //ボタン暗め色
            motorObj.transform.FindChild("BuyMotor(Button)").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Same layout rules as the motor popup, for the oil level.
    /// </summary>
    private void SetPopupOil()
    {
        oilObj.transform.FindChild("Description(Text)").GetComponent<Text>().text = SettingData.oilLevelDescriptionList[conveyor.oilLevel];

        if (conveyor.oilLevel == 9)
        {
            oilObj.transform.FindChild("Level").localPosition = new Vector3(120f, -80f);
            oilObj.transform.FindChild("Level/Level0(Text)").GetComponent<Text>().text = (conveyor.oilLevel + 1).ToString();

            oilObj.transform.FindChild("Level/Level1(Text)").gameObject.SetActive(false);
            oilObj.transform.FindChild("Level/Arrow(Image)").gameObject.SetActive(false);
            oilObj.transform.FindChild("Need(Text)").gameObject.SetActive(false);
            oilObj.transform.FindChild("Possesion(Text)").gameObject.SetActive(false);
            oilObj.transform.FindChild("Slice(Text)").gameObject.SetActive(false);
        }
        else
        {
            oilObj.transform.FindChild("Level/Level0(Text)").GetComponent<Text>().text = (conveyor.oilLevel + 1).ToString();
            oilObj.transform.FindChild("Level/Level1(Text)").GetComponent<Text>().text = (conveyor.oilLevel + 2).ToString();
            oilObj.transform.FindChild("Need(Text)").GetComponent<Text>().text = string.Format("{0:#,0}", SettingData.oilLevelNeedMoneyList[conveyor.oilLevel]);
            oilObj.transform.FindChild("Possesion(Text)").GetComponent<Text>().text = string.Format("{0:#,0}", mm.money);
        }

        bool checkFlag = false;
        if (conveyor.oilLevel == 9)
        {//最大レベルなり
            //ボタンを消す
            oilObj.transform.FindChild("BuyOil(Button)").gameObject.SetActive(false);
        }
        else
        {
            if (mm.money >= SettingData.oilLevelNeedMoneyList[conveyor.oilLevel])
            {
                checkFlag = true;
            }
        }

        if (checkFlag)
        {
            //ボタン通常色
            oilObj.transform.FindChild("BuyOil(Button)").GetComponent<Image>().color = Color.white;
        }
        else
        {
            //ボタン暗め色
            oilObj.transform.FindChild("BuyOil(Button)").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Same layout rules as the motor popup, for the cage level.
    /// </summary>
    private void SetPopupCage()
    {
        cageObj.transform.FindChild("Description(Text)").GetComponent<Text>().text = SettingData.cageLevelDescriptionList[conveyor.cageLevel];

        if (conveyor.cageLevel == 9)
        {
            cageObj.transform.FindChild("Level").localPosition = new Vector3(120f, -80f);
            cageObj.transform.FindChild("Level/Level0(Text)").GetComponent<Text>().text = (conveyor.cageLevel + 1).ToString();

            cageObj.transform.FindChild("Level/Level1(Text)").gameObject.SetActive(false);
            cageObj.transform.FindChild("Level/Arrow(Image)").gameObject.SetActive(false);

            cageObj.transform.FindChild("Need(Text)").gameObject.SetActive(false);
            cageObj.transform.FindChild("Possesion(Text)").gameObject.SetActive(false);
            cageObj.transform.FindChild("Slice(Text)").gameObject.SetActive(false);
        }
        else
        {
            cageObj.transform.FindChild("Level/Level0(Text)").GetComponent<Text>().text = (conveyor.cageLevel + 1).ToString();
            cageObj.transform.FindChild("Level/Level1(Text)").GetComponent<Text>().text = (conveyor.cageLevel + 2).ToString();

            cageObj.transform.FindChild("Need(Text)").GetComponent<Text>().text = string.Format("{0:#,0}", SettingData.cageLevelNeedMoneyList[conveyor.cageLevel]);
            cageObj.transform.FindChild("Possesion(Text)").GetComponent<Text>().text = string.Format("{0:#,0}", mm.money);
        }

        bool checkFlag = false;
        if (conveyor.cageLevel == 9)
        {//最大レベルなり
            //ボタンを消す
            cageObj.transform.FindChild("BuyCage(Button)").gameObject.SetActive(false);
        }
        else
        {
            if (mm.money >= SettingData.cageLevelNeedMoneyList[conveyor.cageLevel])
            {
                checkFlag = true;
            }
        }

        if (checkFlag)
        {
            //ボタン通常色
            cageObj.transform.FindChild("BuyCage(Button)").GetComponent<Image>().color = Color.white;
        }
        else
        {
            //ボタン暗め色
            cageObj.transform.FindChild("BuyCage(Button)").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Hides every popup, frees unused assets and returns to play.
    /// </summary>
    public void ClosePopup()
    {
        popObj.SetActive(false);
        motorObj.SetActive(false);
        oilObj.SetActive(false);
        cageObj.SetActive(false);

        System.GC.Collect();
        Resources.UnloadUnusedAssets();

        SetMode(Mode.play);
    }

    //バナーを押した
    public void PushBanner()
    {
        // Ignores taps while no banner is shown or while it is fading out. Sale and leader start
        // fever at once. Review opens MainManager's URL, records the review and starts a 30 s
        // fever through returnLeader. Advert sets returnLeader to movie and shows the fever movie
        // without starting fever here. Warp shows the warp movie.
        if (banner.GetMode() == Banner.Mode.none || banner.GetMode() == Banner.Mode.fadeout)
        {//出ていないバナーは押せない
            return;
        }

        int id = banner.GetId();
        banner.Fadeout();

        if (id == Banner.BANNER_1)
        {//セール
            ResetSaleOpenNum();
            FeverStart();
        }
        else if (id == Banner.BANNER_2)
        {//リーダー
            ResetSaleLeaderOpenNum();
            FeverStart();
        }
        else if (id == Banner.BANNER_3)
        {//レビュー
            ResetReviewOpenNum();
            Application.OpenURL(MainManager.STORE_FSJ48_URL);
            isReview = true;
            PlayerPrefs.SetInt("isReview", 1);
            mm.returnLeader = MainManager.RETURN_LEADER_REVIEW;
            FeverStart();
        }
        else if (id == Banner.BANNER_4)
        {//動画
            ResetAdverOpenNum();
            mm.returnLeader = MainManager.RETURN_LEADER_MOVIE;
            mm.ShowMovie(MainManager.MOVIE_TYPE_FEVER);
        }
        else if (id == Banner.BANNER_5)
        {//ワープ
            ResetWarpOpenNum();
            mm.ShowMovie(MainManager.MOVIE_TYPE_WARP);
        }
    }

    /// <summary>
    /// Requests fever with a length picked from returnLeader, which it then clears: 40 s after a
    /// movie, 30 s otherwise. The play loop starts the intro once no item is in the air, and the
    /// 3-minute banner gap restarts.
    /// </summary>
    public void FeverStart()
    {
        if(mm.returnLeader == MainManager.RETURN_LEADER_REVIEW)
        {
            feverReadyTime = FEVER_REVIEW_MAX_TIME;
        }
        else if(mm.returnLeader == MainManager.RETURN_LEADER_MOVIE)
        {
            feverReadyTime = FEVER_MOVIE_MAX_TIME;
        }
        else
        {
            feverReadyTime = FEVER_NORMAL_MAX_TIME;
        }
        mm.returnLeader = MainManager.RETURN_LEADER_NONE;

        feverReadyFlag = true;

        bannerNoActiveStartTime = System.DateTime.Now;
    }

    /// <summary>
    /// Switches MainManager to the collection screen, saves and pauses the stage; the setting and
    /// shop versions below do the same for their screens.
    /// </summary>
    public void ChangeCollection()
    {
        mm.SetMode(MainManager.Mode.collection);

        S();
        SetMode(Mode.pause);

        System.GC.Collect();
    }

    public void ChangeSetting()
    {
        mm.SetMode(MainManager.Mode.setting);

        S();
        SetMode(Mode.pause);

        System.GC.Collect();
    }

    

    public void ChangeShop()
    {
        mm.SetMode(MainManager.Mode.shop);

        S();
        SetMode(Mode.pause);

        System.GC.Collect();
    }

    /// <summary>
    /// Opens the link that matches the icon chosen in Start.
    /// </summary>
    public void JumpObtenix()
    {
        if (iconObtenix == ICON_OBTENIX)
        {
            Application.OpenURL("https://apps.example/developer");
        }
        else if (iconObtenix == ICON_AMASAN)
        {
            Application.OpenURL("https://apps.example/app1");
        }
        else if (iconObtenix == ICON_HERABUNA)
        {
            Application.OpenURL("https://apps.example/app2");
        }
        else if (iconObtenix == ICON_MAOUDARUI)
        {
            Application.OpenURL("https://apps.example/app3");
        }
        else if (iconObtenix == ICON_KARAAGE)
        {
            Application.OpenURL("https://apps.example/app4");
        }
        else if (iconObtenix == ICON_HIYOKOGOURMET)
        {
            Application.OpenURL("https://apps.example/app5");
        }
        else if (iconObtenix == ICON_FSJHAGASHI)
        {
            Application.OpenURL("https://apps.example/app6");
        }
    }

    /// <summary>
    /// Advances saved progress by the time the app was away, at the motor level's minimum speed.
    /// Spawns are replayed from the saved meter, and every fifth spawn lands in a random empty slot
    /// of the saved drop list. Replay stops when no empty slot is left, when the time runs out, or
    /// at the last spawn before the goal. One bonus special item may be placed at the end.
    /// </summary>
    public void AD()
    {
        int chapter = PlayerPrefs.GetInt("chapter");
        float meter = PlayerPrefs.GetFloat("meter");
        int lastBaggage = PlayerPrefs.GetInt("lastBaggage");
        int motorLevel = PlayerPrefs.GetInt("motorLevel");
        int cageLevel = PlayerPrefs.GetInt("cageLevel");
        string dropList = PlayerPrefs.GetString("dropList");
        string dateStr = PlayerPrefs.GetString("date");
        // With no saved date there is nothing to catch up, so the current time is stored and the
        // method returns.
        if (string.IsNullOrEmpty(dateStr))
        {
            PlayerPrefs.SetString("date", System.DateTime.Now.ToString());
            return;
        }
        DateTime date = DateTime.Parse(dateStr);
        float nextBaggageMeter = PlayerPrefs.GetFloat("nextBaggageMeter");
        float feverTime = PlayerPrefs.GetFloat("feverTime");
        float combo = PlayerPrefs.GetInt("combo");

        // An empty save is filled with ee000 records, the marker S writes for an empty slot, one
        // for each slot of the largest cage.
        if (dropList.Length == 0)
        {
            for (int i = 0; i < SettingData.dropCountMaxList[9]; i++)
            {
                dropList += "ee000";
            }
        }

        // Each slot is five characters: two digits of id, two of special id and one of color, so
        // slot i starts at character i * 5. Only slots within the current cage count.
        List<int> emptyPosList = new List<int>();
        for (int i = 0; i < SettingData.dropCountMaxList[cageLevel]; i++)
        {
            string tmp=dropList.Substring(i * 5, 5);
            if (tmp == "ee000")
            {
                emptyPosList.Add(i);
            }
        }

        // endFlag decides whether a bonus special item is planted. It needs cage level 2 or more,
        // an empty slot now and no special record already saved, and, as checked after the loop,
        // every slot must end up filled.
        bool endFlag = true;
        if (cageLevel < 2)
        {
            endFlag = false;
        }

        if (emptyPosList.Count == 0)
        {
            endFlag = false;
        }

        for (int i = 0; i < SettingData.dropCountMaxList[cageLevel]; i++)
        {//clearItemIdを1以上所持した場合は終わり
            string tmp = dropList.Substring(i * 5, 5);
            if (tmp != "ee000")
            {
                // Every special item is spawned with BAGGAGE_30_ID, so a record with that id means
                // a special item is already waiting.
                int id = int.Parse(tmp.Substring(0, 2));
                if (id == GlobalData.BAGGAGE_30_ID)
                {
                    endFlag = false;
                    break;
                }
            }
        }

        List<int> adPosList = new List<int>();
        float goal = float.Parse(SettingData.chapterDataList[chapter]["goalMeter"].ToString());
        float interval = float.Parse(SettingData.chapterDataList[chapter]["interval"].ToString());
        float specialPer = float.Parse(SettingData.chapterDataList[chapter]["specialPer"].ToString());
        // Speed is in meters per second and times in seconds: with a speed of 0.102 and an
        // interval of 0.51, an item arrives every 5 s.
        float speed = SettingData.speedMinLevelList[motorLevel] * CHOSEI * 60f;
        float intervalTime = interval / speed;
        float nextBaggageTime = (nextBaggageMeter - meter) / speed;
        // A clock moved backward gives 0, and a return from the warp movie counts as 1800 s away.
        float adTime = (float)(System.DateTime.Now - date).TotalSeconds;
        if (adTime < 0)
        {
            adTime = 0;
        }

        // comboThrough is read once and cleared, so it applies to this catch-up only.
        bool comboThrough = mm.isCombothrough;
        mm.isCombothrough = false;
        if (mm.returnMovieWarp)
        {
            mm.returnMovieWarp = false;
            adTime = 1800f;
        }

        // The time away comes off the saved fever; if any fever time remains, fever is requested
        // for the rest of it.
        feverTime -= adTime;
        if (feverTime < 0)
        {
            feverTime = 0;
        }

        if (feverTime > 0)
        {
            feverReadyFlag = true;
            feverReadyTime = feverTime;
        }

        int drop = 0;
        bool nextFlag = false;
        while (true)
        {
            // Once the last spawn is scheduled, the meter jumps straight to it and the loop ends.
            if (lastBaggage == 1)
            {
                meter = nextBaggageMeter;
                PlayerPrefs.SetFloat("meter", meter);
            }
            else if (lastBaggage == 0)
            {
                if (emptyPosList.Count > 0)
                {
                    bool noSuper = false;

                    // The first step uses the time to the saved next spawn, and later steps use
                    // whole intervals. If enough time is left, the meter reaches the spawn;
                    // otherwise it moves by speed times the time left and the loop ends after this
                    // pass. A save at meter 0 catches up nothing.
                    if(nextFlag==false)
                    {
                        nextFlag = true;

                        if (meter == 0)
                        {
                        }
                        else
                        {
                            if (adTime > nextBaggageTime)
                            {
                                adTime -= nextBaggageTime;
                                meter = nextBaggageMeter;
                                PlayerPrefs.SetFloat("meter", meter);

                                noSuper = true;
                            }
                            else
                            {
                                float meterPlus=speed * adTime;
                                adTime=0;

                                meter += meterPlus;
                                PlayerPrefs.SetFloat("meter", meter);
                            }
                        }
                    }
                    else
                    {
                        if (adTime > intervalTime)
                        {
                            adTime -= intervalTime;
                            meter += interval;
                            PlayerPrefs.SetFloat("meter", meter);

                            noSuper = true;
                        }
                        else
                        {
                            float meterPlus=speed * adTime;
                            adTime=0;

                            meter += meterPlus;
                            PlayerPrefs.SetFloat("meter", meter);
                        }
                    }

                    // A spawn was reached. The next one is scheduled an interval on, or pinned
                    // before the goal with lastBaggage set so the next pass jumps there.
                    if (noSuper)
                    {
                        nextBaggageMeter = meter + interval;
                        if (nextBaggageMeter >= goal + LAST_BAGGAGE_TO_GOAL)
                        {//next more over goal meter
                            nextBaggageMeter = goal + LAST_BAGGAGE_TO_GOAL;
                            lastBaggage = 1;
                            PlayerPrefs.SetInt("lastBaggage", 1);
                        }
                        else
                        {
                            // Every fifth spawn fills a random empty slot. A successful specialPer
                            // roll gives a random special record and rules out the bonus;
                            // otherwise SetBaggageDataList gives an ordinary item whose slot can
                            // later hold the bonus. With 12 spawns, two slots fill.
                            drop++;
                            if (drop == 5)
                            {
                                drop = 0;

                                string baggageStr;
                                string index = emptyPosList[UnityEngine.Random.Range(0, emptyPosList.Count)].ToString();
                                emptyPosList.Remove(int.Parse(index));

                                if (UnityEngine.Random.Range(0, 1000) < specialPer * 10f)
                                {
                                    int itemId = GlobalData.BAGGAGE_30_ID;
                                    int itemValue = GetConditionsOtherSpecialId();
                                    int itemColor = 1;

                                    baggageStr = itemId.ToString().PadLeft(2, '0') + itemValue.ToString().PadLeft(2, '0') + itemColor.ToString();
                                    dropList = dropList.Substring(0, int.Parse(index) * 5) + baggageStr + dropList.Substring((int.Parse(index) + 1) * 5);

                                    endFlag = false;
                                }
                                else
                                {
                                    SetBaggageDataList();
                                    int baggageOkId = baggageDataList[0];
                                    int baggageOkValue = 0;
                                    int baggageOkColor = baggageDataList[1];

                                    baggageStr = baggageOkId.ToString().PadLeft(2, '0') + baggageOkValue.ToString().PadLeft(2, '0') + baggageOkColor.ToString();
                                    dropList = dropList.Substring(0, int.Parse(index) * 5) + baggageStr + dropList.Substring((int.Parse(index) + 1) * 5);
                                    adPosList.Add(int.Parse(index));
                                }

                                PlayerPrefs.SetString("dropList", dropList);

                                //ここでクリアコンボチェック
                                if (combo != 0)
                                {
                                    // Each filled slot breaks a saved combo unless the combo was
                                    // protected.
                                    if (comboThrough == false)
                                    {
                                        combo = 0;
                                        PlayerPrefs.SetInt("combo", 0);
                                    }
                                }
                            }
                        }

                        // Saves the schedule after every spawn and keeps looping.
                        PlayerPrefs.SetFloat("nextBaggageMeter", nextBaggageMeter);

                        continue;
                    }
                }
            }

            break;
        }

        // Records the current time so the next catch-up starts from this moment.
        PlayerPrefs.SetString("date", System.DateTime.Now.ToString());

        if (emptyPosList.Count > 0)
        {
            endFlag = false;
        }

        if (endFlag)
        {
            // The bonus replaces one ordinary item filled during this catch-up with a random owned
            // special item whose limit is none, or with GetConditionsOtherSpecialId when none is
            // owned.
            if (adPosList.Count > 0)
            {
                int adPos = adPosList[UnityEngine.Random.Range(0, adPosList.Count)];
                int itemId = GlobalData.BAGGAGE_30_ID;
                int itemValue=-1;
                List<int> itemList = new List<int>();
                for (int i = 0; i < itemNumList.Count; i++)
                {
                    if (itemNumList[i] >= 1)
                    {
                        if (SettingData.collectionGoodsList[i]["limit"].ToString() == "none")
                        {
                            itemList.Add(i);
                        }
                    }
                }

                if (itemList.Count > 0)
                {
                    itemValue = itemList[UnityEngine.Random.Range(0, itemList.Count)];
                }
                if (itemValue == -1)
                {
                    itemValue = GetConditionsOtherSpecialId();
                }

                int itemColor = 1;
                string baggageStr = itemId.ToString().PadLeft(2, '0') + itemValue.ToString().PadLeft(2, '0') + itemColor.ToString();
                dropList = dropList.Substring(0, adPos * 5) + baggageStr + dropList.Substring((adPos + 1) * 5);
                PlayerPrefs.SetString("dropList", dropList);
            }
        }
    }

    /// <summary>
    /// Saves stage progress. The drop list becomes one five-character record per slot: ee000 when
    /// empty, id plus special id plus 1 for a special item, and id plus 00 plus color for an
    /// ordinary one, so id 7 with color 2 gives 07002. It is called at every milestone, including
    /// mode setups and banner resets.
    /// </summary>
    public void S()
    {
        PlayerPrefs.SetInt("money", mm.money);
        PlayerPrefs.SetFloat("meter", conveyor.GetMeter());
        PlayerPrefs.SetInt("motorLevel", conveyor.motorLevel);
        PlayerPrefs.SetInt("oilLevel", conveyor.oilLevel);
        PlayerPrefs.SetInt("cageLevel", conveyor.cageLevel); 
        PlayerPrefs.SetInt("lastBaggage", (lastBaggageFlag) ? 1 : 0);

        string dropList = null;
        for (int i = 0; i < conveyor.GetDropList().Count; i++)
        {
            Baggage bag = conveyor.GetDropList()[i];
            if (conveyor.GetDropList()[i] == null)
            {
                dropList += "ee000";
            }
            else
            {
                Hashtable spe = bag.GetSpecial();
                if (spe != null)
                {
                    string id = bag.GetId().ToString().PadLeft(2, '0');
                    string value = spe["id"].ToString().PadLeft(2, '0');
                    string color = 1.ToString();

                    dropList += id + value + color;
                }
                else
                {
                    string id = bag.GetId().ToString().PadLeft(2, '0');
                    string value = "00";
                    string color = bag.GetColor().ToString();

                    dropList += id + value + color;
                }
            }
        }
        PlayerPrefs.SetString("dropList", dropList);
        PlayerPrefs.SetInt("combo", combo);
        PlayerPrefs.SetString("date", System.DateTime.Now.ToString());
        PlayerPrefs.SetFloat("nextBaggageMeter", nextBaggageMeter);
        PlayerPrefs.SetFloat("feverTime", feverTime);

        for (int i = 0; i < SettingData.collectionGoodsList.Length; i++)
        {
            PlayerPrefs.SetInt("item" + i, itemNumList[i]);
        }

        for (int i = 0; i < SettingData.collectionMonsterList.Count; i++)
        {
            PlayerPrefs.SetInt("monsterFireSubjugation" + i, monsterFireSubjugationList[i]);
            PlayerPrefs.SetInt("monsterWaterSubjugation" + i, monsterWaterSubjugationList[i]);
        }
    }

    /// <summary>
    /// Saves banner lottery times and remaining minutes. The times are written with
    /// DateTime.ToString and read back in Start with DateTime.Parse.
    /// </summary>
    public void S_Lottery()
    {
        PlayerPrefs.SetString("lotterySaleLastTime", lotterySaleLastTime.ToString());
        PlayerPrefs.SetString("lotteryReviewLastTime", lotteryReviewLastTime.ToString());
        PlayerPrefs.SetString("lotteryAdverLastTime", lotteryAdverLastTime.ToString());
        PlayerPrefs.SetString("lotteryWarpLastTime", lotteryWarpLastTime.ToString());
        PlayerPrefs.SetFloat("lotterySaleRestInMinuteTime", lotterySaleRestInMinuteTime);
        PlayerPrefs.SetFloat("lotterySaleLeaderRestInMinuteTime", lotterySaleLeaderRestInMinuteTime);
        PlayerPrefs.SetFloat("lotteryReviewRestInMinuteTime", lotteryReviewRestInMinuteTime);
        PlayerPrefs.SetFloat("lotteryAdverRestInMinuteTime", lotteryAdverRestInMinuteTime);
        PlayerPrefs.SetFloat("lotteryWarpRestInMinuteTime", lotteryWarpRestInMinuteTime);
    }

    /// <summary>
    /// Saves all five tutorial states.
    /// </summary>
    public void S_Tutorial()
    {
        PlayerPrefs.SetInt("tutorialFlickBaggage", tutorialFlickBaggage);
        PlayerPrefs.SetInt("tutorialFlick", tutorialFlick);
        PlayerPrefs.SetInt("tutorialCage", tutorialCage);
        PlayerPrefs.SetInt("tutorialFever", tutorialFever);
        PlayerPrefs.SetInt("tutorialRemodel", tutorialRemodel);
    }

    /// <summary>
    /// Estimates the seconds until the drop area fills at minimum speed, or returns 0 when it is
    /// already full or the goal comes first. Each loop pass is one spawn, and i only advances on
    /// every fifth, as in AD. With two slots free, 3 s to the next spawn and 5 s per interval, ten
    /// spawns give 3 + 9 * 5 = 48 s.
    /// </summary>
    public int GetPushTime()
    {
        float meter = conveyor.GetMeter();
        float goal = float.Parse(SettingData.chapterDataList[mm.chapter]["goalMeter"].ToString());
        float interval = float.Parse(SettingData.chapterDataList[mm.chapter]["interval"].ToString());
        float speed = SettingData.speedMinLevelList[conveyor.motorLevel] * CHOSEI * 60f;
        float intervalTime = interval / speed;
        float nextBaggageTime = (nextBaggageMeter - meter) / speed;

        bool nextFlag = false;
        int dropCountNow = conveyor.GetDropCount();
        int dropCountMax = SettingData.dropCountMaxList[conveyor.cageLevel];

        if (dropCountNow == dropCountMax)
        {
            return 0;
        }

        int drop = 0;
        DateTime nextTrueTime = System.DateTime.Now;
        for (int i = dropCountNow; i < dropCountMax; i++)
        {
            if (false == nextFlag)
            {
                nextFlag = true;

                nextTrueTime = nextTrueTime.AddSeconds(nextBaggageTime);
                meter = nextBaggageMeter;
            }
            else
            {
                nextTrueTime = nextTrueTime.AddSeconds(intervalTime);
                meter += interval;
            }

            if (meter >= goal)
            {
                return 0;
            }
            else
            {
                drop++;
                if (drop == 5)
                {
                    drop = 0;
                }
                else
                {
                    i--;
                }
            }
        }

        return (int)((nextTrueTime - System.DateTime.Now).TotalSeconds);
    }

    public float GetGoalMeter()
    {
        return goalMeter;
    }

    /// <summary>
    /// Restarts the music for the current state, a random fever track during fever, and stops sound
    /// effects.
    /// </summary>
    public void PlayRestartBgmSound()
    {
        if (feverTime > 0f)
        {
            int rand = UnityEngine.Random.Range(0, 3);
            if (rand == 0)
            {
                SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_FEVER_1);
            }
            else if (rand == 1)
            {
                SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_FEVER_2);
            }
            else if (rand == 2)
            {
                SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_FEVER_3);
            }
        }
        else
        {
            SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_GAME);
        }

        SoundManager.Instance.StopSE();
    }

    /// <summary>
    /// Advances both stage animations every 0.1 s, each wrapping at its own list length.
    /// </summary>
    private void SetStage()
    {
        stageTime += Time.deltaTime;
        if(stageTime >= 0.1f)
        {
            stageTime -= 0.1f;

            stageLeftNum++;
            if(stageLeftNum == rs.stageLeftList.Length)
            {
                stageLeftNum = 0;
            }

            stageRightNum++;
            if(stageRightNum == rs.stageRightList.Length)
            {
                stageRightNum = 0;
            }

            stageLeftImage.sprite = rs.stageLeftList[stageLeftNum];
            stageRightImage.sprite = rs.stageRightList[stageRightNum];
        }
    }

    /// <summary>
    /// Runs the five tutorials in chapters 0 and 1 only. Each waits in NONE for its trigger, shows
    /// its hint in NOW and saves when it reaches END.
    /// </summary>
    private void SetTutorial()
    {
        if (mm.chapter > 1)
        {
            return;
        }

        if (tutorialFlickBaggage != TUTORIAL_FLICKBAGGAGE_END)
        {
            if (tutorialFlickBaggage == TUTORIAL_FLICKBAGGAGE_NONE)
            {
                // Points the arrow at the first moving item, toward its correct car: symbol -1 for
                // left gives a rotation of -180, and +1 for right gives 0.
                if (conveyor.GetBaggageMoveList().Count > 0)
                {
                    Baggage bag = conveyor.GetBaggageMoveList()[0];

                    tutorialFlickBaggageYajirushiObj.transform.SetParent(bag.transform);
                    tutorialFlickBaggageYajirushiObj.transform.localPosition = Vector3.zero;
                    tutorialFlickBaggageYajirushiObj.transform.localScale = Vector3.one;

                    int symbol;
                    if (IsSorting(leftCar, bag))
                    {
                        symbol = -1;
                    }
                    else
                    {
                        symbol = 1;
                    }
                    tutorialFlickBaggageYajirushiObj.transform.localPosition = new Vector3(0.5f * symbol, 0);

                    iTween.MoveTo(tutorialFlickBaggageYajirushiObj, iTween.Hash(
                        "x", 1.5f * symbol,
                        "time", 0.5f,
                        "easetype", iTween.EaseType.linear,
                        "looptype", iTween.LoopType.loop
                    ));

                    tutorialFlickBaggageYajirushiObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90 * symbol - 90));

                    keepTutorialFlickBaggage = bag;

                    tutorialFlickBaggage = TUTORIAL_FLICKBAGGAGE_NOW;
                    tutorialFlickBaggageObj.SetActive(true);
                    tutorialFlickBaggageYajirushiObj.SetActive(true);
                }
            }
            else if (tutorialFlickBaggage == TUTORIAL_FLICKBAGGAGE_NOW)
            {
                // If the pointed item leaves the move list without the correct flick that Swipe
                // handles, the hint resets and waits for another item.
                bool endTutorialFlag = (conveyor.GetBaggageMoveList().Find((obj => obj == keepTutorialFlickBaggage)) == null);
                if (endTutorialFlag)
                {
                    tutorialFlickBaggage = TUTORIAL_FLICKBAGGAGE_NONE;
                    tutorialFlickBaggageObj.SetActive(false);
                    tutorialFlickBaggageYajirushiObj.SetActive(false);
                    tutorialFlickBaggageYajirushiObj.transform.SetParent(transform.parent.FindChild("UI/Tutorial"));
                }
            }
        }

        if (tutorialFlick != TUTORIAL_FLICK_END)
        {
            if (tutorialFlick == TUTORIAL_FLICK_NONE)
            {
                // The speed hint follows the flick tutorial and ends when the conveyor reaches top
                // speed, or ends at once if it is already there.
                if (tutorialFlickBaggage == TUTORIAL_FLICKBAGGAGE_END)
                {
                    if (conveyor.GetSpeed() != conveyor.GetSpeedMax())
                    {
                        tutorialFlick = TUTORIAL_FLICK_NOW;

                        transform.parent.FindChild("UI/Tutorial/Flick").gameObject.SetActive(true);
                        transform.parent.FindChild("UI/Tutorial/FlickYajirushi").gameObject.SetActive(true);
                    }
                    else
                    {
                        tutorialFlick = TUTORIAL_FLICK_END;
                        S_Tutorial();
                    }
                }
            }
            else if (tutorialFlick == TUTORIAL_FLICK_NOW)
            {
                if (conveyor.GetSpeed() == conveyor.GetSpeedMax())
                {
                    tutorialFlick = TUTORIAL_FLICK_END;
                    S_Tutorial();

                    transform.parent.FindChild("UI/Tutorial/Flick").gameObject.SetActive(false);
                    transform.parent.FindChild("UI/Tutorial/FlickYajirushi").gameObject.SetActive(false);
                }
            }
        }

        if (tutorialCage != TUTORIAL_CAGE_END)
        {
            // The cage hint appears when the drop area is full and ends when it is empty.
            if (tutorialCage == TUTORIAL_CAGE_NONE)
            {
                if (conveyor.GetDropCount() == conveyor.GetDropCountMax())
                {
                    tutorialCage = TUTORIAL_CAGE_NOW;

                    transform.parent.FindChild("UI/Tutorial/Cage").gameObject.SetActive(true);
                }
            }
            else if (tutorialCage == TUTORIAL_CAGE_NOW)
            {
                if (conveyor.GetDropCount() == 0)
                {
                    tutorialCage = TUTORIAL_CAGE_END;
                    S_Tutorial();

                    transform.parent.FindChild("UI/Tutorial/Cage").gameObject.SetActive(false);
                }
            }
        }

        if (tutorialFever != TUTORIAL_FEVER_END)
        {
            // The fever hint appears while a banner is coming in and the speed hint is not
            // showing, and ends when the banner leaves that state.
            if (tutorialFever == TUTORIAL_FEVER_NONE)
            {
                if (tutorialFlick != TUTORIAL_FLICK_NOW)
                {
                    if (banner.GetMode() == Banner.Mode.into)
                    {
                        tutorialFever = TUTORIAL_FEVER_NOW;

                        transform.parent.FindChild("UI/Tutorial/Fever").gameObject.SetActive(true);
                    }
                }
            }
            else if (tutorialFever == TUTORIAL_FEVER_NOW)
            {
                if (banner.GetMode() != Banner.Mode.into)
                {
                    tutorialFever = TUTORIAL_FEVER_END;
                    S_Tutorial();

                    transform.parent.FindChild("UI/Tutorial/Fever").gameObject.SetActive(false);
                }
            }
        }

        if (tutorialRemodel != TUTORIAL_REMODEL_END)
        {
            // The remodel hint appears when any upgrade is affordable and ends once any level is
            // above 0.
            if (tutorialRemodel == TUTORIAL_REMODEL_NONE)
            {
                if (tutorialFlick != TUTORIAL_FLICK_NOW)
                {
                    if (buyMotorLevelFlag || buyOilLevelFlag || buyCageLevelFlag)
                    {
                        tutorialRemodel = TUTORIAL_REMODEL_NOW;

                        transform.parent.FindChild("UI/Tutorial/Remodel").gameObject.SetActive(true);
                    }
                }
            }
            else if (tutorialRemodel == TUTORIAL_REMODEL_NOW)
            {
                if (conveyor.motorLevel > 0 || conveyor.oilLevel > 0 || conveyor.cageLevel > 0)
                {
                    tutorialRemodel = TUTORIAL_REMODEL_END;
                    S_Tutorial();

                    transform.parent.FindChild("UI/Tutorial/Remodel").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Stops every tween and hides the ad banner and icon when the stage is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        iTween.Stop();

        mm.SetVisibilityAdvertisingBanner(false);
        mm.SetVisibilityAdvertisingIcon(false);
    }

    /// <summary>
    /// Requests the sale banner only if every banner is idle. SetLottyBanner shows it the next time
    /// it runs with no fever and no banner on screen. The four methods below do the same for the
    /// other banner types.
    /// </summary>
    public void TestDebugBanner1On()
    {
        if (saleOpenNum == 0 && saleLeaderOpenNum == 0 && reviewOpenNum == 0 && adverOpenNum == 0 && warpOpenNum == 0)
        {
            saleOpenNum = 1;
        }
    }

    public void TestDebugBanner2On()
    {
        if (saleOpenNum == 0 && saleLeaderOpenNum == 0 && reviewOpenNum == 0 && adverOpenNum == 0 && warpOpenNum == 0)
        {
            saleLeaderOpenNum = 1;
        }
    }

    public void TestDebugBanner3On()
    {
        if (saleOpenNum == 0 && saleLeaderOpenNum == 0 && reviewOpenNum == 0 && adverOpenNum == 0 && warpOpenNum == 0)
        {
            reviewOpenNum = 1;
        }
    }

    public void TestDebugBanner4On()
    {
        if (saleOpenNum == 0 && saleLeaderOpenNum == 0 && reviewOpenNum == 0 && adverOpenNum == 0 && warpOpenNum == 0)
        {
            adverOpenNum = 1;
        }
    }

    public void TestDebugBanner5On()
    {
        if (saleOpenNum == 0 && saleLeaderOpenNum == 0 && reviewOpenNum == 0 && adverOpenNum == 0 && warpOpenNum == 0)
        {
            warpOpenNum  = 1;
        }
    }
}
