/*
 * Tests sorting members and gondola drops. WaitForMember polls until a member appears, the tests
 * flick it or leave it alone, and then they run enough frames for the tweens to finish before
 * checking the save.
 */
using UnityEngine;
using Xunit;

// 仕分けとゴンドラ（iTween のコールバックで終わる仕事）
public class WalkwayTests : GameTest
{
	private const string MEMBER = "Container/Game/Area/Conveyor/Baggage(Clone)";

	private static Baggage WaitForMember()
	{
		// The loop polls for at most 3000 frames; if no member appears by then, GetComponent
		// throws and the test fails.
		for (int i = 0; i < 3000 && GameObject.Find(MEMBER) == null; i++) Player.Run(1);
		return GameObject.Find(MEMBER).GetComponent<Baggage>();
	}

	// 赤は左の看板、青は右の看板（right：合う方へ）
	private static float Toward(Baggage member, bool right)
	{
		// For example, a blue member with right set to true gives +60, a flick toward the right
		// sign.
		return (member.GetColor() == Baggage.COLOR_BLUE) == right ? 60f : -60f;
	}

	[Fact]
	public void RightSignPaysTheMemberPriceAndWrongSignPaysNothing()
	{
		StartGame();
		Baggage first = WaitForMember();
		// Prices are looked up in the table for chapter index 0 by member id.
		int price = (int)SettingData.chapterBaggageIdList[0][first.GetId()]["money"];
		Player.Flick(MEMBER, Toward(first, true), 0f);
		Player.Run(60);
		Assert.Equal(price, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("combo"));
		Assert.False(first.gameObject.activeInHierarchy);

		Baggage second = WaitForMember();
		Player.Flick(MEMBER, Toward(second, false), 0f);
		Player.Run(60);
		Assert.Equal(price, MainManager.Instance.money);
		Assert.Equal(0, Area.Instance.combo);

		// 2回めの正解で仕分けのチュートリアルは終わり、セーブに残る（2 = 終了）
		Baggage third = WaitForMember();
		Player.Flick(MEMBER, Toward(third, true), 0f);
		Player.Run(60);
		Assert.Equal(2, PlayerPrefs.GetInt("tutorialFlickBaggage"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	[Fact]
	public void MemberLeftAloneFallsIntoItsGondolaPlace()
	{
		StartGame();
		Baggage member = WaitForMember();
		while (member.transform.parent.name == "Conveyor") Player.Run(1);
		Player.Run(30);
		Assert.Equal("Drop", member.transform.parent.name);
		Assert.Equal(Baggage.STATE_DROP, member.toDropAnim);
		// Each dropList entry is the id padded to two digits, then "00", then the color.
		Assert.Contains(member.GetId().ToString().PadLeft(2, '0') + "00" + member.GetColor(), PlayerPrefs.GetString("dropList"));
		Assert.Empty(PlayerLoop.exceptions);
	}
}
