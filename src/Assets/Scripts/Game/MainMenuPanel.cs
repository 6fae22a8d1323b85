/*
 * Runs the main menu panel: on entry it makes itself the current panel and selects its default
 * object. UI navigation is switched back on and the Run loop started only after a delay. The first
 * entry in the process uses FirstLoadDelay and raises OnFirstLoad instead of showing MenuContainer
 * and raising OnEnter, because firstLoad is static. Quit and Tutorial act after a short pause,
 * Quit with navigation off and Tutorial with nothing selected.
 */
using System.Collections;
using Staple;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WandWars
{
    public class MainMenuPanel : Panel
    {
        [Header("Panels")]
        public Panel VersusPanel;
        public Panel SinglePlayerPanel;
        public Panel CampaignPanel;

        [Header("Other")]
        public GameObject MenuContainer;
        /// <summary>
        /// Static, so it stays false for later panel instances and scene loads once the first entry
        /// has happened.
        /// </summary>
        static bool firstLoad = true;
        public RectTransformCarousel MainMenuCarousel;
        public UnityEvent OnFirstLoad;
        public NavigationInstructions NavigationInstructions;
        public float FirstLoadDelay = 1.5f;
        public MenuButton TutorialButton;
        public MenuButton QuitButton;

        protected override void Awake()
        {
            base.Awake();
            // Navigation stays off until Enter's delay ends, so the menu cannot be driven while it
            // is appearing.
            EventSystem.current.sendNavigationEvents = false;
            MainMenuCarousel.StartingItem = TutorialButton;
        }

        void Start()
        {
        }

        public override void Enter()
        {
            gameObject.SetActive(true);
            canvasGroup.interactable = true;
            GameLobby.CurrentPanel = this;
            TrySetSelectedGameObject();

            var delay = firstLoad ? FirstLoadDelay : InputActiveDelay;

            if (firstLoad)
            {
                OnFirstLoad.Invoke();
                firstLoad = false;
            }
            else
            {
                MenuContainer.SetActive(true);
                OnEnter.Invoke();
            }

            disable = false;
            // Navigation and the Back loop resume only after the delay, e.g. 1.5 seconds by
            // default on the first entry.
            this.ExecuteAfter(delay, () =>
            {
                EventSystem.current.sendNavigationEvents = true;
                StartCoroutine("Run");
            });
            PlayerInput.SetAllDevicesColor(PlayerInput.IdleLighBarColor);
        }

        public override void Exit()
        {
            base.Exit();
        }

        public void Quit()
        {
            // Blocks menu input during the half second before the application quits.
            EventSystem.current.sendNavigationEvents = false;

            this.ExecuteAfter(0.5f, () =>
            {
                Application.Quit();
            });
        }

        public void PlayerVersus()
        {
            NextPanel = VersusPanel;
        }


        public void Tutorial()
        {
            // Clearing the selection stops further menu use; 0.4 seconds later the tutorial flag
            // is saved and the demo starts.
            EventSystem.current.SetSelectedGameObject(null);

            this.ExecuteAfter(0.4f, () =>
            {
                Game.UISettings.TutorialPlayed = true;
                Game.UISettings.Save();

                DemoDirector.StartDemo();
            });

        }

        protected override IEnumerator Run()
        {
            while (true)
            {
                // Back goes to the previous panel; it is the only input this loop handles.
                if (menuActions.Back.WasPressed)
                    Previous();

                yield return null;
            }
        }


    }
}
