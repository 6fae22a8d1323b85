/*
 * Runs a team match on MatchBase: a round ends once at most one team still has a player with
 * entities, and that team, if any, scores a point. Start gives each player's score module their
 * team, then makes the versus screen, and each tick calls EnsureBall before the base tick.
 */
using System.Collections.Generic;
using System.Linq;

namespace WandWars
{
    /// <summary>
    /// Team versus: the last team standing wins the round; every player's HUD module shows their team's score.
    /// </summary>
    public class TeamDeathmatch : MatchBase
    {
        public TeamDeathmatch(string levelName, List<Player> playerList, MatchConfig config = null) : base(levelName, playerList, config)
        {
        }

        IEnumerable<Team> aliveTeams
        {
            get { return Teams.Where(t => t.PlayerList.Any(p => p.HasEntities)); }
        }

        public override void Start()
        {
            base.Start();

            foreach (Player p in players)
                ConfigureScoreModule((int) p.PlayerNumber, p.Team);

            CreateVersusScreen();
        }

        protected override void Tick()
        {
            EnsureBall();
            base.Tick();
        }

        protected override bool EndRoundCondition()
        {
            // Zero alive teams also ends the round, as when the last two teams die together; the
            // winner is then null and no score changes.
            return aliveTeams.Count() <= 1;
        }

        protected override IScoreProvider FindRoundWinner()
        {
            Team winner = aliveTeams.FirstOrDefault();
            if (winner != null)
                winner.Score.Value++;
            return winner;
        }

        protected override IScoreProvider FindFastForwardRoundWinner()
        {
            // Ties keep the order of Teams, since OrderByDescending is a stable sort.
            Team winner = aliveTeams.OrderByDescending(t => t.Score.Value).FirstOrDefault();
            if (winner != null)
                winner.Score.Value++;
            return winner;
        }

        protected override void OnCharacterSpawned(Player player, bool isInitial, bool spawnBall, GameEntity entity)
        {
            base.OnCharacterSpawned(player, isInitial, spawnBall, entity);

            if (spawnBall)
                PlayerSpawn.SpawnBall(player.PrimaryEntity);
        }

        protected override void OnPlayerDeath(Player deadPlayer, UnityEngine.GameObject killSource, Player killer)
        {
            // The ball goes next round to a player whose death leaves every other player still
            // with entities, that is, the round's first to die.
            if (players.All(p => p == deadPlayer || p.HasEntities))
                playerWithBallNextRound = deadPlayer;
        }
    }
}
