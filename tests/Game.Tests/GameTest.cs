/*
 * Base class for the game tests. Each test gets a new temporary save folder passed through
 * FSJ48_DATA, random seed 48, an empty exception list and a released mouse, and only then does
 * Player.Start run. The helpers capture console output, read non-public instance fields by
 * reflection, and skip the title and prologue.
 */
using System;
using System.IO;
using System.Reflection;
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
		// 前のテストで押したままの指は離しておく
		UnityEngine.Input.SetMouse(Vector3.zero, false);
		Player.Start();
	}

	// 印字されたもの（♪、[dialog]、[ad] など）を拾う
	protected static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	// 非公開のフィールド
	protected static T Field<T>(object obj, string name)
	{
		// GetField returns null for a missing or misspelled name, so a typo fails here with a
		// NullReferenceException, not with a clear message.
		return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	protected static Conveyor Walkway { get { return Field<Conveyor>(Area.Instance, "conveyor"); } }

	// タイトル、プロローグを飛ばしてゲーム画面まで
	protected static void StartGame()
	{
		Player.Run(200);
		Player.Click("Story.ProStoryTutorialSkip", null);
		Player.Run(400);
	}
}
