/*
 * Checks the lottery banner and the fever it starts, through a save seeded in PlayerPrefs,
 * Player.Run steps, clicks on Area.PushBanner, and reads of Area, Banner, MainManager and
 * PlayerPrefs. Play marks the prologue done and gives one banner's rest key a positive value, so
 * that banner is the one on screen once the game has started. The ad stubs answer at once, so a
 * pushed video banner plays through within the click. Most tests end by requiring
 * PlayerLoop.exceptions to be empty, so an exception thrown inside a game script fails them even
 * when every other check passes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 抽選バナー、バナーを押す、フィーバー
public class BannerFeverTests : GameTest
{
	// ゴンドラに赤と青のメンバー5人（残り45か所は空）
	public const string GONDOLA_FIVE = "0100101002020010200100002";

	public static string DropList (string members)
	{
		// Pads the list to 50 five-character entries with filler; GONDOLA_FIVE is 25 characters,
		// so 25 / 5 = 5 members and 45 fillers give a 250-character list, and a list over 250
		// characters makes Repeat throw on its negative count.
		return members + string.Concat(Enumerable.Repeat("ee000", 50 - members.Length / 5));
	}

	// プロローグ済みのセーブ（restKey：抽選の残り時間）でゲームを始める
	internal static void Play (string restKey)
	{
		PlayerPrefs.SetInt("proStory0", 1);
		// A null key starts the game with no banner forced, and the value must be set before the
		// game runs its first step, because the banner is picked at start.
		if (restKey != null) PlayerPrefs.SetFloat(restKey, 3f);
		Player.Run(300);
	}

	[Fact]
	public void BannerSlidesInAndOutWhenItsFiveMinutesEnd ()
	{
		Play("lotterySaleRestInMinuteTime");
		Banner banner = Area.Instance.banner;
		Assert.Equal(Banner.BANNER_1, banner.GetId());
		// The 400-step cap makes a banner that never leaves fade-in fail the next check instead of
		// looping forever.
		for (int i = 0; i < 400 && banner.GetMode() == Banner.Mode.fadein; i++) Player.Run(1);
		Assert.Equal(Banner.Mode.into, banner.GetMode());
		Assert.Equal(400f, banner.transform.localPosition.x);

		// Backdating the no-push start by five minutes ends the banner's time on the next step,
		// which starts the fade-out and zeroes the saved rest.
		Area.Instance.bannerNoPushStartTime = DateTime.Now.AddMinutes(-5);
		Player.Run(1);
		Assert.Equal(Banner.Mode.fadeout, banner.GetMode());
		Assert.Equal(0f, PlayerPrefs.GetFloat("lotterySaleRestInMinuteTime"));
		Player.Run(400);
		Assert.False(banner.gameObject.activeSelf);
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void BannerLeavesAtOnceWhenTheChapterIsNearlyDone ()
	{
		// With this meter the banner already starts in fade-out and its rest key is zeroed during
		// start-up, before any push.
		PlayerPrefs.SetFloat("meter", 2.1f);
		Play("lotteryReviewRestInMinuteTime");
		Assert.Equal(Banner.BANNER_3, Area.Instance.banner.GetId());
		Assert.Equal(Banner.Mode.fadeout, Area.Instance.banner.GetMode());
		Assert.Equal(0f, PlayerPrefs.GetFloat("lotteryReviewRestInMinuteTime"));
	}

	// 1章は2時間ごとのセール、2章からは12時間ごとのレビュー、次に動画（読み込み済み）、次にワープ（各15分）
	[Theory]
	[InlineData(0, false, false, Banner.BANNER_1)]
	[InlineData(1, false, false, Banner.BANNER_3)]
	[InlineData(1, true, false, Banner.BANNER_4)]
	[InlineData(1, true, true, Banner.BANNER_5)]
	public void LotteryBringsTheBannerWhoseTimeHasCome (int chapter, bool reviewRecent, bool videoRecent, int id)
	{
		PlayerPrefs.SetInt("chapter", chapter);
		// The prologue of the given chapter and both flick tutorials are marked done, so nothing
		// stops the lottery from running.
		PlayerPrefs.SetInt("proStory" + chapter, 1);
		PlayerPrefs.SetInt("tutorialFlickBaggage", 2);
		PlayerPrefs.SetInt("tutorialFlick", 2);
		// A review or video time of now makes the lottery skip that banner: chapter 1 then gives
		// 3, with a recent review 4, and with both recent 5.
		if (reviewRecent) PlayerPrefs.SetString("lotteryReviewLastTime", DateTime.Now.ToString());
		if (videoRecent) PlayerPrefs.SetString("lotteryAdverLastTime", DateTime.Now.ToString());
		Player.Run(300);
		Assert.Equal(Banner.Mode.none, Area.Instance.banner.GetMode());

		// Moving the start time one minute back lets the lottery run on the next step, and the
		// banner must then be in fade-in.
		MainManager.Instance.startTime = DateTime.Now.AddMinutes(-1);
		Player.Run(1);
		Assert.Equal(id, Area.Instance.banner.GetId());
		Assert.Equal(Banner.Mode.fadein, Area.Instance.banner.GetMode());
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void VideoBannerPlaysTheVideoAndItsLeaderBannerGivesAFortySecondFever ()
	{
		Play("lotteryAdverRestInMinuteTime");
		Area before = Area.Instance;
		Assert.Equal(Banner.BANNER_4, before.banner.GetId());
		// The stub's Show prints this line and fires its start, complete and close callbacks
		// inside the click.
		Assert.Contains("[ad] video shown", Printed(() => Player.Click("Area.PushBanner", null)));
		Player.Run(300);

		Area area = Area.Instance;
		// After the video, Area.Instance is a new object, so checks from here on read area and not
		// before.
		Assert.NotSame(before, area);
		Assert.Equal(MainManager.MOVIE_STATE_LOADED, MainManager.Instance.movieState);
		Assert.Equal(0f, PlayerPrefs.GetFloat("lotteryAdverRestInMinuteTime"));
		Assert.Equal(Banner.BANNER_2, area.banner.GetId());
		Player.Click("Area.PushBanner", null);
		Player.Run(200);
		Assert.Equal(Area.Mode.play, area.GetMode());
		// The leader banner's fever is 40 seconds, and 200 steps of play have already used up part
		// of it, so only the 38 to 40 range is checked.
		Assert.InRange(area.feverTime, 38f, 40f);
		Assert.Equal(0f, PlayerPrefs.GetFloat("lotterySaleLeaderRestInMinuteTime"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	// セールとレビュー：消えて、抽選を戻して、30秒のフィーバー（レビューはストアを開いて isReview）
	[Theory]
	[InlineData("lotterySaleRestInMinuteTime", Banner.BANNER_1)]
	[InlineData("lotteryReviewRestInMinuteTime", Banner.BANNER_3)]
	public void PushedBannerFadesOutAndStartsAThirtySecondFever (string restKey, int id)
	{
		Play(restKey);
		Area area = Area.Instance;
		Assert.Equal(id, area.banner.GetId());
		string printed = Printed(() => Player.Click("Area.PushBanner", null));
		// The fade-out and the zeroed rest take effect within the click itself, before any step
		// runs.
		Assert.Equal(Banner.Mode.fadeout, area.banner.GetMode());
		Assert.Equal(0f, PlayerPrefs.GetFloat(restKey));
		Player.Run(10);
		Assert.Equal(Area.Mode.feverReady, area.GetMode());
		Assert.Equal(30f, area.feverTime);
		bool review = id == Banner.BANNER_3;
		// Only the review banner prints the store address, sets isReview to 1 in PlayerPrefs and
		// sets area.isReview.
		Assert.Equal(review, printed.Contains("[open] " + MainManager.STORE_FSJ48_URL));
		Assert.Equal(review ? 1 : 0, PlayerPrefs.GetInt("isReview"));
		Assert.Equal(review, area.isReview);

		// テロップ中にもう一度押しても、フィーバーは一度だけ
		Player.Click("Area.PushBanner", null);
		Player.Run(300);
		Assert.Equal(Area.Mode.play, area.GetMode());
		// The range shows the second push during the caption did not reset the 30 seconds; a
		// second fever would have left more than 29.
		Assert.InRange(area.feverTime, 1f, 29f);
	}

	// ワープ：動画のあと30分の放置分が進み、コンボスルーでコンボは残る
	[Fact]
	public void WarpBannerRunsThirtyMinutesOfOfflineProgressKeepingTheCombo ()
	{
		PlayerPrefs.SetInt("combo", 7);
		Play("lotteryWarpRestInMinuteTime");
		Assert.Equal(Banner.BANNER_5, Area.Instance.banner.GetId());
		Player.Click("Area.PushBanner", null);
		// The meter is read before any step, so the check compares against the value the warp
		// started from.
		float next = PlayerPrefs.GetFloat("nextBaggageMeter");
		Player.Run(5);

		// 最低速で30分：メンバー25人、5人に1人がゴンドラへ（5か所で満杯）
		Assert.Equal(next + 24 * 0.1f, PlayerPrefs.GetFloat("meter"), 3);
		Assert.Equal(5, Walkway.GetDropCount());
		Assert.Equal(7, PlayerPrefs.GetInt("combo"));
		// The combo of 7 survives the warp, and the combo-through flag is cleared again once it
		// ends.
		Assert.False(MainManager.Instance.isCombothrough);
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void FeverSweepsTheGondolaThenCountsDownToTheNormalStage ()
	{
		// Cage level 9 with five gondola members gives a full gondola for the fever to sweep.
		PlayerPrefs.SetInt("cageLevel", 9);
		PlayerPrefs.SetString("dropList", DropList(GONDOLA_FIVE));
		Play("lotterySaleRestInMinuteTime");
		Area area = Area.Instance;
		Conveyor walkway = Walkway;
		Assert.Equal(5, walkway.GetDropCount());
		Player.Click("Area.PushBanner", null);
		Player.Run(200);

		Transform game = area.transform.parent;
		Assert.Equal(Area.Mode.play, area.GetMode());
		// A sweep empties the gondola, pays for the five members, swaps the left car away from
		// fire and sets the walkway speed to 0.5.
		Assert.Equal(0, walkway.GetDropCount());
		Assert.True(MainManager.Instance.money > 0);
		Assert.True(area.feverCarFlag);
		Assert.NotEqual(GlobalData.CAR_50_FIRE, game.FindChild("UI_Back/Car/LeftCar").GetComponent<Car>().GetId());
		Assert.Equal(0.5f, walkway.GetSpeed());
		Assert.Equal("numList[2]", game.FindChild("UI_Back/RemainingMeter/FeverTime/Num2(Image)").GetComponent<Image>().sprite.name);
		Assert.StartsWith("Texture/BG_fever", game.FindChild("UI_Under/Background").GetComponent<Image>().sprite.name);
		Player.Run(1);
		float next = Field<float>(area, "nextBaggageMeter");
		// One step after the fever starts, the next member is due within 0.034 of the walkway
		// meter, so members come at once and not after a long gap.
		Assert.InRange(next - walkway.GetMeter(), 0f, 0.034f);

		// The caps of 4000 and 20000 steps bound the waits: first the fever timer runs out, then
		// the car flag clears and the left car returns to fire.
		for (int i = 0; i < 4000 && area.feverTime > 0f; i++) Player.Run(1);
		Assert.False(game.FindChild("UI_Back/RemainingMeter/FeverTime").gameObject.activeSelf);
		Assert.Equal("Texture/BG_normal_a", game.FindChild("UI_Under/Background").GetComponent<Image>().sprite.name);
		for (int i = 0; i < 20000 && area.feverCarFlag; i++) Player.Run(1);
		Assert.Equal(GlobalData.CAR_50_FIRE, game.FindChild("UI_Back/Car/LeftCar").GetComponent<Car>().GetId());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Game プレハブの UI/FeverEff の粒：左下へ流れ、端で戻る
	[Fact]
	public void FeverParticlesDriftAndWrap ()
	{
		Play("lotterySaleRestInMinuteTime");
		Transform eff = Area.Instance.transform.parent.FindChild("UI/FeverEff");
		Transform a = new GameObject("a").transform;
		Transform b = new GameObject("b").transform;
		a.SetParent(eff);
		b.SetParent(eff);
		// b starts 10 units right of the -700 edge, so one step of -20 takes it past the edge and
		// makes it wrap.
		a.localPosition = new Vector3(0f, 0f);
		b.localPosition = new Vector3(-690f, 0f);
		// FeverEff is added here after the two children are placed, so it only ever moves a and b.
		eff.gameObject.AddComponent<FeverEff>();
		Player.Click("Area.PushBanner", null);
		Player.Run(2);

		// フィーバーで出た次のフレームから一歩ずつ (-20, -10)、x -700 より左は (+1500, +750)
		Assert.True(eff.gameObject.activeInHierarchy);
		Assert.Equal(new Vector3(-20f, -10f), a.localPosition);
		// b goes -690 - 20 = -710, which is past -700, so it wraps to (790, 740), while a, not
		// past the edge, simply ends at (-20, -10).
		Assert.Equal(new Vector3(-710f + 1500f, -10f + 750f), b.localPosition);
	}
}
