using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 各テスト：新しいセーブフォルダ、決まった乱数、プレイヤーのシーン0
public abstract class GameTest
{
	protected GameTest()
	{
		string dir = Path.Combine(Path.GetTempPath(), "fsj48-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("FSJ48_DATA", dir);
		UnityEngine.Random.InitState(48);
		PlayerLoop.exceptions.Clear();
		Player.Start();
	}

	// タイトル、プロローグを飛ばしてゲーム画面まで
	protected static void StartGame()
	{
		Player.Run(200);
		Player.Click("Story.ProStoryTutorialSkip", null);
		Player.Run(400);
	}
}
