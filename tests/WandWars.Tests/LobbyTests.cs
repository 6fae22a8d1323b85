/*
 * Drives the lobby end to end by feeding key names to a GameHost: from the main menu through
 * character, mode, team and stage selection into a match. It then checks the static lobby state
 * (GameLobby.Players, MatchConfig), the current panel name and the resulting Game.State.
 * AtMainMenu resets the static MatchConfig so tests that share a process start alike, and
 * AtModeSelect builds the two-player setup that several tests continue from. Some tests restart
 * TestHost on a data folder to check that settings and loadouts were written to disk and read
 * back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using InControl;
using UnityEngine;
using WandWars.Example;
using Xunit;
using Object = UnityEngine.Object;

namespace WandWars.Tests
{
	public class LobbyTests
	{
		// The main menu of a fresh game, with the lobby's match options as a new process has them.
		static GameHost AtMainMenu()
		{
			var host = TestHost.StartAtMainMenu();
			// MatchConfig is static, so it is replaced through reflection; otherwise a mode or
			// score limit picked by an earlier test would carry into this one.
			typeof(GameLobby).GetProperty("MatchConfig").SetValue(null, new MatchConfig());
			return host;
		}

		// Versus: the keyboard's box takes The Demon, then adds a bot of level 6 playing The Apprentice.
		static GameHost AtModeSelect()
		{
			var host = AtMainMenu();
			host.Keys("LeftArrow", "LeftArrow", "LeftArrow", "C", "wait 30");
			host.Keys("RightArrow", "C", "V", "UpArrow", "C", "wait 5", "C", "wait 5", "C", "wait 30");
			return host;
		}

		/// <summary>
		/// Index 0 is taken as the keyboard's box and index 1 as the box a second device joins,
		/// which the pad browsing test relies on.
		/// </summary>
		static CharacterSelectionBox Box(int index)
		{
			return Object.FindObjectsOfType<CharacterSelectionBox>()[index];
		}

		[Fact]
		public void VersusSetupMakesThePlayersAndStartsTheChosenMatchOnTheChosenStage()
		{
			var host = AtModeSelect();
			Assert.Equal("ModeSelectPanel", GameHost.PanelName);
			var players = GameLobby.Players;
			Assert.Equal(new[] { "The Demon", "The Apprentice" }, players.Select(p => p.Name));
			Assert.Same(InputManager.Devices[0], players[0].InputDevice);
			Assert.True(players[1].IsBot);
			// Bot level 6 is stored as 60; GetDifficultyString drops the last digit, so 60 reads
			// LVL 6.
			Assert.Equal(60, players[1].BotDifficulty);

			host.Keys("RightArrow", "RightArrow", "RightArrow", "DownArrow", "RightArrow", "RightArrow");
			Assert.Equal(MatchType.Hexout, GameLobby.MatchConfig.MatchType);
			Assert.True(TestHost.Shows("10"));
			host.Keys("C", "wait 30");
			Assert.Equal(10, GameLobby.MatchConfig.ScoreLimit);
			Assert.Equal("StageSelectPanel", GameHost.PanelName);

			host.Keys("RightArrow", "C");
			Assert.True(TestHost.Shows("Wizard Woods"));
			host.Frames(60);
			var match = Assert.IsType<HexOut>(Game.State);
			Assert.Equal("Forest", match.LevelName);
			// The match receives the very Player objects the lobby built, not copies.
			Assert.Same(players[1], match.Players[1]);
		}

		[Fact]
		public void CustomRulesOfAFreshInstallAreEditedGiveTheirItemsAtSpawnAndAreSaved()
		{
			var host = AtMainMenu();
			// Read before anything else runs, so the restart at the end reloads from the same
			// folder this session saved to.
			string folder = Application.persistentDataPath;
			host.Keys("LeftArrow", "LeftArrow", "LeftArrow", "C", "wait 30", "C", "V", "wait 5", "C", "wait 5", "C", "wait 5", "C", "wait 30");
			host.Keys("DownArrow", "DownArrow", "RightArrow");
			Assert.True(TestHost.Shows("Custom Rules 1"));
			Assert.Equal("referee1", Object.FindObjectsOfType<LoadoutCharacter>().Single().CharacterName);
			host.Keys("RightArrow");
			Assert.True(TestHost.Shows("Custom Rules 2"));
			Assert.Equal("referee2", Object.FindObjectsOfType<LoadoutCharacter>().Single().CharacterName);
			host.Keys("LeftArrow");

			host.Keys("V", "wait 5");
			Assert.True(TestHost.Shows("Spell Cinematics") && TestHost.Shows("Shield") && TestHost.Shows("Haste"));
			// These edits leave loadout 0 with spell cinematics off and only Shield, and X closes
			// the editor, which is why the cinematics row is then gone.
			host.Keys("RightArrow", "DownArrow", "RightArrow", "X", "wait 60");
			var saved = Game.UISettings.Loadouts[0];
			Assert.True(saved.SpellCinematicDisabled);
			Assert.Equal(new[] { "Shield" }, saved.Items);
			Assert.False(TestHost.Shows("Spell Cinematics"));
			var referee = Object.FindObjectsOfType<LoadoutCharacter>().Single(l => l.CurrentLoadout == saved);
			Assert.Contains(referee.PlayerController.SpeechBubble.Speech.Text.text, referee.ShitToSay);

			host.Keys("C", "wait 30");
			Assert.Same(saved, GameLobby.MatchConfig.Loadout);
			Assert.Equal("StageSelectPanel", GameHost.PanelName);
			host.Keys("C", "wait 300");
			// Every player, bot included, spawns holding exactly Shield and nothing else.
			foreach (var player in ((MatchBase)Game.State).Players)
				Assert.Equal(new[] { "Shield" }, player.PrimaryEntity.Inventory.Items.Select(i => i.name));

			// Starting again from the same folder reloads UI settings from disk; a count of 2
			// shows the save rewrote the loadouts without adding any.
			TestHost.Start(folder);
			Assert.Equal(new[] { "Shield" }, Game.UISettings.Loadouts[0].Items);
			Assert.Equal(2, Game.UISettings.Loadouts.Count);
		}

		[Fact]
		public void SettingsRowsChangeTheSettingsAndAreSavedOnLeaving()
		{
			// A fresh random folder under the temp path, so no saved settings from an earlier run
			// are read.
			string dataPath = Path.Combine(Path.GetTempPath(), "wandwars-test-" + Path.GetRandomFileName());
			var host = TestHost.Start(dataPath);
			host.Keys("wait 60", "C", "wait 120", "RightArrow", "C", "wait 30");
			Assert.Equal("SettingsPanel", GameHost.PanelName);

			host.Keys("LeftArrow", "DownArrow", "LeftArrow", "LeftArrow", "DownArrow", "DownArrow", "RightArrow",
				"DownArrow", "LeftArrow", "DownArrow", "RightArrow", "X", "wait 30");
			Assert.Equal("MainMenuPanel", GameHost.PanelName);
			var settings = Game.Settings;
			Assert.Equal(0.9f, settings.GameVolume);
			Assert.Equal(0.8f, settings.MusicVolume);
			Assert.Equal(VideoScalingMode.Stretch, settings.ScalingMode);
			Assert.Equal(0.9f, settings.ScreenShakeAmount);
			Assert.False(settings.ControllerVibration);
			float music;
			// The music setting reaches the audio mixer: its exposed music_volume parameter is
			// below zero after lowering the setting to 0.8.
			AudioManager.Instance.MusicMixerGroup.audioMixer.GetFloat("music_volume", out music);
			Assert.True(music < 0f);

			TestHost.Start(dataPath);
			Assert.Equal(0.8f, Game.Settings.MusicVolume);
			Assert.False(Game.Settings.ControllerVibration);
		}

		[Fact]
		public void FullScreenRestartsTheLobbyAfterTwoSeconds()
		{
			var host = AtMainMenu();
			host.Keys("RightArrow", "C", "wait 30", "DownArrow", "DownArrow", "RightArrow");
			Assert.False(Game.Settings.FullScreen);
			var lobby = GameLobby.Instance;
			// The lobby instance is unchanged after 100 frames and replaced by 160, bracketing the
			// restart delay.
			host.Frames(100);
			Assert.Same(lobby, GameLobby.Instance);
			host.Frames(60);
			Assert.NotSame(lobby, GameLobby.Instance);
			Assert.Equal("MainMenuPanel", GameHost.PanelName);
		}

		[Fact]
		public void TutorialButtonSavesThatItWasPlayedAndStartsTheTutorialWithTheApprentice()
		{
			var host = AtMainMenu();
			host.Keys("C", "wait 60");
			Assert.True(Game.UISettings.TutorialPlayed);
			var tutorial = Assert.IsType<Tutorial>(Game.State);
			var player = Assert.Single(tutorial.Players);
			Assert.Equal("The Apprentice", player.Name);
			Assert.Equal(PlayerNumber.One, player.PlayerNumber);
		}

		/// <summary>
		/// Holds the control down for one frame and releases it for one, so each call is a separate
		/// press; a control left held would not register again on the next call.
		/// </summary>
		static void Press(GameHost host, InputDevice pad, InputControlType control)
		{
			pad.UpdateWithState(control, true, 0, 0f);
			host.Frames(1);
			pad.UpdateWithState(control, false, 0, 0f);
			host.Frames(1);
		}

		[Fact]
		public void BrowsingIsCyclicAndSkipsCharactersConfirmedInAnotherBox()
		{
			var host = AtMainMenu();
			var pad = new InputDevice("Pad");
			InputManager.AttachDevice(pad);
			host.Keys("LeftArrow", "LeftArrow", "LeftArrow", "C", "wait 30");
			Press(host, pad, InputControlType.Action1);
			Press(host, pad, InputControlType.DPadRight);
			Press(host, pad, InputControlType.Action1);
			Assert.Same(pad, Box(1).Device);
			Assert.Equal(CharacterSelectionBox.SelectionState.Confirmed, Box(1).State);

			// Each step is a key and the name box 0 should then show. The Demon is missing in both
			// directions because box 1 confirmed it, and three moves right come back to The
			// Apprentice, showing the wrap.
			foreach (var step in new[] { "RightArrow The Challenger", "RightArrow The Referee", "RightArrow The Apprentice",
				"LeftArrow The Referee", "LeftArrow The Challenger", "LeftArrow The Apprentice" })
			{
				host.Keys(step.Substring(0, step.IndexOf(' ')));
				Assert.Equal(step.Substring(step.IndexOf(' ') + 1), Box(0).SelectedCharacter.Name);
			}
		}

		[Fact]
		public void TeamPanelIsReadyWithTwoTeamsAndMerlinballGoesStraightToItsMatch()
		{
			var host = AtModeSelect();
			Game.UISettings.TeamSelectionIndeces[0] = 1;
			host.Keys("RightArrow", "RightArrow", "C", "wait 30", "C", "wait 30");
			Assert.Equal("TeamPanel", GameHost.PanelName);
			host.Keys("RightArrow", "RightArrow", "C", "wait 30");
			Assert.Equal("TeamPanel", GameHost.PanelName);

			host.Keys("V", "UpArrow", "X", "C", "wait 60");
			var match = Assert.IsType<MerlinBall>(Game.State);
			Assert.Equal(new[] { "Blue", "Red" }, match.Players.Select(p => p.Team.Name));
		}

		static string RandomStageAfterArena(bool forestLocked)
		{
			var host = AtModeSelect();
			Game.GlobalResources.Stages[1].Locked = forestLocked;
			host.Keys("C", "wait 30", "LeftArrow");
			Assert.True(TestHost.Shows("Random"));
			// Sets the private static record of the last stage, so Random must avoid Arena: with
			// Forest open it picks Forest, with Forest locked Arena is the only choice left.
			typeof(StageSelectPanel).GetField("lastSelectedStage", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "Arena");
			host.Keys("C", "wait 60");
			return Assert.IsType<Deathmatch>(Game.State).LevelName;
		}

		[Fact]
		public void RandomStageIsAnotherStageThanTheLastOneUnlessItIsTheOnlyOne()
		{
			Assert.Equal("Forest", RandomStageAfterArena(false));
			Assert.Equal("Arena", RandomStageAfterArena(true));
		}

		[Fact]
		public void BackGoesToThePreviousPanelAtEveryStep()
		{
			var host = AtModeSelect();
			foreach (var step in new[] { "RightArrow C TeamPanel", "X ModeSelectPanel", "LeftArrow C StageSelectPanel", "X ModeSelectPanel",
				"X CharacterSelection", "C CharacterSelection", "X CharacterSelection", "X MainMenuPanel" })
			{
				var keys = step.Split(' ');
				// All words but the last are keys, followed by a wait so the panel change settles;
				// the last word is the panel expected afterwards.
				host.Keys(keys.Take(keys.Length - 1).Concat(new[] { "wait 30" }).ToArray());
				Assert.Equal(keys.Last(), GameHost.PanelName);
			}
		}

		[Fact]
		public void EveryModesHumanNameGivesTheModeBack()
		{
			// Round-trips every enum value through its lower-cased human name, so FromHumanName
			// must match regardless of case and of the value it is called on.
			foreach (MatchType type in Enum.GetValues(typeof(MatchType)))
				Assert.Equal(type, MatchType.Trials.FromHumanName(type.ToHumanName().ToLower()));
		}

		[Fact]
		public void StartTutorialStartsTheNextStateOnce()
		{
			var host = AtModeSelect();
			var tutorial = Ui.Panel<TutorialCharacterSelection>("TutorialCharacterSelection", null);
			GameLobby.SelectedStage = "Arena";
			// Two calls in the same frame and one more after 20 frames must still yield a single
			// Deathmatch on Arena with the two players AtModeSelect created.
			tutorial.StartTutorial();
			tutorial.StartTutorial();
			host.Frames(20);
			tutorial.StartTutorial();
			host.Frames(60);
			var match = Assert.IsType<Deathmatch>(Game.State);
			Assert.Equal("Arena", match.LevelName);
			Assert.Equal(2, match.Players.Count);
		}
	}
}
