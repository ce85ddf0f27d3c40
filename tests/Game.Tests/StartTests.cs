/*
 * A new save goes from the title to the chapter 1 prologue; skipping it reaches the game, where a
 * member is on the walkway and the chapter shows 1.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void NewUserGoesFromPrologueToGameWithMemberOnWalkway()
	{
		Player.Run(200);
		string prologue = Player.Show("Container/Story/UI");
		Assert.Contains("第 １ 章", prologue);
		Assert.Contains("ファースト公演", prologue);

		Player.Click("Story.ProStoryTutorialSkip", null);
		Player.Run(400);
		Assert.NotNull(GameObject.Find("Container/Game/Area/Conveyor/Baggage(Clone)"));
		Assert.Contains("Num0(Image)  sprite=numList[1]", Player.Show("Container/Game/UI/Icon/Chapter"));
		Assert.Empty(PlayerLoop.exceptions);
	}
}
