/*
 * Plays a campaign cutscene as a match. Start places each player at a spawn set sized for the
 * player count, with player input turned off. Run plays the campaign dialogue, records progress
 * and picks the next campaign state before quitting.
 */
using System.Collections;
using System.Collections.Generic;

namespace WandWars
{
    /// <summary>
    /// A cutscene.
    /// </summary>
    public class Cutscene : MatchBase
    {
        private CutsceneLevel level;
        
        public Cutscene(string levelName, List<Player> playerList, MatchConfig config = null) : base(levelName, playerList, config)
        {
        }
        
        public override void Start()
        {
            base.Start();
            
            level = Level.Instance as CutsceneLevel;
            
            PlayerSpawn playerSpawn = null;
            
            // Two or fewer players use the two-player spawns, three use the three-player set, and
            // more than three use the four-player set. Player i takes spawn point i.
            if ( players.Count < 3 )
            {
                playerSpawn = level.PlayerSpawnsTwo;
            }
            else if (players.Count == 3)
            {
                 playerSpawn = level.PlayerSpawnsThree;   
            }
            else if (players.Count > 3)
            {
                playerSpawn = level.PlayerSpawnsFour;
            }
            
            PlayerInput.Enabled = false;
            for (var i = 0; i < players.Count; i++)
            {
                Player p = players[i];

                playerSpawn.gameObject.SetActive(true);
                playerSpawn.SpawnCharacter(p, playerSpawn.SpawnPoints[i], false, false, false, false);

            }

            CampaignDirector.OnCampaignMatchStart(this);
        }
        
        /// <summary>
        /// Runs the match.
        /// </summary>
        /// <returns>The routine.</returns>
        public override IEnumerator Run()
        {
            inGameMenuRoutine = StartCoroutine(InGameMenu());
            
            yield return StartCoroutine( CampaignDirector.OnBeforeRoundAnnounce(this) );
            
            // Saving runs after the dialogue, and CampaignDirector counts any cutscene as cleared,
            // so the ladder advances here.
            CampaignDirector.SaveCampaignProgress(this);
            
            StopCoroutine(inGameMenuRoutine);
            
            // The one-second pause comes after the in-game menu is stopped and before the next
            // state is chosen.
            yield return new UnityEngine.WaitForSeconds(1);
            
            CampaignDirector.CreateNextCampaignState(this);
            
            Quit = true;
        }
    }
}
