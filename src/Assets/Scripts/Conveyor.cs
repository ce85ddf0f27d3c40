/*
 * Runs a flick-driven conveyor whose distance travelled (dMeter) drives the belt, baggage and
 * walking-character visuals. A downward drag sets accel; Update decays it, adds it to speed,
 * clamps speed between the motor level's limits, and turns speed into meter, stopping at the
 * area's goal. Belt and baggage positions are recomputed from the meter each frame. Baggage comes
 * from a pool of 80 objects; pieces that pass the end of the belt go into random free slots of a
 * container, whose layout depends on the cage level. The meter, container contents and upgrade
 * levels are restored from PlayerPrefs in Start, and the level properties set the speed limits,
 * brake values and UI sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class Conveyor : MonoBehaviour, IDragHandler {

    // *** プロパティ ***

    // ******* 定数 *******
    // メーターテキスト表示時間
    private const float MOTOR_TEXT_MAX_TIME = 5f;
    // オイルテキスト表示時間
    private const float OIL_TEXT_MAX_TIME = 2f;

    // ******* 参照 *******
    // MainManager
    MainManager mm;
    // リソース画像
    ResourceSprite rs;
    // エリア
    Area area;
    // コンベアのモード
    Mode mode;
    // カウント
    int count;
    // メーター
    double dMeter;
    // 速度
    float speed;
    // 加減速
    float accel;
    // 最低速度,最高速度
    float speed_min;
    /// <summary>
    /// Both limits come from the motor level; Update clamps speed into this range unless the fever
    /// speed overrides it.
    /// </summary>
    float speed_max;
    // ブレーキ時の加減速値
    float accel_brake;
    // 継続限界時間
    float continuation_max_time;
    // 容器にある荷物の数
    int dropCount;
    /// <summary>
    /// Number of usable container slots for the current cage level; a flick while dropCount equals
    /// it plays the failure sound.
    /// </summary>
    int dropCount_max;
    // 強化レベル
    int _motorLevel;
    int _oilLevel;
    int _cageLevel;
    // ベルトリスト
    List<GameObject> beltList;
    // 荷物リスト
    List<Baggage> baggageList;
    // 走行中の荷物リスト
    List<Baggage> baggageMoveList;
    // 容器にある荷物リスト
    List<Baggage> dropBaggageList;

    // 最高速度継続時間
    float max_time;
    // ブレーキ無効時間
    float noBrake_time;
    // メーターテキスト点滅用時間1
    float motor_text_time;
    // オイルテキスト点滅用時間1
    float oil_text_time;
    // メーターテキスト点滅用時間2
    float motor_text_non_time;
    // オイルテキスト点滅用時間2
    float oil_text_non_time;

    // フリックフラグ
    bool flick_flag;
    /// <summary>
    /// Set by every flick and cleared the first frame speed hits speed_max, so the motor text timer
    /// starts at most once per flick.
    /// </summary>
    bool motor_flick_flag;
    // ピヨ太のナンバー
    int piyotaNum;
    // ピヨ太のターンするメーター
    float piyotaTurnMeter;
    // 汗のカウント
    int sweatCount;

    // フィーバー用ピヨ太ナンバー
    [HideInInspector]
    public int piyotaFeverNum;
    // フィーバー用光ナンバー
    [HideInInspector]
    public int lightNum;

    // 飛行時間
    private float flightTime;
    
	// *** コンベアのモード ***
	[HideInInspector]
	public enum Mode : int {
		// ストップ
		stop,
        // 進行状態
        move,
        // なし
		none,
	}

	// *** メソッド ***

    // ------------
    // *** 起動時処理 ***
    // ------------
	void Start () {

		// 参照
		mm = MainManager.Instance;
		rs = ResourceSprite.Instance;
		area = Area.Instance;

        // 保存値をメーターへ
        dMeter = PlayerPrefs.GetFloat("meter");
        // Starting the turn meter at the restored meter keeps the walk frame from advancing on the
        // first frame.
        piyotaTurnMeter = (float)dMeter;

        // ベルトリストを生成 初期化
        beltList = new List<GameObject>();
        baggageMoveList = new List<Baggage>();

        // 荷物置き場リスト
        baggageList = new List<Baggage>();

        // 容器リスト
        dropBaggageList = new List<Baggage>(SettingData.dropCountMaxList[9]);
        // A new List created with a capacity reports exactly that capacity, so this fills entry 9
        // of dropCountMaxList worth of null slots; slots are then addressed by index and null
        // means empty.
        for (int i = 0; i < dropBaggageList.Capacity; i++)
        {
            dropBaggageList.Add(null);
        }

        // ベルトを生成
        MakeBelt();
        // Belts must exist before they can be placed; placement depends only on dMeter, which is
        // already restored.
        SetBeltPosition();
        
        // 荷物を生成
        MakeBaggage();

        // 容器リストの読み込み
        string dropListStr = PlayerPrefs.GetString("dropList");
        if (!string.IsNullOrEmpty(dropListStr))
        {
            for (int i = 0; i < dropBaggageList.Capacity; i++)
            {
                // Each slot takes five characters: two for id, two for specialId, one for color,
                // e.g. "03121" is id 3, specialId 12, color 1. "ee000" marks an empty slot; the
                // string must hold at least five characters per slot.
                string temp = dropListStr.Substring(i * 5, 5);
                if (temp != "ee000")
                {
                    Baggage baggage;
                    int id = int.Parse(temp.Substring(0, 2));
                    int specialId = int.Parse(temp.Substring(2, 2));
                    int color = int.Parse(temp.Substring(4, 1));
                    if (id == GlobalData.BAGGAGE_30_ID)
                    {
						area.itemStageInList[specialId] = true;
                    }
                    // The piece is taken from the pool through the normal belt path and then moved
                    // straight into slot i without animation.
                    baggage = MoveBaggage(id, color, specialId);
					RemoveBaggageAddDropBaggageInit(baggage, i);
                }
            }
        }

        // パワーアップのレベルを設定
        motorLevel = PlayerPrefs.GetInt("motorLevel");
        oilLevel = PlayerPrefs.GetInt("oilLevel");
        cageLevel = PlayerPrefs.GetInt("cageLevel");

		// モードを初期化
		SetMode (Mode.stop);
    }

	// ---------
	// *** ゲームループ ***
	// ---------
	// フレーム毎のUpdate処理
	void Update () {

        // モードがnoneの場合は、処理しない
        if (mode == Mode.none) return;

        // ゴール処理
        bool loop;
		// The loop runs a second pass only when the goal is reached in move mode: that pass takes
		// the stop branch once with the new mode, and loop stays false.
		do {
			loop = false;
            // stopモード
			if (mode == Mode.stop) {
				// ベルトを動かす
				SetBeltPosition();
				// 荷物を動かす
				SetBaggagePosition();
                // ピヨ太を動かす
                SetKing();
            }
            // moveモード
			else if (mode == Mode.move) {
                // 徐々に進行を緩める
				accel += -0.003f;
                // 加速度が負にならないように
                if (accel < 0)
                    accel = 0;
                // 速度計算
				speed += accel * (Time.deltaTime * 60);
				// ブレーキ判定無しなら
				if (noBrake_time > 0) 
				{
					// For three seconds after a flick the brake is skipped; afterwards the oil
					// level's accel_brake is added every 60 fps-scaled frame.
					noBrake_time -= Time.deltaTime;
					if (noBrake_time < 0) 
					{
						noBrake_time = 0;
					}
				} 
				// ブレーキ判定があるなら
				else
				{
					speed += accel_brake * (Time.deltaTime * 60);
				}
				// 速度が最低速度より低くならないように
				if (speed < speed_min) {
					speed = speed_min;
				} 
				// 速度が最高速度より高くならないように
				else if (speed >= speed_max)
				{
					// Reaching the top speed starts a hold of continuation_max_time seconds if
					// none is running; during the hold speed stays pinned to speed_max.
					speed = speed_max;
					if (max_time == 0) {
						max_time = continuation_max_time;
					}
				}
                
				// 最高速度時間がある場合
				if (max_time > 0) 
				{
                    max_time -= Time.deltaTime;
					if (max_time < 0) 
					{
						max_time = 0;
					}
					// 速度を最高速度に
					speed = speed_max;
				}
                // フィーバーの場合速度固定
                if (area.feverCarFlag)
                {
                    speed = area.feverSpeed;
                }
				// メーター加算
				dMeter += speed * (Time.deltaTime * 60) * (0.085f / 50f);

				// 停止処理
				if (dMeter >= area.GetGoalMeter()) 
				{
					// Each 60 fps frame adds speed × 0.0017 to the meter (0.085/50), so speed 10
					// for one second adds about 1.02. At the goal the meter is clamped, speed
					// zeroed and the mode set to stop.
					dMeter = area.GetGoalMeter();
					speed = 0;
                    SetMode(Mode.stop);
					loop = true;
				}

				// ベルトを動かす
				SetBeltPosition();
				// 荷物を動かす
				SetBaggagePosition();
                // ピヨ太を動かす
                SetKing();

                // 荷物が奈落に落ちたかの判定
                for (int i = 0; i < baggageMoveList.Count; i++)
                {
                    Baggage tempBaggage = baggageMoveList[i];
                    // z below 3 means the piece reached the end of the belt; it drops into the
                    // container from y -240, and i-- compensates for its removal from
                    // baggageMoveList shifting later entries down.
                    if (tempBaggage.transform.localPosition.z < 3)
                    {
                        RemoveBaggageAddDropBaggage(tempBaggage, -240, 0);
                        // コンボ数リセット
                        area.combo = 0;
                        // フィーバーの場合
                        if (tempBaggage.fever)
                        {
                            tempBaggage.fever = false;
                            area.feverBaggageCount--;
                        }
                        i--;
                    }
                }

                // 最大値が出た際の処理
                if (speed == speed_max && motor_flick_flag)
                {
                    motor_flick_flag = false;
                    // Starts the five-second motor text timer only when no earlier one is still
                    // counting.
                    if (motor_text_time == 0) motor_text_time = MOTOR_TEXT_MAX_TIME;
                }

                // オイルの減速ブレーキ時判定
                if (noBrake_time > 0 || max_time > 0)
                {
                    // The oil timer starts once both remaining boost times have fallen to two
                    // seconds or less and neither the timer nor its cooldown is running.
                    if (noBrake_time <= OIL_TEXT_MAX_TIME && max_time <= OIL_TEXT_MAX_TIME && oil_text_non_time == 0 && oil_text_time == 0)
                    {
                        oil_text_time = OIL_TEXT_MAX_TIME;
                    }
                }
            }
		}
		while (loop);

        // フリック処理判定中ならば
        if (flick_flag)
        {
            // One sound per flick, chosen in order: full container, then top speed, then plain
            // inertia.
            flick_flag = false;
            // サウンド
            if (dropCount == dropCount_max)
            {
                SoundManager.Instance.PlaySE(SoundManager.se.SE_SORTING_FAILURE);
            }
            else if (speed == speed_max)
            {
                SoundManager.Instance.PlaySE(SoundManager.se.SE_CONVEYOR_ACCESS);
            }
            else
            {
                SoundManager.Instance.PlaySE(SoundManager.se.SE_CONVEYOR_INERTIA);
            }
        }

        // カウントを数える
        count++;
    }

    // ----------
    // *** メソッド ***
    // ----------
    // モードを取得
	public Mode GetMode() {
		return mode;
	}
    // モードを変更
	public void SetMode(Mode mode) {
		this.mode = mode;
		// Resetting count on every mode change makes it a frame counter for the current mode.
		count = 0;
	}

    // motorLevelプロパティ
    public int motorLevel
    {
        get { return _motorLevel; }
        set
        {
            // Out-of-range levels are ignored, leaving the previous level and limits in place.
            if (value < 0) return;
            if (value >= SettingData.speedMaxLevelList.Length) return;
            _motorLevel = value;
            speed_max = SettingData.speedMaxLevelList[value];
            speed_min = SettingData.speedMinLevelList[value];
            area.transform.parent.FindChild("UI/Powerup/Motor/Level").GetComponent<Image>().sprite = rs.levelNumList[_motorLevel];
        }
    }
    // oilLevelプロパティ
    public int oilLevel
    {
        get { return _oilLevel; }
        set
        {
            if (value < 0) return;
            if (value >= SettingData.accelBrakeLevelList.Length) return;
            _oilLevel = value;
            // Oil level sets both the brake amount used after the no-brake window and the length
            // of the top-speed hold.
            accel_brake = SettingData.accelBrakeLevelList[_oilLevel];
            continuation_max_time = SettingData.continuationMaxTimeLevelList[_oilLevel];
            area.transform.parent.FindChild("UI/Powerup/Oil/Level").GetComponent<Image>().sprite = rs.levelNumList[_oilLevel];
        }
    }
    // cageLevelプロパティ
    public int cageLevel
    {
        get { return _cageLevel; }
        set
        {
            if (value < 0) return;
            if (value >= SettingData.dropCountMaxList.Length) return;
            _cageLevel = value;
            dropCount_max = SettingData.dropCountMaxList[value];
            area.transform.parent.FindChild("UI/Powerup/Cage/Level").GetComponent<Image>().sprite = rs.levelNumList[_cageLevel];
            // Sprite names use the one-based level padded to two digits, so level 0 loads
            // "Texture/gondola_01" and its front image.
            string levelStr = (_cageLevel + 1).ToString().PadLeft(2, '0');
            area.transform.parent.FindChild("UI_Move/Vessel(Image)").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/gondola_" + levelStr);
            area.transform.parent.FindChild("UI_Move/Vessel(Image)").GetComponent<Image>().SetNativeSize();
            area.transform.parent.FindChild("UI_Move/VesselFront(Image)").GetComponent<Image>().sprite = Resources.Load<Sprite>("Texture/gondola_front_" + levelStr);
            area.transform.parent.FindChild("UI_Move/VesselFront(Image)").GetComponent<Image>().SetNativeSize();
            // A new cage level changes the slot grid, so placed baggage is laid out again.
            SetDropBaggagePosition();
        }
    }

    // メーターの取得
    public float GetMeter()
    {
        return (float)dMeter;
    }
    // 速度の取得
    public float GetSpeed()
    {
        return speed;
    }
    // 最大速度の取得
    public float GetSpeedMax()
    {
        return speed_max;
    }
    // 速度をゼロに
    public void SetSpeedZero()
    {
        speed = 0;
    }
    // 速度を最小SPに
    public void SetSpeedToMinSpeed()
    {
        speed = speed_min;
        max_time = 0;
    }
    // 進行度を足す
    public void AddAccel(Vector2 delta)
    {
        if (Mathf.Abs(delta.y) >= Mathf.Abs(delta.x) && delta.y < 0)
        {
            // Each qualifying drag resets accel to 0.04 rather than adding to it; Update takes
            // away 0.003 per frame, so the push fades after about 14 frames. Only drags that point
            // down (negative y in screen space) and are at least as vertical as horizontal count.
            accel = 0.04f;
            noBrake_time = 3f;
            flick_flag = true;
            motor_flick_flag = true;
        }
    }
    // ドラッグで進行度を足す
    public void OnDrag(PointerEventData eventData)
    {
        AddAccel(eventData.delta);
    }
    // 進行度をゼロに
    public void SetAccelZero()
    {
        accel = 0;
    }
    // DROPしているものを所得
    public int GetDropCount()
    {
        return dropCount;
    }
    // DROPしているものを所得の最大
    public int GetDropCountMax()
    {
        return dropCount_max;
    }
    // 容器リストの取得
    public List<Baggage> GetDropList()
    {
        return dropBaggageList;
    }
    // 走行中の荷物リストの取得
    public List<Baggage> GetBaggageMoveList()
    {
        return baggageMoveList;
    }
    // ベルトの位置を設定
    public void SetBeltPosition()
    {
        for (int i = 0, max = beltList.Count; i < max; i++)
        {
            // Belts are 3 z-units apart and the meter moves them 1 unit per 0.0017; the double
            // modulo wraps negative values into 0 to max*3. Example with 20 belts: belt 0 at meter
            // 0.0068 gives -4, which wraps to 56, then minus 1.2.
            double z = ((i * 3 - dMeter / 0.0017f) % (max * 3) + max * 3) % (max * 3);
            beltList[i].transform.localPosition = new Vector3(200, 0, (float)z - 1.2f);
        }
    }
    // 荷物の位置を設定
    public void SetBaggagePosition()
    {
        for (int i = 0; i < baggageMoveList.Count; i++)
        {
            Baggage baggage = baggageMoveList[i];
            // Pieces start 0.09 ahead of the meter (set in MoveBaggage), about 52.9 z-units away,
            // and close in as the meter grows.
            double z = (baggage.GetDistance() - dMeter) / 0.0017f;

            baggage.transform.localPosition = new Vector3(100, 0, (float)z);
            baggage.transform.localScale = Vector3.one * 2.5f;
            // Copying the camera's forward makes each piece face the same way the camera looks.
            baggage.transform.forward = mm.subPersCamera.transform.forward;
        }
    }
    // ドロップ中の荷物の位置を設定
    public void SetDropBaggagePosition()
    {
        Baggage baggage;
        List<Baggage> temp = new List<Baggage>();
        // Only occupied slots are placed; slots are filled row by row, num per row, with h the row
        // and dif the column counted from the centre. Example at cage level 0, slot 7: dif 2, h 1,
        // giving x 0, y -640 and scale 0.465.
        for (int i = 0; i < dropBaggageList.Count; i++)
        {
            baggage = dropBaggageList[i];
            if (baggage != null)
            {
                int num = 0;
                int dif = 0;
                int h = 0;
                Vector3 pos = Vector3.zero;
                Vector3 scale = Vector3.one;
                if (cageLevel == 0)
                {
                    num = 5;
                    dif = i % num;
                    h = Mathf.FloorToInt(i / num);
                    pos = new Vector3((dif - 2) * 52 * (1f + 0.012f * h), -610 - 30 * h);
                    scale = Vector3.one * (0.29f + 0.02f * h) * 1.5f;
                }
                else if (cageLevel == 1)
                {
                    num = 5;
                    dif = i % num;
                    h = Mathf.FloorToInt(i / num);
                    pos = new Vector3((dif - 2) * 52 * (1f + 0.05f * h), -580 - 52 * h);
                    scale = Vector3.one * (0.29f + 0.018f * h) * 1.5f;
                }
                else if (cageLevel == 2)
                {
                    num = 5;
                    dif = i % num;
                    h = Mathf.FloorToInt(i / num);
                    pos = new Vector3((dif - 2) * 51 * (1f + 0.05f * h), -560 - 42 * h);
                    scale = Vector3.one * (0.28f + 0.018f * h) * 1.5f;
                }
                else if (cageLevel == 3)
                {
                    num = 5;
                    dif = i % num;
                    h = Mathf.FloorToInt(i / num);
                    pos = new Vector3((dif - 2) * 51 * (1f + 0.04f * h), -545 - 40 * h);
                    scale = Vector3.one * (0.27f + 0.012f * h) * 1.5f;
                }
                else if (cageLevel == 4)
                {
                    num = 7;
                    dif = i % num;
                    h = Mathf.FloorToInt(i / num);
                    // On this level the row with h 3 is moved one column right.
                    if (h == 3) dif++;
                    pos = new Vector3((dif - 3) * 40 * (1f + 0.03f * h), -550 - 38 * h);
                    scale = Vector3.one * (0.22f + 0.01f * h) * 1.5f;
                }
                else if (cageLevel == 5)
                {
                    num = 7;
                    dif = i % num;
                    h = Mathf.FloorToInt(i / num);
                    if (h == 4) dif += 2;
                    pos = new Vector3((dif - 3) * 40 * (1f + 0.02f * h), -535 - 36 * h);
                    scale = Vector3.one * (0.22f + 0.006f * h) * 1.5f;
                }
                else if (cageLevel == 6)
                {
                    num = 7;
                    dif = i % num;
                    h = Mathf.FloorToInt(i / num);
                    pos = new Vector3((dif - 3) * 42 * (1f + 0.02f * h), -530 - 36 * h);
                    scale = Vector3.one * (0.23f + 0.006f * h) * 1.5f;
                }
                else if (cageLevel == 7)
                {
                    num = 7;
                    dif = i % num;
                    h = Mathf.FloorToInt(i / num);
                    if (h == 5) dif++;
                    pos = new Vector3((dif - 3) * 42 * (1f + 0.02f * h), -510 - 35 * h);
                    scale = Vector3.one * (0.23f + 0.006f * h) * 1.5f;
                }
                else if (cageLevel == 8)
                {
                    num = 8;
                    dif = i % num;
                    h = Mathf.FloorToInt(i / num);
                    if (h == 5) dif++;
                    pos = new Vector3(((dif - 3) * 40 - 20) * (1f + 0.02f * h), -518 - 34 * h);
                    scale = Vector3.one * (0.22f + 0.005f * h) * 1.5f;
                }
                else if (cageLevel == 9)
                {
                    num = 8;
                    dif = i % num;
                    h = Mathf.FloorToInt(i / num);
                    if (h == 6) dif += 3;
                    pos = new Vector3(((dif - 3) * 42 - 21) * (1f + 0.018f * h), -510 - 34 * h);
                    scale = Vector3.one * (0.22f + 0.005f * h) * 1.5f;
                }
                // Settled pieces go to their exact spot, and their sibling index follows slot
                // order, so later rows draw over earlier ones.
                if (baggage.toDropAnim == Baggage.STATE_DROP)
                {
                    baggage.transform.localPosition = pos;
                    baggage.transform.localScale = scale;
                    baggage.transform.SetSiblingIndex(dif + num * h);
                }
                else if (baggage.toDropAnim == Baggage.STATE_TO_DROP_1)
                {
                    // Switching to STATE_TO_DROP_2 before starting the tweens stops later layouts
                    // from restarting them: a 0.2 s spring move and scale, then a squash to 0.8
                    // and back, ending in OnCompleteAnim.
                    baggage.toDropAnim = Baggage.STATE_TO_DROP_2;
			        iTween.MoveTo(baggage.gameObject, iTween.Hash(
				        "position", pos,
				        "time", 0.2f,
				        "easetype", iTween.EaseType.spring));
			        iTween.ScaleTo(baggage.gameObject, iTween.Hash(
				        "scale", scale,
				        "time", 0.2f,
				        "easetype", iTween.EaseType.spring));
                    iTween.ScaleTo(baggage.gameObject, iTween.Hash("scale", scale * 0.8f, "time", 0.1f, "delay", 0.2f));
                    iTween.ScaleTo(baggage.gameObject, iTween.Hash("scale", scale, "time", 0.1f, "delay", 0.3f, "oncomplete", "OnCompleteAnim", "oncompletetarget", gameObject, "oncompleteparams", baggage.gameObject));
                    temp.Add(baggage);
                }
                else if (baggage.toDropAnim == Baggage.STATE_TO_DROP_2)
                {
                    temp.Add(baggage);
                }
           }
        }
        // Pieces still animating are moved last among their siblings so they draw above settled
        // ones.
        for (int i = 0; i < temp.Count; i++)
        {
            temp[i].transform.SetAsLastSibling();
        }
    }
    /// <summary>
    /// Called when the last tween ends; marks the piece settled and lays the container out again so
    /// it takes its slot's sibling order.
    /// </summary>
    private void OnCompleteAnim(GameObject obj)
    {
        Baggage baggage = obj.GetComponent<Baggage>();
        baggage.toDropAnim = Baggage.STATE_DROP;
        
        SetDropBaggagePosition();
    }

    // ベルトを生成
    public void MakeBelt()
    {
        // Resources/Prefab/Game/Belt を読み込む
        GameObject belt = (GameObject)Resources.Load("Prefab/Game/Belt");
        // 指定された数だけベルトを生成
        for (int i = 0; i < 20; i++)
        {
            GameObject beltClone = Instantiate(belt) as GameObject;
            beltClone.transform.SetParent(transform);
            beltList.Add(beltClone);
        }
    }
    // 荷物を生成
    // ---------
    public void MakeBaggage()
    {
        // Resources/Prefab/Game/Baggage を読み込む
        GameObject baggage = (GameObject)Resources.Load("Prefab/Game/Baggage");

        // Fixed pool of 80 pieces; pieces marked STATE_NONE are free for MoveBaggage.
        for (int i = 0; i < 80; i++)
        {
            Baggage baggageClone = (Instantiate(baggage) as GameObject).GetComponent<Baggage>();
            baggageClone.transform.SetParent(transform);
            baggageClone.gameObject.SetActive(false);

            baggageClone.toDropAnim = Baggage.STATE_NONE;

            baggageList.Add(baggageClone);
        }
    }
    // 荷物を出す
    // ---------
    public Baggage MoveBaggage(int id, int color, int specialId = -1)
    {
        Baggage baggage = null;
        for (int i = 0; i < baggageList.Count; i++)
        {
            if (baggageList[i].toDropAnim == Baggage.STATE_NONE)
            {
                baggage = baggageList[i];
                break;
            }
        }
        if (baggage == null) return null;
        baggage.transform.SetParent(transform);
        baggage.gameObject.SetActive(true);
        baggage.Set(id, color);
        if (id == GlobalData.BAGGAGE_30_ID)
        {
            baggage.SetSpecial(specialId);
        }
        else
        {
            baggage.ResetSpecial();
        }
        baggage.transform.localPosition = new Vector3(0, 1000);
        // The piece is placed 0.09 meters ahead of the current meter, so it starts far down the
        // belt.
        baggage.SetDistance((float)(dMeter + 0.09f));

        // On the belt a piece is drawn by its SpriteRenderer; the container and animation paths
        // switch it to the UI Image.
        baggage.GetComponent<SpriteRenderer>().enabled = true;
        baggage.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        baggage.GetComponent<Image>().enabled = false;
        baggage.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        baggage.GetComponent<BoxCollider>().size = new Vector3(5, 4);

        baggage.toDropAnim = Baggage.STATE_MOVE;
        baggageMoveList.Add(baggage);
        return baggage;
    }
    // 容器の荷物を削除
    public void DestroyBaggage(Baggage baggage)
    {
        baggageMoveList.Remove(baggage);
        int num = dropBaggageList.FindIndex(obj => { return obj == baggage; });
        if (num != -1)
        {
            dropBaggageList[num] = null;
            dropCount--;
        }

        baggage.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        baggage.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        baggage.gameObject.SetActive(false);
        baggage.toDropAnim = Baggage.STATE_NONE;
        area.sFlag = true;
    }
    // 容器に荷物を追加
    public void RemoveBaggageAddDropBaggageInit(Baggage baggage, int place)
    {
        baggageMoveList.Remove(baggage);
        dropBaggageList[place] = baggage;
        dropBaggageList[place].toDropAnim = Baggage.STATE_DROP;
        dropCount++;
        baggage.transform.SetParent(area.transform.parent.FindChild("UI_Move/Drop"));
        if (!baggage.GetComponent<Image>().enabled)
        {
            baggage.GetComponent<Image>().enabled = true;
            baggage.GetComponent<SpriteRenderer>().enabled = false;
            // Once shown as a UI Image, the collider is sized to 1.5 times the RectTransform size.
            baggage.GetComponent<BoxCollider>().size = baggage.GetComponent<RectTransform>().sizeDelta * 1.5f;
        }

        SetDropBaggagePosition();
    }
    public void RemoveBaggageAddDropBaggage(Baggage baggage, float posY, float posZ)
    {
		baggageMoveList.Remove(baggage);
        List<int> list = new List<int>();
        // Only the slots allowed by the current cage level are searched; one empty slot is picked
        // at random, and when all are full the piece returns to the pool instead.
        for (int i = 0; i < SettingData.dropCountMaxList[cageLevel]; i++)
        {
            if (dropBaggageList[i] == null)
            {
                list.Add(i);
            }
        }
        if (list.Count > 0)
        {
            int place = list[Random.Range(0, list.Count)];
            dropBaggageList[place] = baggage;
            dropBaggageList[place].toDropAnim = Baggage.STATE_TO_DROP_1;
            dropCount++;
            baggage.transform.SetParent(area.transform.parent.FindChild("UI_Move/Drop"));
            // The piece starts at x 0 and posY, and SetDropBaggagePosition then animates it into
            // its slot.
            baggage.transform.localPosition = new Vector3(0, posY);
            baggage.transform.localRotation = Quaternion.Euler(Vector3.zero);
            baggage.transform.localScale = 1.25f * Vector2.one;
            if (!baggage.GetComponent<Image>().enabled)
            {
                baggage.GetComponent<Image>().enabled = true;
                baggage.GetComponent<SpriteRenderer>().enabled = false;
                baggage.GetComponent<BoxCollider>().size = baggage.GetComponent<RectTransform>().sizeDelta * 1.5f;
            }
        }
        else
        {
            // 容器が満杯なら荷物置き場へ戻す
            DestroyBaggage(baggage);
        }

        SetDropBaggagePosition();
      
        area.sFlag = true;
    }
    // 荷物を一次保存所へ
    public void RemoveBaggageToAnim(Baggage baggage)
    {
        // Moves the piece under the MoveBaggage container outside both lists, so neither the belt
        // update nor the container layout moves it.
        baggageMoveList.Remove(baggage);
        baggage.transform.SetParent(area.transform.parent.FindChild("UI_Move/MoveBaggage"));
        if (!baggage.GetComponent<Image>().enabled)
        {
            baggage.GetComponent<Image>().enabled = true;
            baggage.GetComponent<SpriteRenderer>().enabled = false;
            baggage.GetComponent<BoxCollider>().size = baggage.GetComponent<RectTransform>().sizeDelta * 1.5f;
        }
    }
    // 荷物を走行中リストから消す
    public void RemoveBaggage(Baggage baggage)
    {
        baggageMoveList.Remove(baggage);
    }
    /// <summary>
    /// Resets the frame indexes and shows the first fever or walk image; the light image is only
    /// visible during fever.
    /// </summary>
    public void SetKingFeverInit(bool isFever)
    {
        if (isFever)
        {
            Area.Instance.lightImage.gameObject.SetActive(true);
            Area.Instance.sweatImage.gameObject.SetActive(false);
            piyotaFeverNum = 0;
            lightNum = 0;
            Area.Instance.piyotaImage.sprite = ResourceSprite.Instance.piyotaFeverList[piyotaFeverNum];
            Area.Instance.piyotaImage.SetNativeSize();
            Area.Instance.lightImage.sprite = ResourceSprite.Instance.lightList[lightNum];
            Area.Instance.lightImage.SetNativeSize();
        }
        else
        {
            Area.Instance.lightImage.gameObject.SetActive(false);
            Area.Instance.sweatImage.gameObject.SetActive(false);
            piyotaNum = 0;
            Area.Instance.piyotaImage.sprite = ResourceSprite.Instance.piyotaWalkList[piyotaNum];
            Area.Instance.piyotaImage.SetNativeSize();
        }
    }
    // ピヨ太の表示を更新
    public void SetKing()
    {
        // During fever the frames come from piyotaFeverNum and lightNum, which this class only
        // resets.
        if (area.feverTime > 0)
        {
            area.piyotaImage.sprite = rs.piyotaFeverList[piyotaFeverNum];
            area.piyotaImage.SetNativeSize();
            area.lightImage.sprite = rs.lightList[lightNum];
            area.lightImage.SetNativeSize();
        }
        else
        {
            bool sweat = area.sweatImage.gameObject.activeSelf;
            
            // メーターが最大になったとき処理
            if (motor_text_non_time == 0)
            {
                if (motor_text_time > 0)
                {
                    motor_text_time -= Time.deltaTime;
                    if (motor_text_time < 0)
                    {
                        motor_text_time = 0;
                        motor_text_non_time = 3f;
                    }
                }
            }
            else
            {
                motor_text_non_time -= Time.deltaTime;
                if (motor_text_non_time < 0)
                {
                    motor_text_non_time = 0;
                }
            }

            // オイルが効いている時
            if (oil_text_non_time == 0)
            {
                if (oil_text_time > 0)
                {
                    // While the oil timer runs, sweat flips every eighth call; when it expires
                    // sweat is hidden and a three-second cooldown begins.
                    sweatCount++;
                    if (sweatCount == 8)
                    {
                        sweatCount = 0;
                        sweat = !sweat;
                    }

                    oil_text_time -= Time.deltaTime;
                    if (oil_text_time < 0)
                    {
                        oil_text_time = 0;
                        oil_text_non_time = 3f;
                        sweat = false;
                    }
                }
            }
            else
            {
                oil_text_non_time -= Time.deltaTime;
                if (oil_text_non_time < 0)
                {
                    oil_text_non_time = 0;
                }
            }

            // ターンしたとき処理
            float turnMeter = (float)dMeter - piyotaTurnMeter;
            // The walk frame advances once per 0.017 meters (0.085/5) and wraps around the walk
            // sprite list.
            if (turnMeter >= (0.085f / 5f))
            {
                piyotaTurnMeter = (float)dMeter;
                piyotaNum = (piyotaNum + 1) % rs.piyotaWalkList.Length;
            }
            area.piyotaImage.sprite = rs.piyotaWalkList[piyotaNum];
            area.piyotaImage.SetNativeSize();
            area.sweatImage.gameObject.SetActive(sweat);
        }
    }
}
