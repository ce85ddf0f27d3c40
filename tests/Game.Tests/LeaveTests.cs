/*
 * Tests what happens while the app is away. A save dated an hour back moves the meter and drops
 * members when it loads. Pause saves and schedules one local notification, and resume cancels it.
 * After resume the old Area is still paused until the next frames build a new one. Interstitials
 * shown on return keep a gap between them. Each test drives the game through Player and checks the
 * results in PlayerPrefs, the Walkway, Area.Instance and the notification singleton.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// 放置分（Area.AD）、アプリを離れて戻る、広告
public class LeaveTests : GameTest
{
	private static System.Collections.Generic.IReadOnlyList<AndroidNotificationManager.ScheduledNotification> Scheduled
	{
		// This is read from the singleton on every access, so each assert sees the list as it is
		// at that moment.
		get { return SA_Singleton<AndroidNotificationManager>.instance.ScheduledNotifications; }
	}

	// 1時間前のセーブ（1章、最低速 0.0051 m/秒、間隔 0.1 m）
	[Theory]
	[InlineData("", 0, 2.52f, 5, 0)]                            // 25人、5人に1人がゴンドラへ（満杯）、コンボは切れる
	[InlineData(BannerFeverTests.GONDOLA_FIVE, 0, 0.1f, 5, 3)]  // ゴンドラ満杯：落ちない、進まない
	[InlineData("", 1, 0.12f, 0, 3)]                           // 最後のメンバー：次のメーターまで
	public void HourAwayMovesTheMeterAndDropsMembers (string members, int lastBaggage, float meter, int drops, int combo)
	{
		PlayerPrefs.SetInt("proStory0", 1);
		// The one-hour gap between this saved date and now is what makes the load apply the away
		// time.
		PlayerPrefs.SetString("date", DateTime.Now.AddHours(-1).ToString());
		PlayerPrefs.SetFloat("meter", 0.1f);
		PlayerPrefs.SetFloat("nextBaggageMeter", 0.12f);
		PlayerPrefs.SetInt("lastBaggage", lastBaggage);
		PlayerPrefs.SetInt("combo", 3);
		PlayerPrefs.SetString("dropList", BannerFeverTests.DropList(members));
		Player.Run(150);

		// The comparison uses three decimal places, so float rounding in the away-time steps
		// doesn't fail the test.
		Assert.Equal(meter, PlayerPrefs.GetFloat("meter"), 3);
		Assert.Equal(meter, Walkway.GetMeter(), 3);
		Assert.Equal(drops, Walkway.GetDropCount());
		Assert.Equal(combo, Area.Instance.combo);
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void PauseSavesAndSchedulesTheNotificationAndResumeRebuildsTheGame ()
	{
		BannerFeverTests.Play(null);
		Player.Run(100);
		Area area = Area.Instance;
		int seconds = area.GetPushTime();
		Player.Execute("pause");
		AndroidNotificationManager.ScheduledNotification notification = Assert.Single(Scheduled);
		// A lower bound of seconds - 1 allows for a clock second passing between GetPushTime and
		// the pause.
		Assert.InRange(notification.seconds, seconds - 1, seconds);
		Assert.Equal(SettingData.localNotificationTitle, notification.title);
		Assert.Contains(notification.text, SettingData.localNotificationMessageList);
		Assert.Equal(Walkway.GetMeter(), PlayerPrefs.GetFloat("meter"));

		Player.Execute("resume");
		Assert.Empty(Scheduled);
		// Resume alone only cancels the notification and leaves this Area paused; the Run(200)
		// that follows rebuilds it, and NotSame checks that.
		Assert.Equal(Area.Mode.pause, area.GetMode());
		Player.Run(200);
		Assert.NotSame(area, Area.Instance);
		Assert.Equal(Area.Mode.play, Area.Instance.GetMode());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// 通知：満杯やゴールの先なら GetPushTime は0で出さない、ゲーム中は出す、他の画面では5分以上のときだけ
	[Theory]
	[InlineData(BannerFeverTests.GONDOLA_FIVE, 0f, false, false)]
	[InlineData("", 4.9f, false, false)]
	[InlineData("010010100202001", 0f, false, true)]
	[InlineData("010010100202001", 0f, true, false)]
	public void NotificationOnLeaving (string members, float meter, bool setting, bool scheduled)
	{
		PlayerPrefs.SetFloat("meter", meter);
		PlayerPrefs.SetString("dropList", BannerFeverTests.DropList(members));
		BannerFeverTests.Play(null);
		if (setting) {
			Player.Click("Area.ChangeSetting", null);
			Player.Run(5);
		}
		// Worked cases: GONDOLA_FIVE fills all 25 places, and "" with meter 4.9 is past the start,
		// so both give push time 0. The 15-member list at meter 0 gives a non-zero time, which is
		// scheduled in the game but not from the setting screen.
		bool none = members.Length == 25 || meter > 0f;
		Assert.Equal(none, Area.Instance.GetPushTime() == 0);
		Player.Execute("pause");
		Assert.Equal(scheduled, Scheduled.Count == 1);
	}

	// 戻った時のインタースティシャル：閉じてから20秒は出さない（ゲームは作り直す）。バナーとアイコンは画面ごと
	[Fact]
	public void AdsFollowTheScreenAndInterstitialsKeepTheirGap ()
	{
		BannerFeverTests.Play(null);
		MainManager mm = MainManager.Instance;
		int icon = Field<int>(mm, "adViewId1");
		// The banner's visibility is read through two private fields because the test has no
		// public accessor for it.
		Assert.True(Field<bool>(Field<object>(mm, "bannerView"), "visible"));
		Assert.True(IMobileSdkAdsUnityPlugin.isVisible(icon));
		Player.Click("Area.ChangeSetting", null);
		Player.Run(5);
		Assert.False(IMobileSdkAdsUnityPlugin.isVisible(icon));
		Player.Click("MainManager.EndSettingToGame", null);
		Player.Run(5);
		Assert.True(IMobileSdkAdsUnityPlugin.isVisible(icon));

		// The first return shows an interstitial. The 300-frame wait after it is too short for the
		// gap, so the second return shows none. After the 1200-frame wait the third return shows
		// one again.
		int[] waits = { 300, 1200, 0 };
		bool[] shown = { true, false, true };
		for (int i = 0; i < 3; i++) {
			Area area = Area.Instance;
			Player.Execute("pause");
			string printed = Printed(() => { Player.Execute("resume"); Player.Run(200); });
			Assert.Equal(shown[i], printed.Contains("[ad] interstitial shown"));
			Assert.NotSame(area, Area.Instance);
			Player.Run(waits[i]);
		}
		Assert.Empty(PlayerLoop.exceptions);
	}
}
