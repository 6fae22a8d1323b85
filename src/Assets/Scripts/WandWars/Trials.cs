/*
 * Builds a trials match on a random stage of its trial and links the trial back to the match. Run
 * starts the in-game menu, lets the trial prepare, spawns the players, lets the trial react,
 * enables input and then ticks every frame without end. The state machine ends it through Quit.
 * Retry queues a fresh challenge as the next state.
 */
using System.Collections;
using System.Collections.Generic;
using Staple;

namespace WandWars
{
    /// <summary>
    /// The Endless Trials: a match on one of its trial's stages that runs the trial.
    /// </summary>
    public class Trials : MatchBase
    {
        TrialBase trial;

        public Trials(TrialBase trial, List<Player> playerList)
            : base(RandomUtility.PickRandom(trial.GetStages()), playerList, new MatchConfig { MatchType = MatchType.Trials })
        {
            this.trial = trial;
            trial.Match = this;
        }

        public override void Start()
        {
            base.Start();
            trial.Start();
        }

        public override IEnumerator Run()
        {
            inGameMenuRoutine = StartCoroutine(InGameMenu());
            yield return StartCoroutine(trial.Prepare());
            yield return StartCoroutine(Spawn());
            yield return StartCoroutine(trial.AfterPlayersSpawned());
            PlayerInput.Enabled = true;

            while (true)
            {
                Tick();
                yield return null;
            }
        }

        public override void SetRetryState(string newLevel = null)
        {
            NextState = ArcadeDirector.LoadChallenge(Players, true);
        }

        protected override void Tick()
        {
            base.Tick();
            // The match ticks every frame, but the trial ticks only while it reports itself in
            // progress.
            if (trial.IsTrialInProgress())
                trial.Tick();
        }
    }
}
