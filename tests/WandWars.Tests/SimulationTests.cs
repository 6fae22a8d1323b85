/*
 * Exercises character behaviour in the debug scene, reached by the debug key from a fresh host. It
 * covers wizard aiming, launching, dashing, catching and broom swaps, the knight's spells and
 * teleport, and the bracket keys that cycle characters. Wizard expects exactly one active
 * PlayerController, so replaced characters must be deactivated. PoolSoundsPlaying counts playing
 * pooled audio sources to show that actions start sounds.
 */
using System.Collections.Generic;
using System.Linq;
using Staple;
using UnityEngine;
using WandWars.Example;
using Xunit;

namespace WandWars.Tests
{
	public class SimulationTests
	{
		static PlayerController Wizard()
		{
			return EntityTracker.Instance.Entities.OfType<PlayerController>().Single(x => x.gameObject.activeInHierarchy);
		}

		static int PoolSoundsPlaying()
		{
			return Object.FindObjectsOfType<AudioSource>().Count(x => x.name == "audio_source" && x.isPlaying);
		}

		static GameHost StartDebugScene()
		{
			var host = TestHost.Start();
			host.Keys("debug", "wait 40");
			return host;
		}

		[Fact]
		public void WizardAimsLaunchesDashesCatchesAndDiesWithItsSounds()
		{
			var host = StartDebugScene();
			host.Keys("RightBracket");
			var wizard = Wizard();
			var avatar = (PlayerAvatar)wizard.Avatar;
			for (int i = 0; i < 3; i++)
				Level.PlayerSpawn.SpawnBall(wizard);
			host.Frames(2);
			var arrows = wizard.GetComponentsInChildren<PlayerAimerArrow>();
			Assert.Equal(3, arrows.Length);
			Assert.All(arrows, x => Assert.True(x.transform.position.x > wizard.CatchSpell.HeldBalls[0].Ball.transform.position.x));

			host.Frames(24);
			Assert.Empty(wizard.GetComponentsInChildren<PlayerAimerArrow>());
			Assert.All(Ball.Balls, x => Assert.True(x.Audio.isPlaying));

			host.Keys("X");
			Assert.True(avatar.BlurTrail.Enabled);
			Assert.Single(Object.FindObjectsOfType<SimpleAnimation>());

			// Waits for a ball moving left that is less than 1 unit to the right of the wizard,
			// which is when the catch input is sent.
			while (!Ball.Balls.Any(x => x.Velocity.x < 0 && x.transform.position.x - wizard.transform.position.x < 1f))
				host.Frames(1);
			int sounds = PoolSoundsPlaying();
			host.Keys("C", "wait 5");
			Assert.Equal(3, wizard.CatchSpell.CatchCount);
			Assert.True(avatar.Audio.Source.isPlaying);
			Assert.True(PoolSoundsPlaying() > sounds);

			host.Frames(30);
			sounds = PoolSoundsPlaying();
			var broom = avatar.Broom;
			// Swapping the character sends the old broom off as a BroomExit parented to the scene
			// root, with at least two more pooled sounds playing.
			host.Keys("RightBracket");
			Assert.NotNull(broom.GetComponent<BroomExit>());
			Assert.Equal(Scene.CurrentScene, broom.transform.parent);
			Assert.True(PoolSoundsPlaying() >= sounds + 2);
		}

		[Fact]
		public void KnightUnderTheBotCastsItsSpellsAndTeleports()
		{
			var host = StartDebugScene();
			var knight = (Knight)Scene.InstantiateInScene(Resources.Load<GameEntity>("Entities/knight"));
			knight.gameObject.AddComponent<EntityAI>();
			var cast = new HashSet<string>();
			bool teleported = false;
			// Over 480 frames, a jump of more than 1 unit in x and y within one frame counts as a
			// teleport, and every spell the knight owns is recorded by name.
			for (int i = 0; i < 480; i++)
			{
				Vector3 before = knight.transform.position;
				host.Frames(1);
				teleported |= ((Vector2)(knight.transform.position - before)).magnitude > 1f;
				cast.UnionWith(Object.FindObjectsOfType<Spell>().Where(x => x.Owner == knight.SpellOwner).Select(x => x.name));
			}
			Assert.Equal(new[] { "KnightShield", "KnightSpecial", "KnightSummoning" }, cast.OrderBy(x => x));
			Assert.True(teleported);
			Assert.True(knight.Inventory.Disabled);
		}

		[Fact]
		public void KnightCastsOneSpellOfAKindAtATimeAndTeleportsOnlyToAFreeSpot()
		{
			var host = StartDebugScene();
			var knight = (Knight)Scene.InstantiateInScene(Resources.Load<GameEntity>("Entities/knight"));
			host.Frames(1);
			Assert.True(knight.CastShieldSpell());
			Assert.False(knight.CastShieldSpell());
			Assert.True(knight.CastSpecialSpell());
			host.Frames(1);
			// Summoning is refused one frame after the special; once CastingUltimate is false 40
			// frames later, it succeeds.
			Assert.False(knight.CastSummoningSpell());
			host.Frames(40);
			Assert.False(knight.CastingUltimate);
			Assert.True(knight.CastSummoningSpell());

			var tile = new GameObject("OneTile");
			// The object is inactive while Pathfinding is added and sized, so the component's
			// start-up code runs with a 1 by 1 grid once the object is activated. With no other
			// free tile, Teleport leaves the knight at the origin.
			tile.SetActive(false);
			var grid = tile.AddComponent<Pathfinding>();
			grid.Width = grid.Height = 1;
			tile.SetActive(true);
			knight.transform.position = Vector3.zero;
			knight.Teleport();
			Assert.Equal(Vector3.zero, knight.transform.position);
		}

		[Fact]
		public void SetBroomLaunchesOrDropsTheOldBroom()
		{
			var host = StartDebugScene();
			host.Keys("RightBracket");
			var avatar = (PlayerAvatar)Wizard().Avatar;
			var first = avatar.Broom;
			var second = new GameObject("Broom").AddComponent<Broom>();
			second.gameObject.AddComponent<SpriteRenderer>();
			avatar.SetBroom(second);
			Assert.Same(second, avatar.Broom);
			Assert.Equal(avatar.Body, second.transform.parent);
			Assert.NotNull(first.GetComponent<BroomExit>());

			var third = new GameObject("Broom").AddComponent<Broom>();
			third.gameObject.AddComponent<SpriteRenderer>();
			// Passing false drops the second broom instead of launching it; a frame later it is
			// destroyed, which Unity's == null reports.
			avatar.SetBroom(third, false);
			host.Frames(1);
			Assert.True(second == null);
			Assert.Equal(0f, avatar.Sprites[1].color.a);
		}

		[Fact]
		public void DebugSceneBracketsSpawnTheNextAndPreviousCharacterKillingTheOneBefore()
		{
			var host = StartDebugScene();
			Assert.Equal("DebugScene", GameHost.StateName);
			var names = new List<string>();
			// Right, right, left, left gives Apprentice, Demon, Apprentice, then Referee: stepping
			// left from the first character wraps to the last.
			foreach (var key in new[] { "RightBracket", "RightBracket", "LeftBracket", "LeftBracket" })
			{
				host.Keys(key);
				names.Add(Wizard().name);
				Assert.NotNull(Wizard().GetComponent<PlayerInput>());
			}
			Assert.Equal(new[] { "The Apprentice", "The Demon", "The Apprentice", "The Referee" }, names);
			Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(x => x.name == "Lightning"));

			host.Keys("UpArrow");
			Assert.True(Wizard().transform.position.y > 0f);
		}
	}
}
