// Stand-in for the online Trials leaderboard service: keeps the ranks sent to it, ranks them by score and answers
// every request from them at once; ready once initialised.
using System;
using System.Collections.Generic;
using System.Linq;

namespace WandWars.Networking
{
	public class LeaderboardService : ILeaderboard
	{
		public string UserName = "Player";
		public List<string> Friends = new List<string>();
		List<WWRank> ranks = new List<WWRank>();

		public string Name { get { return "Leaderboard"; } }
		public bool IsReady { get; private set; }

		public void Init()
		{
			IsReady = true;
		}

		AsyncRequest<T> Answer<T>(T data)
		{
			var request = new AsyncRequest<T>();
			request.Resolve(AsyncRequest.ResultType.Success, data);
			return request;
		}

		public AsyncRequest<int> GetEntryCount()
		{
			return Answer(ranks.Count);
		}

		public AsyncRequest<bool> UpdateScore(WWRank rank)
		{
			int oldIndex = ranks.FindIndex(r => r.Username == rank.Username);
			bool better = oldIndex < 0 || ranks[oldIndex].Score < rank.Score;
			if (better)
			{
				if (oldIndex >= 0)
					ranks.RemoveAt(oldIndex);
				ranks.Add(rank);
				ranks = ranks.OrderByDescending(r => r.Score).Select((r, i) => { r.Rank = i + 1; return r; }).ToList();
			}
			return Answer(better);
		}

		public AsyncRequest<WWRank[]> GetUserRank()
		{
			return Answer(ranks.Where(r => r.Username == UserName).ToArray());
		}

		public AsyncRequest<WWRank[]> GetFriendEntries(int start, int end)
		{
			return Answer(ranks.Where(r => r.Username == UserName || Friends.Contains(r.Username)).ToArray());
		}

		public AsyncRequest<WWRank[]> GetGlobalEntries(int start, int end)
		{
			return Answer(ranks.Where(r => r.Rank >= start && r.Rank <= end).ToArray());
		}

		public AsyncRequest<WWRank[]> GetGlobalEntriesAroundUser(int pageSize)
		{
			int userIndex = ranks.FindIndex(r => r.Username == UserName);
			int start = Math.Clamp(userIndex - pageSize / 2, 0, Math.Max(0, ranks.Count - pageSize));
			return Answer(userIndex < 0 ? new WWRank[0] : ranks.Skip(start).Take(pageSize).ToArray());
		}
	}
}
