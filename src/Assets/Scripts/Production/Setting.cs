/*
 * Drives the settings screen: Start switches to the menu music and shows the stored sound and
 * notification switches. Its public methods, called from buttons, can flip a setting in
 * MainManager, save it as "1" or "0" and redraw its On/Off images. They can also open the store
 * review page, or start the manual story while hiding this screen and the banner ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class Setting : MonoBehaviour
{
	private MainManager mm;

	// Use this for initialization
	void Start ()
	{
		// mm is set only here, so the switch methods need Start to have run first.
		mm = MainManager.Instance;

		//SEストップ
		SoundManager.Instance.StopBGM();
		SoundManager.Instance.StopSE();
		//BGM開始
		SoundManager.Instance.PlayBGM(SoundManager.bgm.BGM_MENU);

		// スイッチの状態を表示
		ShowSwitch("Sound", mm.sound);
		ShowSwitch("Notification", mm.notification);
	}

	/* ---------------------------------------------------------------------- スイッチ */

	public void ChangeSound ()
	{
		mm.sound = !mm.sound;
		PlayerPrefs.SetString("sound", mm.sound ? "1" : "0");
		// ミュート切り替え
		SoundManager.Instance.SetMute(!mm.sound);
		ShowSwitch("Sound", mm.sound);
	}

	public void ChangeNotification ()
	{
		mm.notification = !mm.notification;
		PlayerPrefs.SetString("notification", mm.notification ? "1" : "0");
		ShowSwitch("Notification", mm.notification);
	}

	private void ShowSwitch (string name, bool on)
	{
		this.transform.FindChild("UI/" + name + "/On(Image)").gameObject.SetActive(on);
		this.transform.FindChild("UI/" + name + "/Off(Image)").gameObject.SetActive(!on);
	}

	/* ---------------------------------------------------------------------- アプリ評価 */

	public void Review ()
	{
		Application.OpenURL(MainManager.STORE_FSJ48_URL);
		PlayerPrefs.SetInt("isReview", 1);
		// 一時停止中のゲームにも伝える
		Area.Instance.isReview = true;
	}

	/* ---------------------------------------------------------------------- マニュアル */

	public void Manual ()
	{
		mm.StartSettingStory();
		// 設定画面を隠す
		gameObject.SetActive(false);

		// バナー広告非表示
		mm.SetVisibilityAdvertisingBanner(false);
	}
}
