using System.Collections;

namespace WandWars
{
	/// <summary>
	/// One Endless Trials challenge, driven by the match that hosts it.
	/// </summary>
	public abstract class TrialBase
	{
		public MatchBase Match;

		public abstract void Start();
		public abstract void OnTeleportedOut();
		public abstract void OnFailure();
		public abstract bool IsTrialInProgress();
		public abstract void Tick();
		public abstract IEnumerator AfterPlayersSpawned();
		public abstract IEnumerator Prepare();
		public abstract string[] GetStages();
	}
}
