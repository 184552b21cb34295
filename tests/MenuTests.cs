/*
 * Drives the menu scenes through Run's helpers and checks the German labels and log lines in Do's
 * output, along with the options FM saved. Controls are addressed by label or by a 1-based "#n"
 * index into Engine.controls, which is the index Control returns.
 */
using UnityEngine;
using Xunit;
using static Run;

public class MenuTests
{
	[Fact]
	public void SplashShowsTheMenuOnlyAfterAKeyOrTenSeconds()
	{
		// The intro sound starts at once; the menu must not appear at 9.5 s but must appear by
		// 10.1 s.
		Assert.Contains("Main Camera: sound intro", Start());
		Assert.DoesNotContain("Einstellungen", Do("wait 9.5"));
		Assert.Contains("Einstellungen", Do("wait 0.6"));
		Start();
		// A key skips the splash, and the menu shows on the next frame.
		Do("key Space");
		Assert.Contains("Einstellungen", Do("wait 0"));
	}

	[Fact]
	public void StartLoadsTheGameAndASeedFileTurnsItIntoContinue()
	{
		Menu();
		Assert.Contains("level loaded: game", Do("click Spiel starten"));
		// Starting writes a seed file, so the next menu offers Fortsetzen in place of Spiel
		// starten.
		Assert.Contains("\"Fortsetzen\"", Menu(keepSave: true));
	}

	[Fact]
	public void ResetRemovesTheWorldOnlyAfterYes()
	{
		Game();
		Menu(keepSave: true);
		// X only asks; Nein keeps the seed file and Ja deletes it, after which the start button
		// reads Spiel starten again.
		Assert.Contains("Möchtest du die Welt wirklich löschen?", Do("click X"));
		Do("click Nein");
		Assert.True(FM.HasSeedFile());
		Do("click X");
		Do("click Ja");
		Assert.False(FM.HasSeedFile());
		Assert.Contains("\"Spiel starten\"", Do("wait 0"));
	}

	[Fact]
	public void SettingsAreSetSavedAndAppliedOnTheNextStart()
	{
		Menu();
		Assert.Contains("Grafikqualität: Minimum", Do("click Einstellungen"));
		// Clicking the quality button sets level 1 and relabels it Mittel on the next frame.
		Assert.Contains("quality level set: 1", Do("click Grafikqualität: Minimum"));
		Assert.Contains("Grafikqualität: Mittel", Do("wait 0"));
		Assert.Contains("window mode: fullscreen", Do("click Vollbild"));
		Do("click Auflösung");
		Assert.Contains("resolution set: 800x600 fullscreen", Do("click 800x600"));
		// Resolution and fullscreen are saved at once, while the slider values reach the file only
		// on Zurück.
		Assert.Equal("800", FM.GetOption("width"));
		Assert.Equal("true", FM.GetOption("Fullscreen"));
		Do("slide #" + Control("slider") + " 3");
		// A volume slider at 40 gives 0.4 right away, yet sound stays 100 until Zurück writes
		// sight 3, LOD 1 and sound 40.
		Assert.Contains("Main Camera: volume 0.4", Do("slide #" + (Engine.controls.FindLastIndex(c => c.kind == "slider") + 1) + " 40"));
		Assert.Equal("100", FM.GetOption("sound"));
		Do("click Zurück");
		Assert.Equal(new[] { "3", "1", "40" }, new[] { FM.GetOption("sight"), FM.GetOption("LOD"), FM.GetOption("sound") });

		string next = Start(keepSave: true);
		Assert.Contains("resolution set: 800x600 fullscreen", next);
		Assert.Contains("Main Camera: volume 0.4", next);
		Assert.Contains("PlayerObj: volume 0.4", Game(keepSave: true) + Do("wait 0"));
		// A sight of 3 must give a view range of 60.
		Assert.Equal(60, World.currentworld.viewRange);
	}

	[Fact]
	public void CreditsAreShownAndTheRedCrossQuits()
	{
		Menu();
		Assert.Contains("Programmierung, Grafik und Sound", Do("click Credits"));
		Do("click Zurück");
		// RedCross logs the quit and sets Engine.quit.
		Assert.Contains("application quit", Do("click RedCross"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ServerBrowserListsConnectsAndDisconnects()
	{
		Menu();
		// A server with the counts 3 and 9 must be listed as [2 / 8], one less each, with its
		// comment on a second line.
		Do("server Alpha " + Network.player.ipAddress + " 3 9 Hallo Welt");
		Do("key LeftShift+S");
		string list = Do("click Aktualisieren");
		Assert.Contains("\"Alpha [2 / 8] \\nHallo Welt\"", list);
		string connected = Do("click #" + (Engine.controls.FindIndex(c => c.text.StartsWith("Alpha")) + 1));
		Assert.Contains("connected to Alpha", connected);
		Assert.Contains("level loaded: game", connected);

		Menu();
		Do("key LeftShift+S");
		Do("click Direkt verbinden");
		// Direct connect takes host:port typed into the first text field.
		Do("type #" + Control("field") + " localhost:25000");
		string direct = Do("click Connect");
		Assert.Contains("Founded Server!", direct);
		Assert.Contains("connected to Alpha", direct);

		Menu();
		// The test pretends to be connected; the browser's RedCross must disconnect, clear
		// isClient and return to the main menu.
		Network.isClient = true;
		Do("key LeftShift+S");
		Assert.Contains("disconnected", Do("click RedCross"));
		Assert.False(Network.isClient);
		Assert.Contains("Einstellungen", Do("wait 0"));
	}
}
