/*
 * Checks the collection screen: its tabs, the goods and member detail pages, story replay, sharing
 * and leaving. Every button is driven as the event system would drive it, with press, release,
 * pointer exit, drag and flick on paths under Collection/UI/, and the screen is read back from
 * Text contents and Image sprite names. Console output goes into a StringWriter for each test, so
 * lines printed by the stubs (interstitials, shares, opened addresses, music) can be counted or
 * searched. Dispose releases the pointer and restores standard output, so neither a held press nor
 * the capture carries over into the next test.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// コレクション画面（Collection・UICollection・UIDetail）：ボタンはイベントシステムの押下・離す・外れる・ドラッグで
public class CollectionTests : GameTest, IDisposable
{
	private const string UI = "Collection/UI/";
	/// <summary>
	/// xUnit creates a new instance for each test, so each test counts only its own printed lines.
	/// </summary>
	private readonly StringWriter output = new StringWriter();

	public CollectionTests()
	{
		// Console.SetOut is process-wide, so from here on the stubs' printed lines land in output,
		// which Count and the share checks read.
		Console.SetOut(output);
	}

	// 押したままの指を離してから（次のテストに残さない）
	public void Dispose()
	{
		Input.SetMouse(Input.mousePosition, false);
		// One frame lets the game see the release before standard output is restored with
		// AutoFlush.
		PlayerLoop.Frame();
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
	}

	private static Collection OpenCollection()
	{
		StartGame();
		Player.Click("Area.ChangeCollection", null);
		// Ten steps let the collection screen appear before it is looked up by name.
		Player.Run(10);
		return GameObject.Find("Collection").GetComponent<Collection>();
	}

	// 押して、動かさずに離す
	private static void Press(string path, string type)
	{
		Player.Down(UI + path, type);
		// A release with no movement between it and the press counts as a tap; a flick between
		// them counts as a scroll and opens nothing.
		Player.Up(UI + path, type);
	}

	private static void Turn(string path)
	{
		// Page turns act on the press alone; the 40 steps let the page animation finish before the
		// next read.
		Player.Down(UI + path, "UIDetail");
		Player.Run(40);
	}

	private static string Text(string path)
	{
		return Player.Find(UI + path).GetComponent<Text>().text;
	}

	private static string SpriteName(string path)
	{
		return Player.Find(UI + path).GetComponent<Image>().sprite.name;
	}

	private int Count(string printed)
	{
		// Splitting on the text gives one more piece than it has matches: "a X b X" split on X
		// gives 3 pieces, so 2; empty output gives 1 piece, so 0.
		return output.ToString().Split(printed).Length - 1;
	}

	[Fact]
	public void TabsSwitchListsAndGoodsShowCompletionAndOwnedInColour()
	{
		// Goods 0 owned twice and goods 3 once decide which list items show a coloured sprite and
		// which a silhouette.
		PlayerPrefs.SetInt("item0", 2);
		PlayerPrefs.SetInt("item3", 1);
		Collection collection = OpenCollection();
		Assert.Equal("8", Text("GoodsComplete/Num(Text)"));
		Assert.Equal("monsterFireList[0]", SpriteName("Goods/Content/No0/Item(Image)"));
		Assert.Equal("monsterSilhouetteList[3]", SpriteName("Goods/Content/No1/Item(Image)"));

		// A tab switches on the press alone, and the list it replaces is gone from the scene.
		Player.Down(UI + "Monster(Button)", "UICollection");
		Assert.Equal(Collection.Mode.monster, collection.GetMode());
		Assert.True(GameObject.Find(UI + "Monster/Content/No24") != null && GameObject.Find(UI + "Goods") == null);
		Player.Down(UI + "Story(Button)", "UICollection");
		Assert.True(GameObject.Find(UI + "Story/Content/Chapter_0/Chapter_pro_story") != null && GameObject.Find(UI + "Monster") == null);
		// The chapter-0 epilogue is not listed, because it has not been played.
		Assert.Null(GameObject.Find(UI + "Story/Content/Chapter_0/Chapter_epi_story"));
		Player.Down(UI + "Goods(Button)", "UICollection");
		Assert.True(GameObject.Find(UI + "Goods") != null && GameObject.Find(UI + "GoodsComplete") != null);
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void GoodsPageOpensOnReleaseWithoutMovingTurnsAroundBothEndsAndReturns()
	{
		PlayerPrefs.SetInt("item0", 2);
		Collection collection = OpenCollection();
		// 押したまま動かした（スクロール）なら開かない
		Player.Down(UI + "Goods/Content/No0", "UICollection");
		// A flick after the press is a scroll, so the page stays closed and the mode stays goods.
		Player.Flick(UI + "Goods/Content/No0", 0f, 100f);
		Assert.Equal(Collection.Mode.goods, collection.GetMode());

		Press("Goods/Content/No0", "UICollection");
		Assert.Equal(Collection.Mode.detailGoods, collection.GetMode());
		Assert.Equal("バスケット 亜衣", Text("DetailGoods/Page0/Name(Text)"));
		Assert.Equal("発行部数 : 2", Text("DetailGoods/Page0/Possesion(Text)"));

		Turn("DetailGoods/NonAdvance");
		// Turning back from item 0 wraps round to 24, and the drag to the left then wraps forward
		// to 0.
		Assert.Equal(24, UIDetail.itemIndex);
		Assert.Equal("？？？", Text("DetailGoods/Page1/Name(Text)"));
		Player.Drag(UI + "DetailGoods/Swipe(Image)", "UIDetail", -30f, 0f);
		Player.Run(40);
		Assert.Equal(0, UIDetail.itemIndex);
		Turn("DetailGoods/Advance");
		Assert.Equal("\n\n第２章をクリアすると出現", Text("DetailGoods/Page1/Description(Text)"));
		// 7回めのめくりでインタースティシャル
		for (int i = 0; i < 3; i++) Turn("DetailGoods/Advance");
		Assert.Equal(0, Count("[ad] interstitial shown"));
		Turn("DetailGoods/Advance");
		Assert.Equal(1, Count("[ad] interstitial shown"));

		Press("DetailGoods/Return", "UIDetail");
		Assert.Equal(Collection.Mode.goods, collection.GetMode());
		Assert.Null(GameObject.Find(UI + "DetailGoods"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void MemberProfileShowsHerCountAndAddendumAndAttributeSwitchesPageAndList()
	{
		PlayerPrefs.SetInt("item0", 1);
		// Five of this member under fire and seven under water, so each attribute change can be
		// seen in the count shown.
		PlayerPrefs.SetInt("monsterFireSubjugation0", 5);
		PlayerPrefs.SetInt("monsterWaterSubjugation0", 7);
		Collection collection = OpenCollection();
		Player.Down(UI + "Monster(Button)", "UICollection");
		Press("Monster/Content/No0", "UICollection");
		Assert.Equal(Collection.Mode.detailMonster, collection.GetMode());
		Assert.Equal("ばすけっと あい", Text("DetailMonster/Page0/Name2(Text)"));
		Assert.Equal("チームＦ", Text("DetailMonster/Page0/Status/Team(Text)"));
		Assert.EndsWith("\n【追記】喫煙のため卒業", Text("DetailMonster/Page0/Description(Text)"));
		Assert.Equal("出演数 : 5", Text("DetailMonster/Page0/Possesion(Text)"));

		// Each change swaps both the count on the page and the whole list between the fire and
		// water sprites.
		Player.Down(UI + "DetailMonster/ChangeAttribute(Image)", "UICollection");
		Assert.Equal("出演数 : 7", Text("DetailMonster/Page0/Possesion(Text)"));
		Assert.Equal("monsterWaterList[3]", SpriteName("Monster/Content/No3/Item(Image)"));
		Player.Down(UI + "DetailMonster/ChangeAttribute(Image)", "UICollection");
		Assert.Equal("出演数 : 5", Text("DetailMonster/Page0/Possesion(Text)"));
		Assert.Equal("monsterFireList[3]", SpriteName("Monster/Content/No3/Item(Image)"));

		// グッズを持っていないメンバーに追記はない
		Turn("DetailMonster/Advance");
		Assert.DoesNotContain("【追記】", Text("DetailMonster/Page1/Description(Text)"));
		// メンバーのページも7回めのめくりでインタースティシャル
		for (int i = 0; i < 5; i++) Turn("DetailMonster/Advance");
		Assert.Equal(0, Count("[ad] interstitial shown"));
		Turn("DetailMonster/Advance");
		Assert.Equal(1, Count("[ad] interstitial shown"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void PlayedStoryReplaysOverHiddenCollectionAndSkipBringsItBack()
	{
		Collection collection = OpenCollection();
		Player.Down(UI + "Story(Button)", "UICollection");
		// The chapter-1 prologue is not listed, because it has not been unlocked.
		Assert.Null(GameObject.Find(UI + "Story/Content/Chapter_1/Chapter_pro_story"));
		Press("Story/Content/Chapter_0/Chapter_pro_story", "UICollection");
		Player.Run(100);
		// GameObject.Find skips inactive objects, so this shows the collection is hidden during
		// the story; the later activeInHierarchy check shows it was kept and not destroyed.
		Assert.Null(GameObject.Find("Collection"));
		Assert.Contains("ファースト公演", Player.Show("Container/Story/UI"));

		Player.Click("Story.ProStoryTutorialSkip", null);
		Player.Run(2);
		Assert.Null(GameObject.Find("Container/Story"));
		Assert.True(collection.gameObject.activeInHierarchy);
		Assert.Equal(1, Count("[ad] interstitial shown"));
		// Returning from the story ends with the call-soon music as the last line printed.
		Assert.EndsWith("♪ Sound/bgm_callsoon\n", output.ToString());
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void ShareFromAnOwnedGoodsPageCountsAndHandsTheTextToTheShareSheet()
	{
		PlayerPrefs.SetInt("item0", 2);
		OpenCollection();
		Press("Goods/Content/No0", "UICollection");
		Player.Down(UI + "DetailGoods/Page0/Twitter(Image)", "UIDetail");
		Player.Run(20);
		// The share happens some time after the press: the count is still 0 after 20 steps and 1
		// after 40.
		Assert.Equal(0, PlayerPrefs.GetInt("shareNum"));
		Player.Run(20);
		Assert.Equal(1, PlayerPrefs.GetInt("shareNum"));
		Assert.Contains("[share] Twitter: 【バスケット 亜衣】の不祥事発覚！", output.ToString());
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void ShareFromTheGameDetailTurnsPostingShareToTheBanner()
	{
		StartGame();
		Player.Click("Area.SetDetail", "0");
		// The detail opened from the game marks sharing as possible, and a share turns it to the
		// banner state.
		Assert.Equal(Area.POSTING_SHARE_POSSIBLE, Area.Instance.postingShare);
		Player.Down("Container/Game/UI/Detail/Page/Line(Image)", "UIDetail");
		// The 60-step cap stops the wait if no share happens.
		for (int i = 0; i < 60 && PlayerPrefs.GetInt("shareNum") == 0; i++) Player.Run(1);
		Assert.Equal(Area.POSTING_SHARE_BANNER, Area.Instance.postingShare);
		Assert.Contains("[share] Line: 【バスケット 亜衣】の不祥事発覚！", output.ToString());
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void EpilogueStoryShareWritesThePictureAndPaysTheBonusOnce()
	{
		PlayerPrefs.SetInt("proStory0", 1);
		// With the prologue done and game0 set, start-up goes to the chapter-1 epilogue story.
		PlayerPrefs.SetInt("game0", 1);
		Player.Run(200);
		Story story = GameObject.Find("Container/Story").GetComponent<Story>();
		for (int i = 0; i < 20000 && GameObject.Find("Container/Story/UI/ShareBack") == null; i++) {
			// A page that is waiting needs NextPage, and any other page is played to its end,
			// until the share panel appears or 20000 steps pass.
			Player.Click(story.GetMode() == Story.Mode.wait ? "Story.NextPage" : "Story.PlayAll", null);
			Player.Run(1);
		}
		Player.Down("Container/Story/UI/ShareBack/TwitterStory(Image)", "UIDetail");
		Player.Run(40);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "sns_story_1.png")));
		// The first story share writes the picture and pays the 50000 bonus once, recorded in
		// social0; the second share pays nothing more but still counts.
		Assert.Equal(50000, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("social0"));
		Player.Down("Container/Story/UI/ShareBack/LineStory(Image)", "UIDetail");
		Player.Run(40);
		Assert.Equal(50000, MainManager.Instance.money);
		Assert.Equal(2, PlayerPrefs.GetInt("shareNum"));
		Assert.Contains("[share] Line: 『第１章　ファースト公演』をクリア！", output.ToString());
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void DeleteLeavesForTheGameThatResumesUnlessThePointerLeftTheButton()
	{
		OpenCollection();
		Player.Down(UI + "Delete", "UICollection");
		// Leaving the button before the release cancels the press, so the collection stays open.
		Player.Execute("exit " + UI + "Delete UICollection");
		Player.Up(UI + "Delete", "UICollection");
		Assert.NotNull(GameObject.Find("Collection"));

		Press("Delete", "UICollection");
		Player.Run(2);
		Assert.Null(GameObject.Find("Collection"));
		// A tap on Delete closes the collection and returns to the game in play mode.
		Assert.Equal(MainManager.Mode.game, MainManager.Instance.GetMode());
		Assert.Equal(Area.Mode.play, Area.Instance.GetMode());
		Assert.Empty(PlayerLoop.exceptions);
	}
}
