/*
 * Runs a tutorial trial with no combat. It places a non-colliding referee tutor, spawns three
 * characters on random spawn points after the players, and then plays a scripted dialogue that
 * player one moves forward with the Y action. The trial hooks are empty, IsTrialInProgress always
 * returns false, and the trial has a single stage.
 */
using System;
using UnityEngine;
using System.Collections;
using Staple;
using Staple.Internal;
using InControl;
using System.Collections.Generic;
using System.Linq;

namespace WandWars
{
	public class TrialTutorial : TrialBase
	{
		PlayerController tutor;
		CharacterSpeechBubble tutorSpeechBox;

		/// <summary>
		/// Each key selects a prefab from GlobalResources.Characters and also keys speechBubbles,
		/// which Talking reads.
		/// </summary>
		string[] characters = new string[]
		{
			"demon",
			"challenger",
			"apprentice",
		};

		Dictionary<string, CharacterSpeechBubble> speechBubbles = new Dictionary<string, CharacterSpeechBubble>();

		public override void Start()
		{
			var tutorObj = Staple.Scene.InstantiateInScene(Game.GlobalResources.GetReferee().Prefab, new Vector3(7f, -3f, 0f)) as GameObject;
			tutor = tutorObj.GetComponent<PlayerController>();
			tutor.SetStartingDirection(Vector2.left);

			// Both the root collider and the avatar collider are turned off, so the tutor doesn't
			// block or touch anything.
			tutor.GetComponent<Collider2D>().enabled = false;
			tutor.Avatar.Collider.enabled = false;

			tutorSpeechBox = tutor.SpeechBubble;
			tutorSpeechBox.SetLargeBubbleSize();
			// The bubble shows the Action4 button prompt and moves forward on player one's Y
			// action.
			tutorSpeechBox.Speech.Button.ControlType = InputControlType.Action4;
			tutorSpeechBox.Speech.Action = Match.Players[0].Actions.Y;
		}

		IEnumerator Talking()
		{
			// Each line waits for that button before the next one starts.
			yield return speechBubbles["apprentice"].Speech.SayAndWaitForButton("Ok, this must be the portal I was talking about...");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("Welcome to the Endless Trials!");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("If you're familiar with the basics, go ahead and enter the portal...");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("You're all still here... you must be curious about the trials!");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("That's understandable...");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("The portal will transport you from challenge to challenge.");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("Each trial will be more difficult than the last...");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("Even so, you must grow stronger as you collect magical cards.");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("You will pick a new perk card after every trial you complete.; Most cards stay in your deck, but some are single use.");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("You will also find spell cards which will greatly aid you in the challenges!");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("But... you can only hold one such spell card at a time!");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("Hmmm, what else?...");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("Ah!... Beware of the mad knights!");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("Their magic is... QUITE unpredictable!");
			yield return tutorSpeechBox.Speech.SayAndWaitForButton("Defeating them will occassionaly reward you with strange and unique perk cards...");
			// This line uses Say and doesn't wait for a button, so the closing line follows it
			// straight away.
			yield return tutorSpeechBox.Speech.Say("Go on... enter the portal and see how far you can get!");

			speechBubbles["demon"].Speech.SayAndWait("You first, Pancake!");
		}

		public override void OnTeleportedOut()
		{
			
		}

		public override void OnFailure()
		{
			
		}

		public override bool IsTrialInProgress()
		{
			return false;
		}

		public override void Tick()
		{
		}

		public IEnumerator SpawnWave(Wave wave)
		{
			yield break;
		}

		public override IEnumerator AfterPlayersSpawned()
		{
			// The last-used spawn point is left out, and each pick is removed, so no two
			// characters share a point.
			var spawnPointPool = Match.PlayerSpawn.SpawnPoints.ToList();
			spawnPointPool.Remove(Match.PlayerSpawn.LastUsedSpawnPoint);

			foreach (var character in characters)
			{
				// Randomize spawn points
				var spawnPoint = RandomUtility.PickRandom(spawnPointPool);
				spawnPointPool.Remove(spawnPoint);

				var ctrl = Match.PlayerSpawn.Spawn(Game.GlobalResources.Characters[character].Prefab, spawnPoint: spawnPoint) as PlayerController;
				ctrl.SpeechBubble.SetLargeBubbleSize();
				ctrl.SpeechBubble.ClampToViewport = true;
				ctrl.SpeechBubble.Speech.Button.ControlType = InputControlType.Action4;
				ctrl.SpeechBubble.Speech.Action = Match.Players[0].Actions.Y;
				speechBubbles.Add(character, ctrl.SpeechBubble);

				// Spawns are 0.2 seconds apart.
				yield return new WaitForSeconds(0.2f);
			}

			// Starts only after all three bubbles are registered, because Talking looks them up by
			// name.
			Match.StartCoroutine(Talking());
		}

		public override IEnumerator Prepare()
		{
			yield break;
		}

		public override string[] GetStages()
		{
			return new string[]
			{
				"Pretrialgrounds",
			};
		}
	}
}
