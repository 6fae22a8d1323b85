using System.Collections.Generic;
using Staple;

namespace WandWars
{
    /// <summary>
    /// Directs the Endless Trials: makes the match state of a challenge.
    /// </summary>
    public static class ArcadeDirector
    {
        public static GameState LoadChallenge(List<Player> players, bool newRun)
        {
            return new Trials(new TrialTutorial(), players);
        }
    }
}
