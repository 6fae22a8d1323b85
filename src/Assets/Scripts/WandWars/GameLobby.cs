/*
 * A menu game state that shows the current panel, waits until a menu picks what comes next, then
 * quits so the chosen state runs. Selections live in static fields (stage, players, match config).
 * Every exit goes through SetTransitionAndReady, which sets the diamond transition, clears the
 * stage and players, and raises the ready flag that Run polls each frame. CreateMatch also serves
 * the campaign, turning a MatchType into a match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WandWars
{
    /// <summary>
    /// Simple menu game state for selecting some WandWars attributes.
    /// </summary>
    public class GameLobby : Staple.GameState
    {
        public static GameLobby Instance { get; private set; }
        
        public GameLobby( string sceneToLoad ) : base(sceneToLoad)
        {
            // Each new lobby replaces the static Instance.
            Instance = this;
        }

        /// <summary>
        /// The static constructor runs once per program run, so firstRun is true only for the first
        /// lobby shown, and MatchConfig persists across lobby visits.
        /// </summary>
        static GameLobby()
        {
            firstRun = true;
            MatchConfig = new MatchConfig();
        }

        public static MatchConfig MatchConfig { get; private set; }
        
        public static string SelectedStage;
        
        public static List<Player> Players { get; set; }
        
        public static Panel CurrentPanel { get; set; }

        private static bool ready;

        private static bool firstRun;
        
        private static bool keyboardsOnly;
        
        public override IEnumerator Run()
        {
            // Only on the first visit, and only when every device is a keyboard, the navigation
            // instructions are shown before the panel opens.
            if (firstRun)
            {
                firstRun = false;
                
                var mainMenu = (CurrentPanel as MainMenuPanel);

                if (keyboardsOnly)
                {
                    yield return mainMenu.NavigationInstructions.Show();    
                }
            }

            CurrentPanel.gameObject.SetActive(true);

            if (CurrentPanel != null)
            {
                CurrentPanel.Enter();
            }

            while (true)
            {
                // SetTransitionAndReady sets ready; clearing it here keeps the next lobby from
                // quitting at once.
                if (ready)
                {
                    ready = false;
                    Quit = true;
                    yield break;
                }
                
                yield return null;
            }
        }

        public void SetNextState(Staple.GameState state)
        {
            NextState = state;
            SetTransitionAndReady();
        }
        
        public void CreateNextState()
        {
            NextState = CreateMatch(SelectedStage, Players,  MatchConfig );
            
            SetTransitionAndReady();
        }
        
        public void CreateTutorialState()
        {
            NextState =
                new Tutorial("Tutorial",
                    new List<Player>()
                    {
                        new Player(Game.GlobalResources.FindCharacter("apprentice"), PlayerNumber.One,InControl.InputManager.ActiveDevice, null)
                    });

            SetTransitionAndReady();
        }
        
        private void SetTransitionAndReady()
        {
            // NextState must already be set, since its transition is assigned here.
            NextState.Transition = Staple.Transitions.GetTransitionOfType(Staple.TransitionType.Diamond);
            
            // Stage and players are cleared so the next lobby visit starts with a fresh selection.
            SelectedStage = null;
            Players = null;
            ready = true;
        }

        public override void Start()
        {
            CurrentPanel = UnityEngine.Object.FindObjectOfType<MainMenuPanel>();
            // The main menu stays hidden until Run activates and enters it.
            CurrentPanel.gameObject.SetActive(false);

            
            if (firstRun)
            {
                // Counts as keyboards-only when every device name starts with 'keyboard', ignoring
                // case. This is decided on the first visit only.
                if (InControl.InputManager.Devices.All( x => x.Name.ToLower().StartsWith("keyboard")))
                {
                    keyboardsOnly = true;
                }
            }

            // This helper object runs the state's coroutines and is destroyed in End, so
            // StartCoroutine, StopCoroutine and ExecuteAfter need it created here first.
            routineHelper = new GameObject("_SessionHelper").AddComponent<Staple.RoutineHelper>();
        }

        protected Staple.RoutineHelper routineHelper;
        
        public override void End()
        {
            Game.UISettings.Save();
            
            UnityEngine.Object.Destroy( routineHelper.gameObject );
        }
        
        /// <summary>
        /// Maps the config's MatchType to a match class. MerlinBall always loads the 'MerlinBall'
        /// scene whatever level is passed, and any type not listed returns null.
        /// </summary>
        public static MatchBase CreateMatch(string level, List<Player> players, MatchConfig config)
        {
            MatchBase match = null;
            
            if ( config.MatchType == MatchType.Deathmatch )
            {
                match = new Deathmatch(level, players, config);
            }
            else if (config.MatchType == MatchType.TeamDeathmatch)
            {
                match = new TeamDeathmatch( level, players, config );
            }
            else if (config.MatchType == MatchType.Merlinball)
            {
                match = new MerlinBall( "MerlinBall", players, config );
            }
            else if (config.MatchType == MatchType.Hexout)
            {
                match = new HexOut( level, players, config );
            }
            else if (config.MatchType == MatchType.TeamHexout)
            {
                match = new TeamHexout( level, players, config );
            }
            
            return match;
        }
        
        public UnityEngine.Coroutine StartCoroutine(IEnumerator routine)
        {
			return routineHelper.StartCoroutine(routine);
        }
        
        public void StopCoroutine(IEnumerator routine)
        {
            if ( routine != null )
            {
                routineHelper.StopCoroutine(routine);
            }
        }
        
		public void StopCoroutine(UnityEngine.Coroutine routine)
		{
			if ( routine != null )
			{
				routineHelper.StopCoroutine(routine);
			}
		}

        public void ExecuteAfter(float time, Action action)
        {
            routineHelper.ExecuteAfter( time, action );
        }
    }
}
