/*
 * A team match that runs as one long round. Every death schedules a respawn one second later and
 * moves a team's score by one. The first team to reach the config's score limit becomes the
 * winner, which ends the round. Rounds skip the ball spawn and the score screen, and spawned
 * players' arcane shots use the Out damage mode.
 */
using System.Collections;
using System.Collections.Generic;
using Staple;
using UnityEngine;

namespace WandWars
{
    /// <summary>
    /// Team Hexout: an out by the other team scores for the killer's team, a self-out costs the player's team a point;
    /// the out player respawns after a second and the first team to the limit wins.
    /// </summary>
    public class TeamHexout : MatchBase
    {
        IScoreProvider gameWinner;
        HexoutHud hexoutHud;

        public TeamHexout(string levelName, List<Player> playerList, MatchConfig config = null) : base(levelName, playerList, config)
        {
        }

        public override void Start()
        {
            base.Start();

            CameraController.Camera.GetComponent<CustomVignette>().SetMaxAbberationAndIntensity(30f, -4f);

            finalRoundVictoryPauseDuration = 1.25f;
            roundWinGracePeriod = 0f;

            hexoutHud = Scene.InstantiateInScene<HexoutHud>(Game.GlobalResources.HexoutHudPrefab);
            // HUD modules are indexed by player number, and each shows its player's team score.
            foreach (var player in players)
                hexoutHud.Modules[(int) player.PlayerNumber].SetScoreProvider(player.Team);

            CreateVersusScreen();
        }

        protected override IEnumerator RunBeforeRound()
        {
            RoundNumber++;

            // Input stays off through spawning and the announcements and is turned back on only
            // after the camera follow restarts.
            PlayerInput.Enabled = false;
            menuEnabled = true;

            yield return StartCoroutine(Spawn(playerWithBallNextRound));
            yield return StartCoroutine(BeforeRoundAnnounce());
            yield return announcer.AnnounceFight();

            // Stops the previous follow routine so rounds do not stack camera routines.
            if (cameraFollowRoutine != null)
                StopCoroutine(cameraFollowRoutine);
            cameraFollowRoutine = StartCoroutine(CameraFollow());

            PlayerInput.Enabled = true;
        }

        protected override IEnumerator ShowRoundScore(IScoreProvider scoreProvider)
        {
            yield break;
        }

        protected override IEnumerator SpawnBall(Player playerWithBall)
        {
            yield break;
        }

        /// <summary>
        /// The round lasts until a team reaches the limit, and FindRoundWinner then returns that
        /// same team.
        /// </summary>
        protected override bool EndRoundCondition()
        {
            return gameWinner != null;
        }

        protected override IScoreProvider FindRoundWinner()
        {
            return gameWinner;
        }

        protected override void SpawnCharacter(Player player, bool spawnBall, bool isInitial = false, PlayerSpawnPoint spawnPoint = null, bool activateImmunity = true)
        {
            var entity = PlayerSpawn.SpawnCharacter(player, spawnPoint, activateImmunity, useCanvasAnchor: true, hideDashCounter: isInitial, damageModule: true);
            OnCharacterSpawned(player, isInitial, spawnBall, entity);
        }

        protected override void OnCharacterSpawned(Player player, bool isInitial, bool spawnBall, GameEntity entity)
        {
            // Passes false for the ball, so no player is handed one on spawn.
            base.OnCharacterSpawned(player, isInitial, false, entity);

            var controller = player.PrimaryEntity as PlayerController;
            if (controller != null)
                controller.ArcaneShotDamageMode = ArcaneShot.DamageMode.Out;
        }

        protected override void OnPlayerDeath(Player deadPlayer, GameObject killSource, Player killer)
        {
            if (gameWinner != null)
                return;

            // The respawn is dropped if a winner is decided within that second.
            ExecuteAfter(1.0f, () =>
            {
                if (gameWinner == null)
                    SpawnCharacter(deadPlayer, false);
            });

            // Example: a player on team A killed by a team B player gives B +1. A player killed by
            // a teammate, by themselves or with no killer costs team A 1 point.
            Team team = killer != null && killer.Team != deadPlayer.Team ? killer.Team : deadPlayer.Team;
            team.Score.Value += team == deadPlayer.Team ? -1 : 1;
            // Only the team whose score just moved is checked, so the winner is the first team
            // whose score reaches the limit.
            if (team.Score.Value >= Config.ScoreLimit)
            {
                gameWinner = team;
                CameraController.AddToAberrationAndIntensity(30f, 4f);
            }

            foreach (var player in team.PlayerList)
                hexoutHud.Modules[(int) player.PlayerNumber].IncrementScore();
        }
    }
}
