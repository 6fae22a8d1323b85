/*
 * Runs a multi-round match as a game state, with shared flow for the subclass match modes. The
 * constructor registers players and config, SetHelpers wires up and hides the HUD, pause dialog,
 * announcer and skip prompt, and Start resets every score and creates the object that hosts all
 * coroutines. Run starts the pause menu, can show a versus screen, then repeats RunBeforeRound
 * (spawn, announce, enable input) and RunRound (tick until the round ends or is skipped, pick a
 * winner, show the score, clean up) until EndMatch sets matchEnded. After the loop it awards
 * points and achievements, fills the score-screen menu and sets Quit. Calls must go SetHelpers,
 * Start, Run, End, because Run needs the helpers and the coroutine host, and End destroys that
 * host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InControl;
using Staple;
using Staple.Internal;
using UnityEngine;
using UnityEngine.UI;

namespace WandWars
{
    /// <summary>
    /// Subclasses give the round rules through the virtual hooks: EndRoundCondition,
    /// FindRoundWinner, FindFastForwardRoundWinner, OnRoundStart and OnPlayerDeath.
    /// </summary>
    public abstract class MatchBase : GameState
    {
        /// <summary>
        /// Order matters: Spawn pairs players[i] with the i-th shuffled spawn point, and
        /// ShowRoundScore indexes HUD modules by each player's PlayerNumber.
        /// </summary>
        protected List<Player> players = new List<Player>();
        protected RoundScoreModule roundScoreModule;

        /// <summary>
        /// Coroutine host for the whole match. Start creates it and End destroys it, which also
        /// stops any coroutine still running on it.
        /// </summary>
        protected RoutineHelper routineHelper;

        protected AnnouncerController announcer;

        protected Dialog pauseDialog;
        protected Canvas hudCanvas;
        protected SkipInstructions skipInstructions;

        /// <summary>
        /// Passed to Spawn each round. A null value makes Spawn give the ball to a random player.
        /// </summary>
        protected Player playerWithBallNextRound = null;
        /// <summary>
        /// Set only by EndMatch. It stops both the round loop in Run and the frame loop in
        /// RunRound.
        /// </summary>
        protected bool matchEnded;
        /// <summary>
        /// Used by EnsureBall: with the default spawnDelay of 1.0 a ball is spawned after more than
        /// 1.5 seconds with no ball in play.
        /// </summary>
        protected bool ensureBall = true;
        protected float spawnDelay = 1.0f;
        /// <summary>
        /// Wait after each character spawn in round one. Later rounds use spawnInterval, so four
        /// players spend 2.0 s in spawn waits in round one and 0.8 s afterwards.
        /// </summary>
        protected float firstSpawnInterval = 0.5f;
        protected float spawnInterval = 0.2f;
        /// <summary>
        /// Delay between the end of a round and the call to FindRoundWinner.
        /// </summary>
        protected float roundWinGracePeriod = 1.0f;
        /// <summary>
        /// Length of the death cinematic queued when a round ends normally, not by a skip.
        /// </summary>
        protected float finalRoundVictoryPauseDuration = 0.2f;
        /// <summary>
        /// Gates the pause toggle in InGameMenu. It is true from the start of each round until the
        /// round result is processed, then false.
        /// </summary>
        protected bool menuEnabled;
        /// <summary>
        /// Seconds in a row with no Ball in play, kept by EnsureBall.
        /// </summary>
        private float timeWithoutBall;
        /// <summary>
        /// Camera target, used by ForcePosition in Start and by CameraFollow.
        /// </summary>
        protected Vector3 cameraPosition = new Vector3(0, 0, -10);
        protected Coroutine cameraFollowRoutine;
        protected Coroutine inGameMenuRoutine;

        /// <summary>
        /// Stays null unless CreateVersusScreen runs before Run.
        /// </summary>
        protected VersusScreen versusScreen;

        /// <summary>
        /// Config is set before AddPlayer runs because AddPlayer reads Config.MatchType. NextState
        /// defaults to the lobby. Rematch, retry and campaign paths replace it later.
        /// </summary>
        public MatchBase(string levelName, List<Player> playerList, MatchConfig config = null)
            : base(levelName, true)
        {
            Config = config ?? new MatchConfig();
            // BallSpeed is static, so this config value applies to every CatchSpell.
            CatchSpell.BallSpeed = Config.BallSpeed;

            NextState = new GameLobby("GameLobby");
            NextState.Transition = Transitions.GetTransitionOfType(TransitionType.Diamond);

            // Teams live in global resources shared across matches, so they are emptied before
            // this match's players are added.
            foreach (Team team in Teams)
                team.ClearPlayers();

            if (playerList != null)
            {
                foreach (Player player in playerList)
                    AddPlayer(player);
            }
        }

        public string LevelName { get { return SceneToLoad; } }
        public IScoreProvider Winner { get; set; }
        public List<Player> Players { get { return players; } }
        public List<Team> Teams { get { return Game.GlobalResources.Teams; } }
        public MatchConfig Config { get; protected set; }
        public int RoundNumber { get; protected set; }
        public float MatchTime { get; private set; }
        public MatchState MatchState { get; protected set; }
        public bool CanBePaused { get { return menuEnabled; } }
        public ScoreScreen ScoreScreen { get; protected set; }
        public Dialog PauseDialog { get { return pauseDialog; } }
        /// <summary>
        /// Valid only after SetHelpers has assigned roundScoreModule.
        /// </summary>
        protected HUDModule[] hudModules { get { return roundScoreModule.Modules; } }
        public PlayerSpawn PlayerSpawn { get { return Level.PlayerSpawn; } }
        /// <summary>
        /// Looks up the swipe transition on every access.
        /// </summary>
        protected ITransition roundTransition { get { return Transitions.GetTransitionOfType(TransitionType.Swipe); } }

        /// <summary>
        /// Must run before Start and Run. It activates the HUD canvas but hides the round-score
        /// panel and each HUD module until a round's score is shown.
        /// </summary>
        public void SetHelpers(AnnouncerController announcerController, Canvas hudCanvas, Dialog pauseDialog,
                               ScoreScreen scoreScreen, SkipInstructions skipInstructions)
        {
            announcer = announcerController;

            this.hudCanvas = hudCanvas;
            this.pauseDialog = pauseDialog;
            ScoreScreen = scoreScreen;

            this.hudCanvas.gameObject.SetActive(true);
            // Passing true includes inactive children, so the panel is found even while it is
            // hidden.
            roundScoreModule = hudCanvas.GetComponentsInChildren<RoundScoreModule>(true).FirstOrDefault();
            foreach (HUDModule hud in hudModules)
                hud.gameObject.SetActive(false);
            roundScoreModule.gameObject.SetActive(false);

            announcer.gameObject.SetActive(true);

            this.pauseDialog.gameObject.SetActive(false);

            this.skipInstructions = skipInstructions;
            this.skipInstructions.gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets each team's and player's score maximum to Config.ScoreLimit. With a limit of 5,
        /// CheckIfMatchWinner returns true once a provider's score reaches 5.
        /// </summary>
        public override void Start()
        {
            MatchState = MatchState.InProgress;
            routineHelper = new GameObject("_SessionHelper").AddComponent<RoutineHelper>();

            // Union drops duplicates, so a provider present in both lists is reset once. Teams are
            // reset even in free-for-all modes.
            var worthyPlayers = Teams.Cast<IScoreProvider>().Union(players.Cast<IScoreProvider>());
            foreach (var scoreProvider in worthyPlayers)
            {
                scoreProvider.Reset();
                scoreProvider.Score.Max = Config.ScoreLimit;
            }

            CameraController.ForcePosition(cameraPosition);

            // Cutscene campaign levels skip OnCampaignMatchStart.
            if (Config.IsCampaign && !CampaignDirector.CampaignLevel.IsCutscene)
                CampaignDirector.OnCampaignMatchStart(this);
        }

        /// <summary>
        /// Hides every UI piece the match turned on and stops the announcer and camera shake.
        /// Destroying the helper object ends the coroutines started through it.
        /// </summary>
        public override void End()
        {
            hudCanvas.gameObject.SetActive(false);
            announcer.Reset();
            announcer.StopAllCoroutines();
            announcer.gameObject.SetActive(false);
            ScoreScreen.gameObject.SetActive(false);
            ScoreScreen.Progress.gameObject.SetActive(false);
            skipInstructions.gameObject.SetActive(false);
            Transitions.GetTransitionOfType(TransitionType.Swipe).gameObject.SetActive(false);
            
            pauseDialog.CleanUp();
            CameraController.Camera.StopShake(false);
            Destroy(routineHelper.gameObject);
        }

        /// <summary>
        /// Top-level match coroutine. Each pass of the while loop is one round.
        /// </summary>
        public override IEnumerator Run()
        {
            // The pause menu runs alongside the rounds for the whole match and is stopped once the
            // loop exits.
            inGameMenuRoutine = StartCoroutine(InGameMenu());

            if (versusScreen != null)
                yield return versusScreen.Show();

            // EndMatch can come from a match winner, from the rematch or skip-tutorial menu
            // options, or from a fast-forwarded round. The loop exits after the current RunRound
            // returns.
            while (!matchEnded)
            {
                yield return StartCoroutine(RunBeforeRound());
                yield return StartCoroutine(RunRound());
            }

            // Both StopCoroutine overloads ignore null. cameraFollowRoutine is set in
            // RunBeforeRound.
            StopCoroutine(cameraFollowRoutine);
            StopCoroutine(inGameMenuRoutine);

            // Points are computed before the score screen is shown. The achievement step reads
            // Winner, set by CheckIfMatchWinner.
            ProcessStatistics();
            ProcessEndOfMatchAchievements();

            if (Config.IsCampaign)
            {
                CampaignDirector.SaveCampaignProgress(this);
                CampaignDirector.SetupCampaignScoreMenu(this);
            }
            else
            {
                SetupVersusMenu();
            }
            
            MatchState = MatchState.ScoreScreen;
            // Blocks until the score screen closes. Its menu options may have replaced NextState
            // by then.
            yield return ScoreScreen.Show(this);

            // Runs after the score screen, so the campaign director decides the following state
            // last.
            if (Config.IsCampaign)
                CampaignDirector.CreateNextCampaignState(this);

            // The same flag the menu callbacks set after choosing NextState.
            Quit = true;
        }

        /// <summary>
        /// RoundNumber is incremented first, so the first round is 1. Player input stays off
        /// through spawning and both announcements and is switched back on only after "fight".
        /// </summary>
        protected virtual IEnumerator RunBeforeRound()
        {
            RoundNumber++;
            PlayerInput.Enabled = false;
            menuEnabled = true;

            yield return StartCoroutine(Spawn(playerWithBallNextRound));
            yield return StartCoroutine(BeforeRoundAnnounce());

            yield return announcer.AnnounceRound(RoundNumber);
            yield return announcer.AnnounceFight();

            // Restarting camera follow each round keeps a single follow coroutine running.
            if (cameraFollowRoutine != null) StopCoroutine(cameraFollowRoutine);
            cameraFollowRoutine = StartCoroutine(CameraFollow());

            PlayerInput.Enabled = true;
        }

        /// <summary>
        /// Shuffling gives each player a random spawn point, distinct as long as the points are
        /// distinct. isInitial is true only in round one. Spawn immunity is turned off here.
        /// </summary>
        protected virtual IEnumerator Spawn(Player playerWithBall = null)
        {
            PlayerSpawnPoint[] shuffledPoints = RandomUtility.Shuffle(PlayerSpawn.SpawnPoints);

            if (playerWithBall == null)
                playerWithBall = RandomUtility.PickRandom(players);

            for (int i = 0; i < players.Count; i++)
            {
                Player player = players[i];
    
                bool spawnBall = false;
                // spawnBall is true only under AllGetBall and goes to OnCharacterSpawned. The
                // single shared ball is spawned afterwards, in SpawnBall.
                if (PlayerSpawn.BallSpawnRuleType == BallSpawnRuleType.AllGetBall) spawnBall = true;
                else if (PlayerSpawn.BallSpawnRuleType == BallSpawnRuleType.NoBall) spawnBall = false;
                   
                SpawnCharacter(player, spawnBall, RoundNumber <= 1, shuffledPoints[i], false);
        
                yield return new WaitForSeconds(RoundNumber > 1 ? spawnInterval : firstSpawnInterval);
            }

            yield return StartCoroutine(SpawnBall(playerWithBall));
        }

        /// <summary>
        /// Unless the rule is DoNotSpawn, this adds 0.8 s to the pre-round sequence: 0.3 s before
        /// the ball appears on the chosen player's primary entity and 0.5 s after.
        /// </summary>
        protected virtual IEnumerator SpawnBall(Player playerWithBall)
        {
            if (PlayerSpawn.BallSpawnRuleType != BallSpawnRuleType.DoNotSpawn)
            {
                yield return new WaitForSeconds(0.3f);
                PlayerSpawn.SpawnBall(playerWithBall.PrimaryEntity);
                yield return new WaitForSeconds(0.5f);
            }
        }

        protected virtual IEnumerator BeforeRoundAnnounce()
        {
            if (Config.IsCampaign)
                yield return StartCoroutine(CampaignDirector.OnBeforeRoundAnnounce(this));
        }

        /// <summary>
        /// Polls once per frame until the end condition or match end. Skippable modes can
        /// fast-forward once no human has an entity left.
        /// </summary>
        protected virtual IEnumerator RunRound()
        {
            Level.StartLevel();
            OnRoundStart(RoundNumber);
            bool ultimateSkip = false;

            while (!EndRoundCondition() && !matchEnded)
            {
                Tick();

                // All humans are gone when every non-bot player has no entities, which includes a
                // match with only bots.
                if (MatchTypeExtensions.IsSkippable(Config.MatchType))
                {
                    bool hasHumanPlayersAlive = false;
                    for (int i = 0; i < Players.Count; i++)
                    {
                        var player = Players[i];
                        if (!player.IsBot && player.Entities.Count > 0)
                        {
                            hasHumanPlayersAlive = true;
                            break;
                        }
                    }

                    if (!hasHumanPlayersAlive && !EndRoundCondition() && !matchEnded)
                    {
                        // Play continues for one second before the prompt appears. Tick runs each
                        // frame so match and possession time keep counting.
                        float timer = 1f;

                        while (timer > 0)
                        {
                            timer -= Time.deltaTime;
                            Tick();
                            yield return null;
                        }

                        // The prompt shows the button of the human who died most recently.
                        var deadPlayer = GetLastDeadHumanPlayer();
                        if (deadPlayer != null)
                            skipInstructions.DeviceButton.SetInputDevice(deadPlayer.InputDevice);
                        
                        skipInstructions.Show();

                        while (!matchEnded && !EndRoundCondition())
                        {
                            Tick();
                            // Presses made while the pause dialog is showing do not count as a
                            // skip.
                            if (!PauseDialogActive && InputManager.ActiveDevice.Action1.WasPressed)
                            {
                                ultimateSkip = true;
                                skipInstructions.PressButton();
                                break;
                            }

                            yield return null;
                        }
                    }
                }

                // Leaves the outer frame loop at once, without a further frame wait.
                if (ultimateSkip)
                    break;

                yield return null;
            }

            // Runs on every exit path, skipped or not.
            skipInstructions.Hide();

            IScoreProvider roundWinner = null;
            // Normal end: death cinematic, grace wait, pause menu off, winner and achievements,
            // match-end check with taunt, despawn, score panel, then cleanup behind the swipe
            // transition.
            if (!ultimateSkip)
            {
                Singleton<SpellDirector>.Instance.QueueCinematicEvent(new CinematicEvent
                    {
                        EventType = CinematicEventType.Death,
                        Duration = finalRoundVictoryPauseDuration,
                        ClockIDsToPause = new[] {0, 1}
                    });

                yield return new WaitForSeconds(roundWinGracePeriod);

                menuEnabled = false;
                roundWinner = FindRoundWinner();
                ProcessEndOfRoundAchievements(roundWinner);
                // A null round winner counts as a draw and never ends the match.
                if (CheckIfMatchWinner(roundWinner))
                {
                    EndMatch();
                    yield return StartCoroutine(DoWinnerTaunt(roundWinner));
                }

                // Characters are despawned before the score panel. The skip path destroys them
                // instead.
                foreach (Player player in players)
                    player.DespawnEntities();

                yield return new WaitForSeconds(0.5f);

                yield return StartCoroutine(ShowRoundScore(roundWinner));
                yield return StartCoroutine(roundTransition.In());

                // Level reset and entity destruction happen while the transition covers the
                // screen.
                DoRoundCleanup();
            }
            else
            {
                menuEnabled = false;
                roundWinner = FindFastForwardRoundWinner();
                if (CheckIfMatchWinner(roundWinner))
                    EndMatch();

                GameTime.Instance.Pause();
                yield return StartCoroutine(roundTransition.In());
                GameTime.Instance.Unpause();

                players.ForEach(x => x.DestroyEntities());
                DoRoundCleanup();

                yield return StartCoroutine(ShowRoundScore(roundWinner));
            }

            // When the match has ended the transition stays covering the screen. End later
            // deactivates it.
            if (!matchEnded)
                StartCoroutine(roundTransition.Out());
        }

        /// <summary>
        /// Example: with Score.Max 3, a round winner whose score has reached 3 becomes Winner and
        /// true is returned. A null winner (a draw) returns false.
        /// </summary>
        protected bool CheckIfMatchWinner(IScoreProvider roundWinner)
        {
            if (roundWinner != null && roundWinner.Score.Value >= roundWinner.Score.Max)
            {
                Winner = roundWinner;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Skipped in the campaign and on a draw. Every winning primary entity gets immunity 10.
        /// One of them is picked at random, and if it is an active PlayerController it taunts,
        /// followed by a four-second wait.
        /// </summary>
        protected IEnumerator DoWinnerTaunt(IScoreProvider roundWinner)
        {
            if (roundWinner != null && !Config.IsCampaign)
            {
                GameEntity[] winnerEntities = Winner.PlayerList.Where(x => x.PrimaryEntity != null)
                    .Select(x => x.PrimaryEntity)
                    .ToArray();

                if (winnerEntities.Length > 0)
                {
                    Array.ForEach(winnerEntities, x => x.ActivateImmunity(10));

                    GameEntity entity = RandomUtility.PickRandom(winnerEntities);

                    if (entity != null && entity.gameObject.activeInHierarchy && entity is PlayerController)
                    {
                        yield return ((PlayerController) entity).Taunt();

                        yield return new WaitForSeconds(4);
                    }
                }
            }
        }

        /// <summary>
        /// On a draw the panel just stays up for one second. Otherwise each player's HUD module,
        /// found by PlayerNumber, runs IncrementScore one after another in player order.
        /// </summary>
        protected virtual IEnumerator ShowRoundScore(IScoreProvider scoreProvider)
        {
            yield return roundScoreModule.Show();

            if (scoreProvider != null)
            {
                foreach (Player player in players)
                    yield return hudModules[(int) player.PlayerNumber].IncrementScore();
            }
            else
            {
                yield return new WaitForSeconds(1);
            }

            yield return roundScoreModule.Hide();
        }

        /// <summary>
        /// Credits possession time to the player owning each ball, so a player owning two balls
        /// gains twice deltaTime per frame. A left-trigger press by a human starts a new Hax
        /// routine.
        /// </summary>
        protected virtual void Tick()
        {
            MatchTime += Time.deltaTime;
            for (int i = 0; i < Ball.Balls.Count; i++)
            {
                Ball ball = Ball.Balls[i];
                if (ball != null && ball.Owner != null)
                    ball.Owner.Player.PosessionTime += Time.deltaTime;
            }

            for (int i = 0; i < Players.Count; i++)
            {
                Player player = Players[i];
                if (!player.IsBot)
                {
                    if (player.InputDevice != null && player.InputDevice.LeftTrigger.WasPressed)
                        StartCoroutine(Hax(player));
                }
            }
        }

        /// <summary>
        /// While the left trigger stays held it remembers which of Action1–4 and the right bumper
        /// were pressed. Once all five have been pressed during that hold, each of the player's
        /// entities gets immunity 1000 every frame until release. Each new trigger press starts
        /// with cleared flags.
        /// </summary>
        private IEnumerator Hax(Player player)
        {
            bool act1 = false;
            bool act2 = false;
            bool act3 = false;
            bool act4 = false;
            bool rb = false;

            while (player.InputDevice.LeftTrigger.IsPressed)
            {
                act1 = act1 || player.InputDevice.Action1.WasPressed;
                act2 = act2 || player.InputDevice.Action2.WasPressed;
                act3 = act3 || player.InputDevice.Action3.WasPressed;
                act4 = act4 || player.InputDevice.Action4.WasPressed;
                rb = rb || player.InputDevice.RightBumper.WasPressed;

                if (act1 && act2 && act3 && act4 && rb)
                {
                    foreach (GameEntity entity in player.Entities)
                        entity.ActivateImmunity(1000);
                }

                yield return null;
            }
        }

        /// <summary>
        /// The counter resets whenever any ball exists, so only an unbroken stretch without one
        /// spawns a ball. After a spawn the counter starts over.
        /// </summary>
        protected virtual void EnsureBall()
        {
            if (ensureBall)
            {
                if (Ball.Balls.Count <= 0)
                    timeWithoutBall += Time.deltaTime;
                else
                    timeWithoutBall = 0;

                if (timeWithoutBall > spawnDelay + 0.5f)
                {
                    timeWithoutBall = 0;
                    SpawnRandomBall();
                }
            }
        }

        /// <summary>
        /// A null spawnPoint is passed unchanged to PlayerSpawn.SpawnCharacter. OnCharacterSpawned
        /// always follows with the returned entity.
        /// </summary>
        protected virtual void SpawnCharacter(Player player, bool spawnBall, bool isInitial = false,
            PlayerSpawnPoint spawnPoint = null, bool activateImmunity = true)
        {
            var entity = PlayerSpawn.SpawnCharacter(player, spawnPoint, activateImmunity, true, isInitial);
            OnCharacterSpawned(player, isInitial, spawnBall, entity);
        }

        /// <summary>
        /// Polled every frame by RunRound, including while the skip prompt is showing. The base
        /// version never ends a round, so only EndMatch or a skip stops one.
        /// </summary>
        protected virtual bool EndRoundCondition()
        {
            // If you want the round to end prematurely (i.e. score of 1000 in Merlinball), return true in your overriden function.
            return false;
        }

        /// <summary>
        /// Called once per round after Level.StartLevel, with the round number counted from 1.
        /// </summary>
        protected virtual void OnRoundStart(int roundNumber)
        {
            // Some gameplay mechanics may require special changes after every round. This method handles that.
        }

        /// <summary>
        /// Null means a draw: no score is incremented, there is no taunt, no round achievements,
        /// and the match cannot end from this round.
        /// </summary>
        protected virtual IScoreProvider FindRoundWinner()
        {
            return null;
        }

        /// <summary>
        /// Used only when the round was skipped. Null again means a draw.
        /// </summary>
        protected virtual IScoreProvider FindFastForwardRoundWinner()
        {
            return null;
        }

        /// <summary>
        /// The loadout is applied after PlayerSpawn.CharacterShowDelay plus 0.05 s. The primary
        /// entity is checked when the delayed action runs, not at spawn time. Loadout ids missing
        /// from the global item table are skipped. The device colour is set immediately.
        /// </summary>
        protected virtual void OnCharacterSpawned(Player player, bool isInitial, bool spawnBall, GameEntity entity)
        {
            ExecuteAfter(PlayerSpawn.CharacterShowDelay + 0.05f, () =>
            {
                if (Config.Loadout != null && player.PrimaryEntity != null)
                {
                    if (Config.Loadout.SpellCinematicDisabled && player.PrimaryEntity is PlayerController)
                        (player.PrimaryEntity as PlayerController).SpellCinematicType =
                            CinematicEventType.NonCinematicSpell;

                    foreach (string id in Config.Loadout.Items)
                    {
                        WeightedItem item;
                        if (Game.GlobalResources.Items.TryGetValue(id, out item))
                        {
                            // Each powerup is created at the character's feet and then placed into
                            // its inventory.
                            var powerup = Scene.InstantiateInScene<PowerupItem>(item.Prefab, player.PrimaryEntity.Feet.position,
                                Quaternion.identity);
                            player.PrimaryEntity.Inventory.AddPowerupToInventory(powerup, true);
                        }
                    }
                }
            });

            if (!player.IsBot && player.InputDevice != null)
                player.InputDevice.SetDeviceColor(player);
        }

        /// <summary>
        /// Subscribed to Player.Died in AddPlayer and removed in EndMatch, so overrides receive
        /// deaths only while the match is running.
        /// </summary>
        protected virtual void OnPlayerDeath(Player player, GameObject killSource, Player killer)
        {
        }

        /// <summary>
        /// Only humans with a primary entity get a ghost. It spawns where that entity stands and is
        /// registered with the player through AddEntity.
        /// </summary>
        protected virtual void SpawnGhost(Player player)
        {
            if (!player.IsBot && player.PrimaryEntity != null)
            {
                var ghost =
                    Scene.InstantiateInScene(player.Character.GhostPrefab, player.PrimaryEntity.transform.position,
                        Quaternion.identity) as GameObject;
                GameEntity ghostEntity = ghost.GetComponent<GameEntity>();
                player.AddEntity(ghostEntity, true);
            }
        }

        /// <summary>
        /// Binds the HUD module at index i to a provider. ShowRoundScore reads modules by
        /// PlayerNumber, so i should follow that numbering.
        /// </summary>
        protected void ConfigureScoreModule(int i, IScoreProvider scoreProvider, bool showLives = false)
        {
            HUDModule module = hudModules[i];
            module.SetScoreProvider(scoreProvider);
        }

        /// <summary>
        /// The ball appears at a random player's primary entity.
        /// </summary>
        public virtual void SpawnRandomBall()
        {
            PlayerSpawn.SpawnBall(RandomUtility.PickRandom(players).PrimaryEntity);
        }

        /// <summary>
        /// Must run before Run for the versus screen to be shown.
        /// </summary>
        protected void CreateVersusScreen()
        {
            versusScreen = Scene.InstantiateInScene<VersusScreen>(Game.GlobalResources.VersusScreenPrefab);
            versusScreen.Prepare(this);
        }

        /// <summary>
        /// In team modes the player joins the team already set on it. In free-for-all the team is
        /// cleared. Adding the same player twice adds it twice and subscribes its death handler
        /// twice.
        /// </summary>
        public void AddPlayer(Player player)
        {
            players.Add(player);

            if (Config.MatchType.IsTeam())
                player.Team.AddPlayer(player);
            else
                player.Team = null;

            if (!player.IsBot && player.InputDevice != null)
                player.InputDevice.SetDeviceColor(player);

            player.Died += OnPlayerDeath;
        }

        /// <summary>
        /// Builds a fresh match of this concrete type, with the same players, config and current
        /// level unless another is given. Campaign matches are rebuilt from the current level index
        /// instead.
        /// </summary>
        public virtual void SetRetryState(string newLevel = null)
        {
            newLevel = newLevel ?? LevelName;

            if (Config.IsCampaign)
            {
                NextState = CampaignDirector.CreateCampaignMatch(CampaignDirector.LevelIndex);
            }
            else
            {
                if (this is Deathmatch)
                    NextState = new Deathmatch(newLevel, Players, Config);
                else if (this is TeamDeathmatch)
                    NextState = new TeamDeathmatch(newLevel, Players, Config);
                else if (this is MerlinBall)
                    NextState = new MerlinBall(newLevel, Players, Config);
                else if (this is HexOut)
                    NextState = new HexOut(newLevel, Players, Config);
                else if (this is TeamHexout)
                    NextState = new TeamHexout(newLevel, Players, Config);
            }
        }

        /// <summary>
        /// Removing the Died handler stops deaths during the taunt and cleanup from reaching
        /// OnPlayerDeath. A second call only removes handlers that are already gone, which C#
        /// allows.
        /// </summary>
        public virtual void EndMatch()
        {
            matchEnded = true;
            players.ForEach(x => x.Died -= OnPlayerDeath);
        }

        /// <summary>
        /// Clears level state, powerups and spells, then destroys every entity still tracked.
        /// ToArray takes a snapshot so the loop does not walk the tracker's live collection.
        /// </summary>
        protected virtual void DoRoundCleanup()
        {
            Level.ResetLevel();
            PowerupItem.DestroyAll();
            Spell.CleanUpAllSpells();

            // Destroy leftover entities
            GameEntity[] entities = SingletonBehaviour<EntityTracker>.Instance.Entities.ToArray();
            Array.ForEach(entities, e => Destroy(e.gameObject));
        }

        /// <summary>
        /// Each frame it eases the camera toward cameraPosition by 0.1, except while a death
        /// cinematic is playing. It runs until RunBeforeRound or Run stops it.
        /// </summary>
        protected IEnumerator CameraFollow()
        {
            while (true)
            {
                if (Singleton<SpellDirector>.Instance.CurrentCinematicEvent == null ||
                    Singleton<SpellDirector>.Instance.CurrentCinematicEvent.EventType != CinematicEventType.Death)
                    CameraController.Camera.MoveTowardsPosition(cameraPosition, 0.1f);

                yield return null;
            }
        }

        public void SetMenuEnabled(bool val)
        {
            menuEnabled = val;
        }

        /// <summary>
        /// Builds the pause options once: RESUME first, QUIT last, and between them RETRY or SKIP
        /// in the campaign, or REMATCH or SKIP TUTORIAL otherwise. Then it toggles the dialog on
        /// Start or Escape while menuEnabled, until Quit is set.
        /// </summary>
        protected virtual IEnumerator InGameMenu()
        {
            menuEnabled = true;

            pauseDialog.CleanUp();
            pauseDialog.AddOption("RESUME", ToggleFightMenu);

            if (Config.IsCampaign)
            {
                if (!CampaignDirector.CampaignLevel.IsCutscene)
                {
                    pauseDialog.AddOption("RETRY", () =>
                    {
                        ToggleFightMenu();
                        RetryCampaignLevel();
                    });
                }
                else
                {
                    // No SKIP option is offered on the campaign's last level.
                    if (!CampaignDirector.IsThisLastLevel)
                        pauseDialog.AddOption("SKIP", SkipCutscene);
                }
            }
            else
            {
                // The tutorial is found by a case-insensitive level name check.
                if (LevelName.ToLower() != "tutorial")
                {
                    // The retry state is set before EndMatch and Quit so NextState is the new
                    // match. ToggleFightMenu closes the dialog and unpauses first.
                    pauseDialog.AddOption("REMATCH", () =>
                    {
                        SetRetryState();
                        ToggleFightMenu();
                        EndMatch();
                        Quit = true;
                    });
                }
                else
                {
                    // Leaves NextState as the lobby set in the constructor.
                    pauseDialog.AddOption("SKIP TUTORIAL", () =>
                    {
                        ToggleFightMenu();
                        EndMatch();
                        Quit = true;
                    });
                }
            }

            pauseDialog.AddOption("QUIT", () =>
            {
                ToggleFightMenu();
                QuitToMainMenu();
            });

            while (!Quit)
            {
                if (menuEnabled && menuWasPressed)
                    ToggleFightMenu();

                yield return null;
            }

            menuEnabled = false;
        }

        /// <summary>
        /// Sets Quit without calling EndMatch.
        /// </summary>
        public void RetryCampaignLevel()
        {
            SetRetryState();
            Quit = true;
        }

        /// <summary>
        /// Saves progress and lets the campaign director choose the next state before quitting.
        /// </summary>
        protected void SkipCutscene()
        {
            ToggleFightMenu();
            CampaignDirector.SaveCampaignProgress(this);
            CampaignDirector.CreateNextCampaignState(this);
            Quit = true;
        }

        /// <summary>
        /// Opening the dialog pauses game time and all audio, and closing it resumes both. The
        /// dialog's current state is read before Toggle, so each call flips it.
        /// </summary>
        public virtual void ToggleFightMenu()
        {
            if (PauseDialogActive)
            {
                GameTime.Instance.Unpause();
                AudioListener.pause = false;
            }
            else
            {
                AudioListener.pause = true;
                GameTime.Instance.Pause();
            }

            pauseDialog.Toggle(!PauseDialogActive);
        }

        public void QuitToMainMenu()
        {
            NextState = new GameLobby("GameLobby");
            Quit = true;
        }

        /// <summary>
        /// True on the frame the active device's Command button or the Escape key is pressed.
        /// </summary>
        protected bool menuWasPressed
        {
            get { return InputManager.ActiveDevice.CommandWasPressed || Input.GetKeyDown(KeyCode.Escape); }
        }

        public bool PauseDialogActive
        {
            get { return pauseDialog.gameObject.activeSelf; }
        }
        
        /// <summary>
        /// Merlinball gets no "New Arena" option. "Rematch" sets the retry state. "Menu" has no
        /// action, which leaves NextState as the lobby unless something else has changed it.
        /// </summary>
        protected void SetupVersusMenu()
        {
            ScoreScreen.ClearMenuOptions();

            if (Config.MatchType != MatchType.Merlinball)
            {
                ScoreScreen.AddMenuOption("New Arena", () =>
                {
                    ScoreScreen.EnterStageSelection();
                });
            }

            ScoreScreen.AddMenuOption("Rematch", () => SetRetryState(), true);
            ScoreScreen.AddMenuOption("Menu", null, true);
        }

        /// <summary>
        /// Routes every match coroutine to the helper, so it works only between Start and End.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return routineHelper.StartCoroutine(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
                routineHelper.StopCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routineHelper.StopCoroutine(routine);
        }

        public void ExecuteAfter(float time, Action action)
        {
            routineHelper.ExecuteAfter(time, action);
        }

        /// <summary>
        /// Adds to each player's Points. Example: four players give a possession pool of 800, so
        /// 30% possession earns 240. A winner gets 500, plus 500 more when every other provider
        /// scored 0 or less. In non-out modes each player also gets 200 per point of its own score
        /// provider. Legendary campaign totals are then scaled by 1.2.
        /// </summary>
        protected virtual void ProcessStatistics()
        {
            float matchPosessionTime = 0f;
            foreach (Player player in players)
                matchPosessionTime += player.PosessionTime;

            int bonusPoints = 200 * players.Count;
            var scoreProviders = Config.MatchType.IsTeam() ? Teams.Cast<IScoreProvider>() : Players.Cast<IScoreProvider>();
            for (int i = 0; i < players.Count; i++)
            {
                Player player = players[i];

                // Award points for hexes
                if (Config.MatchType.IsOutBased())
                {
                    // HexAccuracy is scaled by 1000 and truncated, so 0.456 adds 456.
                    player.Points += (int) (1000*player.HexAccuracy);
                    foreach (var kill in player.Kills)
                        player.Points += kill.MultiKillCount*150;
                }
                else
                {
                    player.Points += player.HexesHit*50;

                    foreach (var kill in player.Kills)
                        player.Points += kill.MultiKillCount*150;
                }

                // Award points for goals scored
                player.Points += 200*player.Goals;

                // Award points for ball possession time
                if (Config.MatchType.HasBall())
                {
                    // The guard avoids division by zero. With no possession at all,
                    // PosessionNormalized keeps its previous value.
                    if (matchPosessionTime > 0)
                        player.PosessionNormalized = player.PosessionTime/matchPosessionTime;

                    player.Points += Mathf.RoundToInt(bonusPoints*player.PosessionNormalized);
                }

                // Award points for winning
                if (IsPlayerWinner(player))
                {
                    player.Points += 500;
                    // Example with four free-for-all scores of 3, 0, 0, 0: three providers are at
                    // or below zero, which equals 4 − 1, so the bonus applies.
                    if (scoreProviders.Count(x => x.Score.Value <= 0) == scoreProviders.Count() - 1)
                        player.Points += 500; // No-Damage Bonus
                }
            }

            // Award points for scoring points in the match
            if (!Config.MatchType.IsOutBased())
            {
                // In team modes every member gets 200 times the team's score.
                foreach (IScoreProvider scoreProvider in scoreProviders)
                {
                    foreach (Player player in scoreProvider.PlayerList)
                        player.Points += scoreProvider.Score.Value*200;
                }
            }

            // Award campaign bonus
            if (Config.IsCampaign && CampaignDirector.Session.CampaignDifficulty == CampaignDifficulty.Legendary)
            {
                for (int i = 0; i < Players.Count; i++)
                {
                    Player player = Players[i];
                    // The cast truncates, so 1001 points become 1201.
                    player.Points = (int) (player.Points*1.2f);
                }
            }
        }

        /// <summary>
        /// Only human winners count, and nothing happens when there are none. TEAM DEATHMATCH also
        /// needs exactly three bots with difficulty 100 or more outside the first winner's team.
        /// </summary>
        protected void ProcessEndOfMatchAchievements()
        {
            Player[] winners = GetWinners(Winner);
            if (!winners.Any())
                return;

            if (winners.All(x => x.Deaths <= 0)) // No-Damage Bonus (All players on winning team)
                AchievementManager.Instance.CompleteAchievement(AchievementID.ULTIMATE_MAGICAL_TRIUMPH);

            if (Config.MatchType == MatchType.TeamDeathmatch)
            {
                Player winner = winners[0];
                // Three top-difficulty bots on the losing side
                if (players.Count(x => x.IsBot && x.BotDifficulty >= 100 && x.Team != winner.Team) == 3)
                    AchievementManager.Instance.CompleteAchievement(AchievementID.NAPPA);
            }
        }

        /// <summary>
        /// Checks the round's human winners: any with two or more PlayerController entities, and
        /// outside Hexout modes, all whose entities are controllers with zero catches. A separate
        /// award needs an active winner standing on a node with danger above 0.85; it is granted at
        /// most once.
        /// </summary>
        protected void ProcessEndOfRoundAchievements(IScoreProvider roundWinner)
        {
            if (roundWinner == null)
                return;

            Player[] winners = GetWinners(roundWinner);
            if (!winners.Any())
                return;

            if (winners.Any(w => w.Entities.Count(x => x is PlayerController) >= 2))
                AchievementManager.Instance.CompleteAchievement(AchievementID.DOPPELGANGERS);

            if (Config.MatchType != MatchType.Hexout && Config.MatchType != MatchType.TeamHexout)
            {
                // All is true for an empty list, so a winner with no entities passes this check.
                if (winners.All(w => w.Entities.All(x => x is PlayerController && (x as PlayerController).CatchSpell.CatchCount == 0)))
                    AchievementManager.Instance.CompleteAchievement(AchievementID.PRIME_DIRECTIVE);
            }

            for (int i = 0; i < winners.Length; i++)
            {
                GameEntity entity = winners[i].PrimaryEntity;
                if (entity == null || !entity.gameObject.activeInHierarchy)
                    continue;

                Node node = SingletonBehaviour<Pathfinding>.Instance.NodeGraph.GetNode(winners[i].PrimaryEntity.ColliderCenter);
                if (node != null && node.TileDangerValue > 0.85f)
                {
                    AchievementManager.Instance.CompleteAchievement(AchievementID.BEAM_ME_UP_SCOTTY);
                    break;
                }
            }
        }

        /// <summary>
        /// Human members of the provider, bots filtered out.
        /// </summary>
        private Player[] GetWinners(IScoreProvider scoreProvider)
        {
            return scoreProvider.PlayerList.Where(x => !x.IsBot).ToArray();
        }

        /// <summary>
        /// Sorted by most recent death and the first human taken. Returns null when there are no
        /// human players.
        /// </summary>
        protected Player GetLastDeadHumanPlayer()
        {
            return players.OrderByDescending(x => x.LastDeathTime).FirstOrDefault(x => !x.IsBot);
        }

        /// <summary>
        /// False while no Winner is set. Otherwise true when the player is in Winner's player list.
        /// </summary>
        public bool IsPlayerWinner(Player player)
        {
            bool winner = false;
            if (Winner != null)
                winner = Winner.PlayerList.ToArray().Contains(player);

            return winner;
        }
    }
}
