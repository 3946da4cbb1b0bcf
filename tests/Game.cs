using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh program: an empty world, its own PlayerPrefs file, and the start's
/// scenes. Tests drive it with the start's own commands.
/// </summary>
public abstract class Game : IDisposable
{
	protected Game()
	{
		Engine.Reset();
		Scenes.Register();
		PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		PlayerPrefs.Reload();
		PlayerData.InApp_count = 0;
		PlayerData.Item_Having[9] = 0;
		PlayerData.CurrentStage = 1;
		PlayerData.GoldBonus1F = false;
		UnityEngine.Random.InitState(7);
	}

	/// <summary>Runs the start's commands, one a line, and returns what they printed.</summary>
	protected static string Run(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string c in commands) Program.Command(c, output);
		return output.ToString();
	}

	/// <summary>Runs commands and returns what the game and its stand-ins said on the console.</summary>
	protected static string Said(params string[] commands)
	{
		TextWriter old = Console.Out;
		StringWriter said = new StringWriter();
		Console.SetOut(said);
		try { Run(commands); } finally { Console.SetOut(old); }
		return said.ToString();
	}

	/// <summary>A player who has played before: saved data with FirstPlay set.</summary>
	protected static void Played()
	{
		PlayerData.Load();
		PlayerData.FirstPlay = 1;
		PlayerData.Save();
		PlayerPrefs.Flush();
	}

	public void Dispose()
	{
		PlayerPrefs.Reload();
		File.Delete(PlayerPrefs.Path);
	}
}
