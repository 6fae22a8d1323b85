// Stand-in for the platform's statistics service (the store's stats/progress API):
// keeps the campaign progress it was last sent.
using System.Collections.Generic;

namespace WandWars
{
	public static class Statistics
	{
		public static Dictionary<string, CampaignDifficulty[]> CampaignCompletion { get; private set; }

		public static void UpdateGameProgress()
		{
			CampaignCompletion = new Dictionary<string, CampaignDifficulty[]>(Game.Progress.CampaignCompletion);
		}
	}
}
