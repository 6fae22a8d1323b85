/*
 * Integration tests that boot the game through TestHost and drive it by frames and key presses.
 * They cover the lobby instructions, main menu input, the Quit button's delay, state machine
 * hand-over and delayed callbacks under paused or stopped clocks. Each test starts its own host
 * because TestHost resets the static first-run flags and the random sequence.
 */
using System.Collections;
using Staple;
using UnityEngine;
using WandWars.Example;
using Xunit;

namespace WandWars.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsInstructionsThenMainMenuTakesInput()
		{
			var host = TestHost.Start();
			host.Frames(60);
			Assert.Equal("GameLobby", GameHost.StateName);
			Assert.True(TestHost.Shows("Press C"));
			Assert.False(TestHost.Shows("Tutorial"));

			// Return must clear the "Press C" instructions and leave the main menu panel showing
			// "Tutorial", so any key the lobby accepts passes the instructions, not only C.
			host.Press(KeyCode.Return);
			host.Frames(120);
			Assert.False(TestHost.Shows("Press C"));
			Assert.Equal("MainMenuPanel", GameHost.PanelName);
			Assert.True(TestHost.Shows("Tutorial"));

			host.Keys("RightArrow");
			Assert.True(TestHost.Shows("Settings"));
		}

		[Fact]
		public void QuitButtonEndsTheProgramAfterItsDelay()
		{
			var host = TestHost.StartAtMainMenu();
			// Four LeftArrow presses from the starting button reach Quit, and C selects it;
			// host.Quit stays false until the 40 frames below have run.
			host.Keys("LeftArrow", "LeftArrow", "LeftArrow", "LeftArrow", "C");
			Assert.True(TestHost.Shows("Quit"));
			Assert.False(host.Quit);
			host.Frames(40);
			Assert.True(host.Quit);
		}

		/// <summary>
		/// A state whose Run never finishes, so it can only leave through Quit; Ends counts End
		/// calls so the test can check that End runs exactly once.
		/// </summary>
		class TestState : GameState
		{
			public int Ends;
			public TestState(string scene) : base(scene) { }
			public override void End() { Ends++; }
			public override IEnumerator Run()
			{
				while (true)
					yield return null;
			}
		}

		[Fact]
		public void NextStateRunsAfterQuit()
		{
			TestHost.Start();
			var second = new TestState("Second");
			var first = new TestState("First") { NextState = second };
			Game.GameStateMachine.Start(first);
			EngineLoop.Frame();
			Assert.Same(first, Game.State);

			// Ten frames give the state machine room to end the first state, start NextState and
			// load its scene.
			first.Quit = true;
			for (int i = 0; i < 10; i++)
				EngineLoop.Frame();
			Assert.Same(second, Game.State);
			Assert.Equal(1, first.Ends);
			Assert.Equal("Second", Staple.Scene.CurrentScene.name);
		}

		[Fact]
		public void ExecuteAfterFiresOnceAfterItsDelayAndNotWhileItsClockIsPaused()
		{
			var host = TestHost.Start();
			int plain = 0, clocked = 0;
			host.Game.ExecuteAfter(0.5f, () => plain++);
			host.Game.ExecuteAfter(0.5f, 1, () => clocked++);

			// Clock 1 is stopped, so the clocked callback cannot fire. The plain callback gets
			// only the 20 frames before Pause and the 20 after Unpause; the asserts show the first
			// 20 alone are not enough for 0.5 s, but both together are.
			GameTime.Instance.GetClock(1).TimeScale = 0f;
			host.Frames(20);
			GameTime.Instance.Pause();
			host.Frames(60);
			Assert.Equal(0, plain);
			Assert.Equal(0, clocked);

			GameTime.Instance.Unpause();
			host.Frames(20);
			Assert.Equal(1, plain);
			Assert.Equal(0, clocked);

			// The plain count stays 1 after 60 more frames, which shows each ExecuteAfter callback
			// fires only once.
			GameTime.Instance.GetClock(1).TimeScale = 1f;
			host.Frames(60);
			Assert.Equal(1, plain);
			Assert.Equal(1, clocked);
		}
	}
}
