/*
 * A free-for-all match won by the last player standing. Each round starts with every player
 * counted alive, each death lowers the count, and the round ends when one or none remain. The
 * round winner's score goes up by one, toward a maximum set from the configured score limit.
 */
using System.Collections.Generic;
using System.Linq;

namespace WandWars
{
    /// <summary>
    /// Every player for themselves.
    /// </summary>
    public class Deathmatch : MatchBase
    {
        int alivePlayersRemaining;
        
        public Deathmatch(string levelName, List<Player> playerList, MatchConfig config = null) : base(levelName, playerList, config)
        {
        }

        public override void Start()
        {
            base.Start();

            foreach (Player p in players)
            {
                p.Score.Value = 0;
                p.Score.Max = Config.ScoreLimit;

                ConfigureScoreModule( (int) p.PlayerNumber, p );
            }
            
            CreateVersusScreen();
        }
        
        protected override void Tick()
        {
            EnsureBall();
            base.Tick();
        }

        protected override bool EndRoundCondition()
        {
            return alivePlayersRemaining <= 1;
        }
        
        protected override void OnRoundStart(int roundNumber)
        {
            alivePlayersRemaining = players.Count;
        }

        protected override IScoreProvider FindRoundWinner()
        {
            // The first player that still has entities takes the round. If none do, no one scores
            // and null is returned.
            Player winner = players.FirstOrDefault( x => x.Entities.Count > 0);
            if ( winner != null)
            {
                winner.Score.Value++;
            }
            return winner;
        }

        protected override IScoreProvider FindFastForwardRoundWinner()
        {
            // When a round is cut short, the surviving player with the highest score takes it and
            // gains a point.
            Player winner = players.Where(x => x.HasEntities).OrderByDescending( x => x.Score.Value).FirstOrDefault();
            if ( winner != null)
            {
                winner.Score.Value++;
            }
            return winner;
        }

        protected override void OnCharacterSpawned(Player player, bool isInitial, bool spawnBall, GameEntity entity)
        {
            base.OnCharacterSpawned(player, isInitial, spawnBall, entity);
                    
            if (spawnBall)
            {
                PlayerSpawn.SpawnBall(player.PrimaryEntity);
            }
        }

        protected override void OnPlayerDeath(Player deadPlayer, UnityEngine.GameObject killSource, Player killer)
        {
                    
            // The count is still full only for the first death of a round, so that player gets the
            // ball next round.
            if (alivePlayersRemaining == players.Count)
            {
                playerWithBallNextRound = deadPlayer;
            }
            
            // With four players the round ends after the third death, when the count reaches 1.
            alivePlayersRemaining--;
        }
    }
}
