/*
 * Entry points from the main menu: the tutorial is created through the lobby, and trials wraps one
 * player on the active input device into an arcade challenge.
 */
using System.Collections.Generic;
using InControl;
using Staple;

namespace WandWars
{
    public static class DemoDirector
    {
        /// <summary>Starts the tutorial (from the main menu's Tutorial button).</summary>
        public static void StartDemo()
        {
            GameLobby.Instance.CreateTutorialState();
        }

        public static GameState CreateTrialsState()
        {
            var player = new Player(CampaignDirector.Character, PlayerNumber.One, InputManager.ActiveDevice);
            return ArcadeDirector.LoadChallenge(new List<Player> { player }, true);
        }
    }

}
