/*
 * Runs a match mode where a kill gives the killer a point, a death with no killer costs the victim
 * a point, and the first killer to reach Config.ScoreLimit becomes gameWinner, which ends the
 * round. Start binds a HUD module to each player. RunBeforeRound spawns players, announces and
 * starts the camera follow. OnPlayerDeath scores and schedules a respawn while no winner exists.
 * No ball spawns and no per-round score is shown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WandWars
{
	public class HexOut : MatchBase
	{
		#region Fields

		/// <summary>
		/// Set only in OnPlayerDeath; once set, deaths no longer score or respawn, and
		/// EndRoundCondition and FindRoundWinner report it.
		/// </summary>
		IScoreProvider gameWinner;
		HexoutHud hexoutHud;

		#endregion

		#region Constructors

		public HexOut(string levelName, List<Player> playerList, MatchConfig config = null) : base(levelName, playerList, config)
		{ }

		#endregion

		#region Methods

		public override void Start()
		{
			base.Start();

			CameraController.Camera.GetComponent<CustomVignette>().SetMaxAbberationAndIntensity(30f, -4f);

			finalRoundVictoryPauseDuration = 1.25f;
			roundWinGracePeriod = 0f;

			this.hexoutHud = Staple.Scene.InstantiateInScene<HexoutHud>(Game.GlobalResources.HexoutHudPrefab);
			// Each HUD module is picked by PlayerNumber cast to an index, so one must exist for
			// every player number.
			foreach (var player in this.players)
			{
				player.Score.Value = 0;
				player.Score.Max = Config.ScoreLimit;
				this.hexoutHud.Modules[(int)player.PlayerNumber].SetScoreProvider(player);
			}

			CreateVersusScreen();
		}

		protected override System.Collections.IEnumerator RunBeforeRound()
		{
			RoundNumber++;

			// Input stays off through spawning and announcements and returns only after the camera
			// follow starts.
			PlayerInput.Enabled = false;
			this.menuEnabled = true;

			//Choose and spawn characters
			yield return StartCoroutine(Spawn(playerWithBallNextRound));

			//Do the pre-fight spiel
			yield return StartCoroutine(BeforeRoundAnnounce());
			yield return this.announcer.AnnounceFight();

			// Stops any earlier follow routine so only one runs.
			if (this.cameraFollowRoutine != null)
				StopCoroutine(this.cameraFollowRoutine);
			this.cameraFollowRoutine = StartCoroutine(CameraFollow());

			PlayerInput.Enabled = true;
		}

		protected override System.Collections.IEnumerator ShowRoundScore(IScoreProvider scoreProvider)
		{
			yield break;
		}

		protected override System.Collections.IEnumerator SpawnBall(Player playerWithBall)
		{
			yield break;
		}

		protected override bool EndRoundCondition()
		{
			return this.gameWinner != null;
		}

		protected override void OnRoundStart(int roundNumber)
		{ }

		protected override IScoreProvider FindRoundWinner()
		{
			return this.gameWinner;
		}

		protected override IScoreProvider FindFastForwardRoundWinner()
		{
			return null;
		}

		protected override void SpawnCharacter(Player player, bool spawnBall, bool isInitial = false, PlayerSpawnPoint spawnPoint = null, bool activateImmunity = true)
		{
			var entity = this.PlayerSpawn.SpawnCharacter(player, spawnPoint, activateImmunity, useCanvasAnchor: true, hideDashCounter: isInitial, damageModule: true);

			OnCharacterSpawned(player, isInitial, spawnBall, entity);
		}

		protected override void OnCharacterSpawned(Player player, bool isInitial, bool spawnBall, GameEntity entity)
		{
			// Always passes false for spawnBall to the base, whatever the caller asked.
			base.OnCharacterSpawned(player, isInitial, false, entity);

			var controller = player.PrimaryEntity as PlayerController;
			if (controller != null)
				controller.ArcaneShotDamageMode = ArcaneShot.DamageMode.Out;
		}

		protected override void OnPlayerDeath(Player deadPlayer, GameObject killSource, Player killer)
		{
			if (this.gameWinner == null)
			{
				ExecuteAfter(1.0f, () =>
				{
					// Rechecked after the one-second delay so a win in the meantime cancels the
					// respawn.
					if (this.gameWinner == null)
						SpawnCharacter(deadPlayer, false, isInitial: false);
				});
				if (killer == null)
				{
					// E.g. a score of 2 drops to 1; the early return skips the win check.
					deadPlayer.Score.Value -= 1;
					this.hexoutHud.Modules[(int)deadPlayer.PlayerNumber].IncrementScore();
					return;
				}
				else
				{
					killer.Score.Value += 1;
					// E.g. with ScoreLimit 5, a killer going from 4 to 5 becomes the winner.
					if (killer.Score.Value >= Config.ScoreLimit)
					{
						this.gameWinner = killer;
						CameraController.AddToAberrationAndIntensity(30f, 4f);
					}
					this.hexoutHud.Modules[(int)killer.PlayerNumber].IncrementScore();
				}
			}
		}

		#endregion
	}
}
