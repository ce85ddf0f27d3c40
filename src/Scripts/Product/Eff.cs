/*
 * Plays a four-frame ○ or × image effect on this object's UI Image. SetMode picks the effect and
 * zeroes the frame counter. On the next Update the image is shown with the first sprite and `time`
 * restarts. The sprite then advances every 0.2 seconds, and after 0.8 seconds the effect switches
 * itself back to none. In that same Update the image is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

/// <summary>
/// 各種エフェクト制御
/// </summary>
public class Eff : MonoBehaviour {

	private const int IMAGE_0 = 0;
	private const int IMAGE_1 = 1;
	private const int IMAGE_2 = 2;
	private const int IMAGE_3 = 3;

	/// <summary>
	/// 演出
	/// </summary>
	public enum Mode {
		none, // エフェクトなし
		ok, // ○
		ng, // ×
	}

	/// <summary>
	/// The current effect. It changes only through SetMode, which Update also calls when an effect
	/// ends.
	/// </summary>
	private Mode mode;
	/// <summary>
	/// Number of Updates since the last SetMode. A value of 0 marks the first frame of a new mode
	/// and triggers initialisation.
	/// </summary>
	private int count;
	private float time;
	private int img;
	
	// Use this for initialization
	void Start () {
		this.GetComponent<Image>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (mode == Mode.ok) {
			// 初期化
			if (count == 0) {
				// Restarting here means the thresholds below are measured from the first Update
				// after SetMode.
				time = 0;
				img = IMAGE_0;
				this.GetComponent<Image>().enabled = true;
				this.GetComponent<Image>().sprite = ResourceSprite.Instance.effOK1;
			}
			// These checks run in sequence within one frame, so a long frame can skip sprites. For
			// example, a time of 0.45 moves IMAGE_0 through IMAGE_1 to IMAGE_2 at once.
			if (img == IMAGE_0 && time >= 0.2f) {
				img = IMAGE_1;
				this.GetComponent<Image>().sprite = ResourceSprite.Instance.effOK2;
			}
			if (img == IMAGE_1 && time >= 0.4f) {
				img = IMAGE_2;
				this.GetComponent<Image>().sprite = ResourceSprite.Instance.effOK3;
			}
			if (img == IMAGE_2 && time >= 0.6f) {
				img = IMAGE_3;
				this.GetComponent<Image>().sprite = ResourceSprite.Instance.effOK4;
			}
			if (img == IMAGE_3 && time >= 0.8f) {
				// 演出終了
				SetMode(Mode.none);
			}
		}
		if (mode == Mode.ng) {
			// 初期化
			if (count == 0) {
				time = 0;
				img = IMAGE_0;
				this.GetComponent<Image>().enabled = true;
				this.GetComponent<Image>().sprite = ResourceSprite.Instance.effNG1;
			}
			if (img == IMAGE_0 && time >= 0.2f) {
				img = IMAGE_1;
				this.GetComponent<Image>().sprite = ResourceSprite.Instance.effNG2;
			}
			if (img == IMAGE_1 && time >= 0.4f) {
				img = IMAGE_2;
				this.GetComponent<Image>().sprite = ResourceSprite.Instance.effNG3;
			}
			if (img == IMAGE_2 && time >= 0.6f) {
				img = IMAGE_3;
				this.GetComponent<Image>().sprite = ResourceSprite.Instance.effNG4;
			}
			if (img == IMAGE_3 && time >= 0.8f) {
				// 演出終了
				SetMode(Mode.none);
			}
		}
		// After any SetMode(none), including the one at the end of an effect above, count is still
		// 0 here, so the image is hidden in the same Update.
		if (mode == Mode.none && count == 0) {
			this.GetComponent<Image>().enabled = false;
		}

		count++;
		time += Time.deltaTime;
	}

	/// <summary>
	/// 現在の設定取得
	/// </summary>
	public Mode GetMode() {
		return mode;
	}

	/// <summary>
	/// 演出設定
	/// </summary>
	public void SetMode(Mode mode) {
		this.mode = mode;
		// Zeroing count makes the next Update rerun initialisation, so setting the current mode
		// again restarts the effect.
		count = 0;
	}
}
