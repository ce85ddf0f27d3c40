/*
 * Tests the setting screen, the shop and the debug panel. Each test opens a screen from the game
 * with a Player click and checks PlayerPrefs, MainManager and Area. ReturnToGame confirms that
 * both managers are back in play mode. The debug tests build the panel's input fields and then
 * press SetData to write them into the save.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 設定画面、ショップ、デバッグパネル
public class SettingShopTests : GameTest
{
	/// <summary>
	/// change names an Area method, for example "ChangeShop"; the five frames let the screen change
	/// finish.
	/// </summary>
	private static void Open(string change)
	{
		StartGame();
		Player.Click("Area." + change, null);
		Player.Run(5);
	}

	private static void ReturnToGame(string click, string arg)
	{
		Player.Click(click, arg);
		Player.Run(5);
		// Both modes are checked, since MainManager can show the game while Area is still paused.
		Assert.Equal(MainManager.Mode.game, MainManager.Instance.GetMode());
		Assert.Equal(Area.Mode.play, Area.Instance.GetMode());
	}

	[Fact]
	public void SettingSwitchesSoundOffForRestartAndManualComesBackToIt()
	{
		Open("ChangeSetting");
		Assert.NotNull(GameObject.Find("Container/Setting/UI/Sound/On(Image)"));
		Player.Click("Setting.ChangeSound", null);
		Assert.Equal("0", PlayerPrefs.GetString("sound"));
		Assert.NotNull(GameObject.Find("Container/Setting/UI/Sound/Off(Image)"));
		Player.Click("Setting.Review", null);
		Assert.Equal(1, PlayerPrefs.GetInt("isReview"));
		Assert.True(Area.Instance.isReview);

		// The manual hides the banner and opens the story at page 1/18; skipping it shows the
		// banner again and returns to the setting screen, not to the game.
		Assert.Contains("[ad] banner hidden", Printed(() => Player.Click("Setting.Manual", null)));
		Player.Run(100);
		Assert.Null(GameObject.Find("Container/Setting"));
		Assert.Contains("[1/18]", Player.Show("Container/Story/UI"));
		Assert.Contains("[ad] banner shown", Printed(() => Player.Click("Story.ProStoryTutorialSkip", null)));
		Player.Run(2);
		Assert.Null(GameObject.Find("Container/Story"));
		Assert.NotNull(GameObject.Find("Container/Setting"));
		ReturnToGame("MainManager.ShowAdvertisingInterstitial", "6");

		// 再起動：音は出ない
		string printed = Printed(() => { Player.Start(); Player.Run(400); });
		Assert.False(MainManager.Instance.sound);
		Assert.DoesNotContain("♪", printed);
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void SoundEffectWithEveryChannelPlayingGetsNoChannel()
	{
		Player.Run(200);
		// Playing the same effect SE_MAX times takes every channel, so one more call has no free
		// channel and returns -1.
		for (int i = 0; i < SoundManager.se.SE_MAX; i++) SoundManager.Instance.PlaySE(SoundManager.se.SE_DECISION);
		Assert.Equal(-1, SoundManager.Instance.PlaySE(SoundManager.se.SE_DECISION));
	}

	[Fact]
	public void NotificationOffMeansPauseSchedulesNothing()
	{
		AndroidNotificationManager notifications = SA_Singleton<AndroidNotificationManager>.instance;
		StartGame();
		Player.Execute("pause");
		Assert.Single(notifications.ScheduledNotifications);
		Player.Execute("resume");
		Player.Run(5);

		Player.Click("Area.ChangeSetting", null);
		Player.Run(5);
		Player.Click("Setting.ChangeNotification", null);
		Assert.Equal("0", PlayerPrefs.GetString("notification"));
		ReturnToGame("MainManager.ShowAdvertisingInterstitial", "6");
		Player.Execute("pause");
		Assert.Empty(notifications.ScheduledNotifications);
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void ShopPurchaseUnpaidLeavesMoneyAndPaidAddsGoodsZeni()
	{
		Open("ChangeShop");
		// The cover is active while a purchase is in progress and blocks further input.
		GameObject cover = Player.Find("Container/Shop/UI/Cover(Image)");
		Assert.False(cover.activeSelf);
		Player.Click("Shop.PurchaseGoods01", null);
		Assert.True(cover.activeSelf);
		// With no payment set up, the purchase fails within two frames: the cover goes away and
		// money stays at 0.
		string printed = Printed(() => Player.Run(2));
		Assert.Contains("[dialog] Product Purchase Failed", printed);
		Assert.False(cover.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("money"));

		// This lets only the next purchase succeed, so Goods03 adds 35000000 to both the save and
		// MainManager.money.
		SA_Singleton<AndroidInAppPurchaseManager>.instance.PayNextPurchaseForTest();
		Player.Click("Shop.PurchaseGoods03", null);
		printed = Printed(() => Player.Run(3));
		Assert.Contains("[dialog] 購入が完了しました: 35000000ゼニが追加されました", printed);
		Assert.False(cover.activeSelf);
		Assert.Equal(35000000, PlayerPrefs.GetInt("money"));
		Assert.Equal(35000000, MainManager.Instance.money);
		ReturnToGame("MainManager.EndShopToGame", null);
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void PurchaseWhileOneIsProcessingIsIgnored()
	{
		Open("ChangeShop");
		Player.Click("Shop.PurchaseGoods01", null);
		Player.Click("Shop.PurchaseGoods02", null);
		// ストアに届くのは最初の購入だけ
		string printed = Printed(() => Player.Run(3));
		// Counting lines, not just searching the text, proves that the second click never reached
		// the store.
		Assert.Single(printed.Split('\n'), line => line.Contains("[dialog] Product Purchase Failed"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	// デバッグパネル：シーンにある入力欄を並べる
	private static TestDebug LayOutDebugPanel()
	{
		Transform main = new GameObject("TestDebug").transform.FindChild("UI/Main");
		string[] names = { "Money", "Chapter", "Round", "Combo", "Meter", "Banner1", "Banner2", "Banner3", "Banner4", "Banner5", "heroSubjugation", "heroineSubjugation" };
		foreach (string name in names) main.FindChild(name + "(InputField)").gameObject.AddComponent<InputField>();
		// Item fields go from 0 to 25 (26 fields) and monster fields from 0 to 16 (17 fields); the
		// bounds are inclusive.
		for (int i = 0; i <= 25; i++) main.FindChild("Item_InputField_" + i).gameObject.AddComponent<InputField>();
		for (int i = 0; i <= 16; i++) main.FindChild("Mon_InputField_" + i).gameObject.AddComponent<InputField>();
		// TestDebug is added last, after every InputField exists, because the asserts right after
		// expect the fields already filled from the save.
		return main.parent.parent.gameObject.AddComponent<TestDebug>();
	}

	private static void Input(string name, string text)
	{
		// Find returns null when no object has that name, so a wrong name fails here with a
		// NullReferenceException.
		GameObject.Find(name).GetComponent<InputField>().text = text;
	}

	[Fact]
	public void DebugPanelShowsSaveAndSetDataSavesIt()
	{
		StartGame();
		PlayerPrefs.SetInt("money", 1234);
		PlayerPrefs.SetInt("item3", 2);
		LayOutDebugPanel();
		Assert.Equal("1234", GameObject.Find("Money(InputField)").GetComponent<InputField>().text);
		Assert.Equal("1", GameObject.Find("Chapter(InputField)").GetComponent<InputField>().text);
		Assert.Equal("2", GameObject.Find("Item_InputField_3").GetComponent<InputField>().text);

		Input("Money(InputField)", "99999");
		Input("Combo(InputField)", "7");
		Input("Meter(InputField)", "12.5");
		Input("Item_InputField_3", "5");
		Input("Mon_InputField_4", "1");
		Player.Click("TestDebug.SetData", null);
		Assert.Equal(99999, PlayerPrefs.GetInt("money"));
		Assert.Equal(99999, MainManager.Instance.money);
		Assert.Equal(7, PlayerPrefs.GetInt("combo"));
		Assert.Equal(7, Area.Instance.combo);
		Assert.Equal(12.5f, PlayerPrefs.GetFloat("meter"));
		Assert.Equal(5, PlayerPrefs.GetInt("item3"));
		// Mon_InputField_4 is written to the save key monsterFireSubjugation4.
		Assert.Equal(1, PlayerPrefs.GetInt("monsterFireSubjugation4"));
		// After a SetData that changed data, debugNum is 2; after one with no changes it is 1, and
		// the game returns two frames later.
		Assert.Equal(2, MainManager.Instance.debugNum);

		// 変わりがなければゲームへ
		Player.Click("TestDebug.SetInput", null);
		// The debug mode is forced here so that the Game container is gone before the unchanged
		// SetData.
		MainManager.Instance.SetMode(MainManager.Mode.debug);
		Player.Run(1);
		Assert.Null(GameObject.Find("Container/Game"));
		Player.Click("TestDebug.SetData", null);
		Assert.Equal(1, MainManager.Instance.debugNum);
		Player.Run(2);
		Assert.Equal(MainManager.Mode.game, MainManager.Instance.GetMode());
		Assert.Equal(Area.Mode.play, Area.Instance.GetMode());
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void DebugChapterSetsStoryFlagsOfEarlierChapters()
	{
		StartGame();
		LayOutDebugPanel();
		Input("Chapter(InputField)", "3");
		Input("Round(InputField)", "1");
		Input("Combo(InputField)", "7");
		// 数字でない欄があっても残りは反映される
		Input("heroSubjugation(InputField)", "");
		Player.Click("TestDebug.SetData", null);
		// Chapter input 3 is saved as chapter 2. Chapter 1's story and game flags become 2
		// (finished) and chapter 2's flags become 1.
		Assert.Equal(2, PlayerPrefs.GetInt("chapter"));
		Assert.Equal(1, PlayerPrefs.GetInt("round"));
		foreach (string flag in new[] { "proStory", "game", "epiStory" }) {
			Assert.Equal(2, PlayerPrefs.GetInt(flag + "1"));
			Assert.Equal(1, PlayerPrefs.GetInt(flag + "2"));
		}
		// The combo stays 0 even though 7 was entered in the same SetData as the chapter change.
		Assert.Equal(0, PlayerPrefs.GetInt("combo"));
		Assert.Equal(2, MainManager.Instance.debugNum);
		Player.Run(2);
		Assert.Equal(2, MainManager.Instance.chapter);
		Assert.Empty(PlayerLoop.exceptions);
	}
}
