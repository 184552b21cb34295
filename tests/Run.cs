using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes as a new run of the program would, with save data in a fresh folder.</summary>
static class Run
{
	public static readonly string Save = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	[ModuleInitializer]
	internal static void PointSaveDataAtFreshFolder()
	{
		Directory.CreateDirectory(Save);
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Save);
	}

	/// <summary>Statics as a new process has them; the save data is wiped unless kept.</summary>
	public static string Start(bool keepSave = false)
	{
		if (!keepSave)
			foreach (string folder in Directory.GetDirectories(Save))
				Directory.Delete(folder, true);
		typeof(MainMenu).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Chunk.chunks.Clear();
		Chunk.chunkWaiting.Clear();
		Screen.SetResolution(1280, 720, false);
		Screen.lockCursor = false;
		Network.isClient = false;
		Engine.quit = false;
		return Checked(Host.Start());
	}

	/// <summary>Past the splash to the main menu.</summary>
	public static string Menu(bool keepSave = false)
	{
		Start(keepSave);
		Do("key Space");
		return Do("wait 0");
	}

	/// <summary>Into the game, with the chunks around the player generated.</summary>
	public static string Game(bool keepSave = false)
	{
		Menu(keepSave);
		Do("click " + (FM.HasSeedFile() ? "Fortsetzen" : "Spiel starten"));
		return Do("wait 4");
	}

	public static string Do(string command) { return Checked(Host.Do(command)); }

	/// <summary>A script's exception is logged by the engine, as in Unity; here it fails the test.</summary>
	static string Checked(string output)
	{
		Assert.DoesNotContain("exception in", output);
		return output;
	}

	public static string File(string name) { return Directory.GetFiles(Save, name, SearchOption.AllDirectories)[0]; }

	public static int Control(string kind) { return Engine.controls.FindIndex(c => c.kind == kind) + 1; }
}
