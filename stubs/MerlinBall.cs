// Stand-in for the Merlinball court match: a plain team match with the ball, whose rounds go to the last team standing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WandWars
{
	public class MerlinBall : MatchBase
	{
		public MerlinBall(string levelName, List<Player> playerList, MatchConfig config = null) : base(levelName, playerList, config)
		{
		}

		public override void Start()
		{
			base.Start();
			foreach (Player player in players)
				ConfigureScoreModule((int)player.PlayerNumber, player.Team);
			CreateVersusScreen();
		}

		protected override void Tick()
		{
			EnsureBall();
			base.Tick();
		}

		protected override bool EndRoundCondition()
		{
			return players.Where(x => x.HasEntities).Select(x => x.Team).Distinct().Count() <= 1;
		}

		protected override IScoreProvider FindRoundWinner()
		{
			Team winner = players.Where(x => x.HasEntities).Select(x => x.Team).FirstOrDefault();
			if (winner != null)
				winner.Score.Value++;
			return winner;
		}

		protected override IScoreProvider FindFastForwardRoundWinner()
		{
			return FindRoundWinner();
		}
	}

	public class CourtReturnTracker : MonoBehaviour
	{
	}
}
