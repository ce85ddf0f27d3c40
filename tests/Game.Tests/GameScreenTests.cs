/*
 * Checks the main game screen: speeding up the walkway, sorting members and the combo, the full
 * gondola, the photographer's article, upgrades, the end of a chapter and the icons that pause
 * play. StartWith builds a save file in a new temporary folder and restarts the game from it,
 * while the other tests start through StartGame. WaitForMember polls the walkway step by step,
 * Sort flicks a member towards the car of its colour, and Price reads chapter-0 prices so that
 * money can be compared exactly; money starts from zero unless a save sets it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// ゲーム画面：花道の加速、仕分けとコンボ、ゴンドラ、スクープ記事、強化、章の終わり、アイコン
public class GameScreenTests : GameTest
{
	private const string CONVEYOR = "Container/Game/Area/Conveyor";
	private const string MEMBER = CONVEYOR + "/Baggage(Clone)";
	/// <summary>
	/// Int prefs marking the prologue and all five tutorials done; StartWith adds the caller's ints
	/// right after it.
	/// </summary>
	private const string DONE = "\"proStory0\":1,\"tutorialFlickBaggage\":2,\"tutorialFlick\":2,\"tutorialCage\":2,\"tutorialFever\":2,\"tutorialRemodel\":2";

	// 用意したセーブで起動し直す（プロローグ済み、チュートリアル済み）
	private static void StartWith(string ints, string floats = "", string strings = "")
	{
		string dir = Path.Combine(Path.GetTempPath(), "fsj48-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		// ints must begin with a comma when not empty, as in ",\"money\":5000", because it is
		// joined straight after DONE; floats and strings stand alone inside their own braces.
		File.WriteAllText(Path.Combine(dir, "prefs.json"), "{\"ints\":{" + DONE + ints + "},\"floats\":{" + floats + "},\"strings\":{" + strings + "}}");
		// The variable stays set for the rest of the process, so a later Player.Start with no new
		// StartWith reads the same folder.
		Environment.SetEnvironmentVariable("FSJ48_DATA", dir);
		Player.Start();
		Player.Run(200);
	}

	private static Baggage WaitForMember(Predicate<Baggage> match)
	{
		// Gives up after 5000 steps; Find then returns null, and the caller fails on it.
		for (int i = 0; i < 5000 && !Walkway.GetBaggageMoveList().Exists(match); i++) Player.Run(1);
		return Walkway.GetBaggageMoveList().Find(match);
	}

	// 合う方の看板へフリック
	private static void Sort(Baggage member)
	{
		// Blue members go 60 to the right and all others 60 to the left, with 60 steps for the
		// member to land.
		Player.Flick(MEMBER, member.GetColor() == Baggage.COLOR_BLUE ? 60f : -60f, 0f);
		Player.Run(60);
	}

	private static int Price(int id)
	{
		// Only chapter-0 prices are read, so tests using Price must play in chapter 0.
		return (int)SettingData.chapterBaggageIdList[0][id]["money"];
	}

	[Fact]
	public void DraggingTheWalkwayDownSpeedsItUpToTheMotorMaximum()
	{
		StartGame();
		// Dragging down slows the walkway to its lowest speed, and three drags up bring it to
		// level 0's highest.
		Player.Drag(CONVEYOR, "Conveyor", 0f, 40f);
		Player.Run(30);
		Assert.Equal(SettingData.speedMinLevelList[0], Walkway.GetSpeed());
		for (int i = 0; i < 3; i++) {
			Player.Drag(CONVEYOR, "Conveyor", 0f, -40f);
			Player.Run(30);
		}
		Assert.Equal(SettingData.speedMaxLevelList[0], Walkway.GetSpeed());
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void SecondSortInARowShowsTheComboAndPaysItsMultiplier()
	{
		StartGame();
		Baggage first = WaitForMember(b => true);
		int firstPrice = Price(first.GetId());
		Sort(first);
		Assert.Equal(firstPrice, MainManager.Instance.money);
		Assert.Null(GameObject.Find("Container/Game/UI_Move/Combo/Combo(Clone)"));

		Baggage second = WaitForMember(b => true);
		int secondPrice = Price(second.GetId());
		Player.Flick(MEMBER, second.GetColor() == Baggage.COLOR_BLUE ? 60f : -60f, 0f);
		Player.Run(40);
		Assert.NotNull(GameObject.Find("Container/Game/UI_Move/Combo/Combo(Clone)"));
		Assert.Equal(2, Area.Instance.combo);
		// The second sort in a row pays at 1.1: a price of 100 adds 110 to the first payment, and
		// the cast drops any fraction.
		Assert.Equal(firstPrice + (int)(secondPrice * 1.1f), MainManager.Instance.money);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// 正しい仕分けで combo になったときの倍率
	[Theory]
	[InlineData(1, 1.0f)]
	[InlineData(9, 1.1f)]
	[InlineData(10, 1.2f)]
	[InlineData(29, 1.3f)]
	[InlineData(30, 1.5f)]
	[InlineData(999, 1.5f)]
	public void ComboMultiplierBands(int combo, float multiplier)
	{
		StartGame();
		Baggage member = WaitForMember(b => true);
		int price = Price(member.GetId());
		// Presetting combo - 1 makes this sort reach exactly combo, and money from zero then
		// equals the single payment, so (int)(price * multiplier) is checked.
		Area.Instance.combo = combo - 1;
		Sort(member);
		Assert.Equal(combo, Area.Instance.combo);
		Assert.Equal((int)(price * multiplier), MainManager.Instance.money);
	}

	[Fact]
	public void SortingRulesByCar()
	{
		StartGame();
		Car car = GameObject.Find("Container/Game/UI_Back/Car/LeftCar").GetComponent<Car>();
		Baggage member = WaitForMember(b => true);
		int id = member.GetId();
		member.Set(id, Baggage.COLOR_RED);
		car.Set(GlobalData.CAR_50_FIRE);
		// A fire car takes red and a water car does not, while CAR_52_ATE takes any member.
		Assert.True(Area.Instance.IsSorting(car, member));
		car.Set(GlobalData.CAR_51_WATER);
		Assert.False(Area.Instance.IsSorting(car, member));
		car.Set(ResourceSprite.CAR_52_ATE);
		Assert.True(Area.Instance.IsSorting(car, member));
		// A car set to the member's id takes her only with a matching colour or with no colour
		// given, and another id never.
		car.Set(id, Baggage.COLOR_RED);
		Assert.True(Area.Instance.IsSorting(car, member));
		car.Set(id, Baggage.COLOR_BLUE);
		Assert.False(Area.Instance.IsSorting(car, member));
		car.Set(id + 1);
		Assert.False(Area.Instance.IsSorting(car, member));
		car.Set(id);
		Assert.True(Area.Instance.IsSorting(car, member));

		// 右が 52（何でも）：左に合う赤を右へは不正解
		car.Set(GlobalData.CAR_50_FIRE);
		GameObject.Find("Container/Game/UI_Back/Car/RightCar").GetComponent<Car>().Set(ResourceSprite.CAR_52_ATE);
		Area.Instance.combo = 5;
		// The red member goes right to the 52 car although that car takes anyone, because the left
		// car fits her; so the combo drops from 5 to 0 and nothing is paid.
		Player.Flick(MEMBER, 60f, 0f);
		Player.Run(60);
		Assert.Equal(0, Area.Instance.combo);
		Assert.Equal(0, MainManager.Instance.money);
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void FullGondolaStopsTheWalkwayUntilASwipeMakesRoom()
	{
		// ゴンドラ（5人）に4人
		StartWith("", "", "\"dropList\":\"01001010020000102002" + string.Concat(Enumerable.Repeat("ee000", 46)) + "\"");
		// Four 5-character entries plus 46 fillers make 50 entries with four members in a gondola
		// of five.
		Assert.Equal(4, Walkway.GetDropCount());
		Player.Drag(CONVEYOR, "Conveyor", 0f, -40f);
		for (int i = 0; i < 3000 && Walkway.GetDropCount() < 5; i++) Player.Run(1);
		// Two more steps after the fifth lands let the walkway stop and show the stop balloon.
		Player.Run(2);
		Assert.Equal(Conveyor.Mode.stop, Walkway.GetMode());
		Assert.True(GameObject.Find("Container/Game/UI_Back/RemainingMeter/FukidashiStop").activeInHierarchy);
		// 満杯のゴンドラに落ちたメンバーは置き場へ戻る
		Baggage late = Walkway.MoveBaggage(1, 1);
		// A member dropped into the full gondola is turned off and her drop animation is cleared,
		// so she never joins it.
		Walkway.RemoveBaggageAddDropBaggage(late, -240, 0);
		Assert.False(late.gameObject.activeSelf);
		Assert.Equal(Baggage.STATE_NONE, late.toDropAnim);
		Image back = Field<Image>(Area.Instance, "fukidashiStopBackImage");
		bool shown = back.enabled;
		Player.Run(40);
		// The balloon's back image changes state within 40 steps, so it is blinking and not held
		// still.
		Assert.NotEqual(shown, back.enabled);

		Baggage swept = Player.Find("Container/Game/UI_Move/Drop/Baggage(Clone)").GetComponent<Baggage>();
		int price = Price(swept.GetId());
		Player.Flick("Container/Game/UI_Move/Drop/Baggage(Clone)", 0f, -300f);
		Player.Run(120);
		Assert.Equal(price, MainManager.Instance.money);
		// Sweeping a gondola member down pays her price but ends the combo, and the space made
		// lets the walkway move again.
		Assert.Equal(0, Area.Instance.combo);
		Assert.Equal(4, Walkway.GetDropCount());
		Assert.Equal(Conveyor.Mode.move, Walkway.GetMode());
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void SwipeFromAboveTakesTheGondolaMemberItEndsOn()
	{
		// ゴンドラの真ん中に1人。花道のメンバーを仕分けてから、画面の真ん中から彼女の上端（9.6 単位下）まで
		StartWith("", "", "\"dropList\":\"ee000ee00001001" + string.Concat(Enumerable.Repeat("ee000", 47)) + "\"");
		Player.Run(50);
		Sort(WaitForMember(b => true));
		// The flick starts at the middle of the screen and goes 575 down to her top edge; the
		// gondola emptying shows the swipe takes the member it ends on.
		Player.Flick("Container/Game/UI_Move/Drop", 0f, -575f);
		Player.Run(120);
		Assert.Equal(0, Walkway.GetDropCount());
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void TappedPhotographerOpensTheArticleAndReturnGoesOn()
	{
		// モーター Lv6 で記事15のカメラマンが最初に来る
		StartWith(",\"motorLevel\":5");
		Baggage photographer = WaitForMember(b => b.GetSpecial() != null);
		Assert.Equal(15, (int)photographer.GetSpecial()["id"]);
		Player.Run(60);
		// A flick of zero length is a tap, which opens the article and pauses in detail mode.
		Player.Flick(MEMBER, 0f, 0f);
		Player.Run(100);
		Assert.Equal(Area.Mode.pauseDetail, Area.Instance.GetMode());
		Assert.Equal("発行部数 : 1", GameObject.Find("Container/Game/UI/Detail/Page/Possesion(Text)").GetComponent<Text>().text);
		// Tapping the photographer pays the price of member 30.
		Assert.Equal(Price(30), MainManager.Instance.money);

		Player.Down("Container/Game/UI/Detail/Return", "UIDetail");
		Player.Up("Container/Game/UI/Detail/Return", "UIDetail");
		Player.Run(30);
		Assert.Equal(Area.Mode.play, Area.Instance.GetMode());
		Assert.Null(GameObject.Find("Container/Game/UI/Detail"));
		// Item 15 is counted as owned once the article is closed.
		Assert.Equal(1, PlayerPrefs.GetInt("item15"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void LevelUpSignShowsWhenTheMoneyJustPaysTheUpgrade()
	{
		// 5000 is just enough for the motor upgrade, so the level-up sign is lit.
		StartWith(",\"money\":5000");
		Player.Run(60);
		Assert.True(Field<Image>(Area.Instance, "powerMotorLevelUpImage").enabled);
	}

	[Fact]
	public void UpgradesTakeMoneyRaiseLevelsAndSurviveARestart()
	{
		StartWith(",\"money\":12000");
		Player.Click("Area.OpenPopupMotor", null);
		Player.Run(2);
		Assert.Equal(Area.Mode.pause, Area.Instance.GetMode());
		Player.Click("Area.BuyPopupMotor", null);
		Player.Click("Area.ClosePopup", null);
		Player.Click("Area.OpenPopupCage", null);
		Player.Click("Area.BuyPopupCage", null);
		Player.Click("Area.ClosePopup", null);
		// Motor and cage together take 10000 of the 12000 and raise each level to 1, with speed
		// and gondola size read from the level-1 settings.
		Assert.Equal(2000, MainManager.Instance.money);
		Assert.Equal(SettingData.speedMaxLevelList[1], Walkway.GetSpeedMax());
		Assert.Equal(SettingData.dropCountMaxList[1], Walkway.GetDropCountMax());
		Assert.Equal("Texture/gondola_02", GameObject.Find("Container/Game/UI_Move/Vessel(Image)").GetComponent<Image>().sprite.name);

		// お金が足りない：ボタンは暗く、買っても何もしない
		Player.Click("Area.OpenPopupOil", null);
		// With too little money the button is greyed to half brightness and buying does nothing.
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), GameObject.Find("Container/Game/UI/Popup/Oil/BuyOil(Button)").GetComponent<Image>().color);
		Player.Click("Area.BuyPopupOil", null);
		Assert.Equal(0, Walkway.oilLevel);
		Assert.Equal(2000, MainManager.Instance.money);
		Player.Click("Area.ClosePopup", null);
		Player.Run(2);
		Assert.Equal(Area.Mode.play, Area.Instance.GetMode());

		// The restart reads the same save folder, so levels and money must have been saved.
		Player.Start();
		Player.Run(200);
		Assert.Equal(1, Walkway.motorLevel);
		Assert.Equal(1, Walkway.cageLevel);
		Assert.Equal(2000, MainManager.Instance.money);
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void LastMemberIsTheChapterClearItemNearTheGoal()
	{
		StartWith("", "\"meter\":4.9");
		WaitForMember(b => true);
		Assert.True(Field<bool>(Area.Instance, "lastBaggageFlag"));
		// Near the goal the last member is due 0.08 before the goal meter.
		Assert.Equal(Area.Instance.GetGoalMeter() - 0.08f, Field<float>(Area.Instance, "nextBaggageMeter"));
		Baggage last = WaitForMember(b => b.GetId() == 30);
		Assert.Equal(SettingData.chapterDataList[0]["clearItemId"].ToString(), last.GetSpecial()["id"].ToString());
		Player.Run(300);
		Assert.DoesNotContain(Walkway.GetBaggageMoveList(), b => b != last && b.GetId() == 30);
		// No other member with id 30 is left, and two members remain between the walkway and the
		// gondola.
		Assert.Equal(2, Walkway.GetBaggageMoveList().Count + Walkway.GetDropCount());
	}

	[Fact]
	public void ClearItemEndsTheChapterAndTheEpilogueLeadsToTheNextPrologue()
	{
		StartWith("", "\"meter\":4.9");
		Sort(WaitForMember(b => true));
		WaitForMember(b => b.GetId() == 30);
		Player.Flick(MEMBER, 0f, 0f);
		Player.Run(100);
		Player.Down("Container/Game/UI/Detail/Return", "UIDetail");
		Player.Up("Container/Game/UI/Detail/Return", "UIDetail");
		Player.Run(300);
		Assert.Equal(MainManager.Mode.epiStory, MainManager.Instance.GetMode());
		// The epilogue is a single Story under Container, not a second copy.
		Assert.Single(PlayerLoop.AllObjects(), g => g.name == "Story" && g.transform.parent != null && g.transform.parent.name == "Container");

		// Pages on until the share panel appears, 40 tries at most.
		for (int i = 0; i < 40 && GameObject.Find("Container/Story/UI/ShareBack") == null; i++) {
			Player.Click("Story.NextPage", null);
			Player.Run(300);
		}
		// The first interstitial close brings the review request, and the second goes on to the
		// next chapter's prologue.
		Player.Click("MainManager.ShowAdvertisingInterstitial", "7");
		Player.Run(10);
		Assert.NotNull(GameObject.Find("Container/Story/UI/RequestReview"));
		Player.Click("MainManager.ShowAdvertisingInterstitial", "7");
		Player.Run(10);
		Assert.Equal(MainManager.Mode.proStory, MainManager.Instance.GetMode());
		Assert.Equal(1, PlayerPrefs.GetInt("chapter"));
		Assert.Equal(1, PlayerPrefs.GetInt("epiStory0"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void IconsOpenTheAddressOrPauseTheGameUntilReturn()
	{
		StartWith("");
		Player.Run(100);
		// The icon opens an address; the ones below pause play instead.
		Assert.StartsWith("[open] https://apps.example/", Printed(() => Player.Click("Area.JumpObtenix", null)));

		string[] changes = { "Area.ChangeCollection", "Area.ChangeSetting", "Area.ChangeShop" };
		for (int i = 0; i < changes.Length; i++) {
			Player.Click(changes[i], null);
			Player.Run(60);
			float meter = Walkway.GetMeter();
			Player.Run(60);
			Assert.Equal(Area.Mode.pause, Area.Instance.GetMode());
			// While paused, the walkway meter does not move over 60 steps.
			Assert.Equal(meter, Walkway.GetMeter());
			if (i == 0) {
				// Each screen is left its own way: the collection by pressing and releasing
				// Delete, the settings by the interstitial with "6", and the shop by
				// EndShopToGame.
				Player.Down("Container/Collection/UI/Delete", "UICollection");
				Player.Up("Container/Collection/UI/Delete", "UICollection");
			}
			else if (i == 1) Player.Click("MainManager.ShowAdvertisingInterstitial", "6");
			else Player.Click("MainManager.EndShopToGame", null);
			Player.Run(60);
			Assert.Equal(Area.Mode.play, Area.Instance.GetMode());
			// After returning, play goes on and the meter moves past where it stopped.
			Assert.True(Walkway.GetMeter() > meter);
		}
		Assert.Empty(PlayerLoop.exceptions);
	}
}
