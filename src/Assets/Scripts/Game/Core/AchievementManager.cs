namespace WandWars
{
	public class AchievementManager : SingletonBehaviour<AchievementManager>
	{
		/// <summary>
		/// Records the achievement in Game.Progress; <paramref name="save"/> false when the caller saves the progress itself.
		/// </summary>
		public void CompleteAchievement(AchievementID id, bool save = true)
		{
			if (Game.Progress.IsAchievementComplete(id))
				return;

			Game.Progress.SetAchievementCompletion(id, true);
			if (save)
				Game.Progress.Save();
		}
	}
}
