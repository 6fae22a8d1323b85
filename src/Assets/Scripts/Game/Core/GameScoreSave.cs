/*
 * Saves a score board of WWRank entries in which only the first entry is read or written.
 */
using System;
using System.Collections.Generic;

namespace WandWars
{
	[Serializable, FullSerializer.fsObject]
	public class GameScoreSave : SaveFile<GameScoreSave>
	{
		public List<WWRank> ScoreBoard;

		public override void InitializeDefaults()
		{
			if (this.ScoreBoard == null)
			{
				this.ScoreBoard = new List<WWRank>();
			}
		}

		/// <summary>
		/// Overwrites the first entry; on an empty board the Add places rank and the assignment
		/// writes it again.
		/// </summary>
		public void InsertScore(WWRank rank)
		{
			if (this.ScoreBoard.Count <= 0)
				this.ScoreBoard.Add(rank);
			this.ScoreBoard[0] = rank;
		}

		/// <summary>
		/// An empty board yields a new WWRank.
		/// </summary>
		public WWRank GetHighScore()
		{
			if (this.ScoreBoard.Count <= 0)
				return new WWRank();
			return this.ScoreBoard[0];
		}
	}
}
