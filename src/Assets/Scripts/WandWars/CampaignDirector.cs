/*
 * Runs a campaign ladder as static state. LoadCampaign reads a Campaign from a Resources text
 * asset and the saved CampaignSession, then CreateCampaignMatch builds the players for the current
 * level and returns either a Cutscene or a match built by the lobby. The remaining public methods
 * take the running match: OnCampaignMatchStart moves entities to alternate spawns, and
 * OnBeforeRoundAnnounce plays the opening dialogue, spawns minions and hands out powerups.
 * SaveCampaignProgress, SetupCampaignScoreMenu and CreateNextCampaignState(match) then advance the
 * ladder after a result. Two dictionaries, keyed by the same de-duplicated entity names, tie each
 * Player to its CampaignEntity, and they are rebuilt on every CreateCampaignMatch.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Staple;
using UnityEngine;

namespace WandWars
{
    /// <summary>
    /// Handles the game state for campaign ladder.
    /// </summary>
    public static class CampaignDirector
    {
        /// <summary>
        /// Saved progress for the loaded campaign and difficulty, fetched from Game.Progress in
        /// LoadCampaign. Its LevelIndex selects the level to build, and it becomes -1 once the last
        /// level is beaten.
        /// </summary>
        public static CampaignSession Session { get; private set; }

        /// <summary>
        /// The character the human player always plays, looked up by the campaign's Character name.
        /// Entities marked IsPlayer use it instead of their own character.
        /// </summary>
        public static Character Character { get; private set; }

        public static Campaign Campaign { get; private set; }

        /// <summary>
        /// The level most recently built by CreateCampaignMatch. Comparing it with the requested
        /// level is how retries are counted.
        /// </summary>
        public static CampaignLevel CampaignLevel { get; private set; }

        public static int LevelIndex => Session.LevelIndex;

        /// <summary>
        /// Entity data for the current level, keyed by de-duplicated name, so a second 'goblin' is
        /// stored as 'goblin1'. It always holds the same keys as playerByCharName.
        /// </summary>
        private static Dictionary<string, CampaignEntity> campaignEntities = new Dictionary<string, CampaignEntity>();

        /// <summary>
        /// Players of the current level under the same keys. Dialogue entries and custom events
        /// find their speaker here by name.
        /// </summary>
        private static Dictionary<string, Player> playerByCharName = new Dictionary<string, Player>();
        
        /// <summary>
        /// The input device passed to LoadCampaign. It is given to the human player every time a
        /// level is built, including on retries.
        /// </summary>
        private static InControl.InputDevice campaignInputDevice;

        private static string campaignID;

        /// <summary>
        /// The human player of the current level. It is reset to null on load and set when an
        /// IsPlayer entity is built.
        /// </summary>
        public static Player Player { get; private set; }
        
        /// <summary>
        /// Falls back to the 'test' campaign asset when the named one is missing, but still fetches
        /// the session under the requested name.
        /// </summary>
        public static GameState LoadCampaign(string campaignName, CampaignDifficulty difficulty = CampaignDifficulty.Normal, InControl.InputDevice inputDevice = null)
        {
            campaignInputDevice = null;
            Player = null;
            
            TextAsset asset = Resources.Load<TextAsset>("Campaign/" + campaignName);

            if (asset == null)
            {
                asset = Resources.Load<TextAsset>("Campaign/test");
            }

            Session = Game.Progress.GetCampaignSession(campaignName, difficulty);
            
            // A session at 0 or below is reset, including the -1 left by a finished run. So
            // beating a campaign and loading it again starts at level 0 with points and time
            // cleared, while a session at index 3 resumes at level 3.
            if ( Session.LevelIndex <= 0 )
            {
                Session.Reset();
            }

            // Campaign.Character must be a key of the global character table.
            Campaign = DataSerializer.Deserialize<Campaign>(asset.text);
            Character = Game.GlobalResources.Characters[Campaign.Character];
            campaignInputDevice = inputDevice;
            return CreateCampaignMatch( Session.LevelIndex );
        }

        /// <summary>
        /// Index -1 means SaveCampaignProgress finished the ladder, so play moves on to the trials
        /// state instead of another level.
        /// </summary>
        public static GameState CreateNextCampaignState()
        {
            if (Session.LevelIndex == -1)
            {
                return DemoDirector.CreateTrialsState();
            }
            return CreateCampaignMatch( Session.LevelIndex );
        }

        /// <summary>
        /// Builds one Player per entity whose lowercased name matches a known character; entities
        /// matching none are skipped. It fills both lookup dictionaries, then returns a Cutscene
        /// for cutscene levels, or otherwise a match that GameLobby.CreateMatch picks from the
        /// level's MatchType and ScoreLimit.
        /// </summary>
        public static MatchBase CreateCampaignMatch( int levelIndex )
        {
            // Building the same level object as last time counts as a retry. OnBeforeRoundAnnounce
            // skips the opening dialogue once NumberOfRetries is above zero.
            if ( CampaignLevel == Campaign.Levels[levelIndex])
            {
                CampaignLevel.NumberOfRetries++;
            }
            
            CampaignLevel = Campaign.Levels[levelIndex];

            var players = new List<Player>();
           
            // Cleared so entities from the previous level don't linger, since the later callbacks
            // read only these dictionaries.
            campaignEntities.Clear();
            playerByCharName.Clear();
            
            for (var i = 0; i < CampaignLevel.Entities.Length; i++)
            {
                CampaignEntity ce = CampaignLevel.Entities[i];
                
                Team team = null;
                
                // A negative TeamIndex leaves the player without a team.
                if (ce.TeamIndex > -1)
                {
                    team = Game.GlobalResources.Teams[ce.TeamIndex];
                }
                
                Character c;
                if ( Game.GlobalResources.Characters.TryGetValue(ce.Name.ToLower(), out c ))
                {
                    Player p = null;
                    
                    // The human always takes PlayerNumber.One and the campaign's Character,
                    // whatever character the entity names. The entity's name still has to match
                    // some character to reach this point.
                    if (ce.IsPlayer)
                    {
                        p = new Player( Character, PlayerNumber.One, campaignInputDevice, team);
                        Player = p;
                    }
                    else
                    {
                        // Bots take their player number from the entity's index in the list and
                        // use the entity's own character.
                        p = new Player( c, (PlayerNumber) i, null, team, true);
                        
                        // Entity difficulty is held to 0..100. On Legendary it is scaled up and
                        // floored at 48: 50 becomes 70 in out-based match types or 77 in others,
                        // 20 becomes 48, and 80 caps at 100.
                        var bonusDifficulty = Mathf.Clamp(ce.Difficulty, 0, 100);
                        
                        if (Session.CampaignDifficulty == CampaignDifficulty.Legendary)
                        {
                            if (CampaignLevel.MatchType.IsOutBased())
                            {
                                bonusDifficulty = Mathf.Clamp( ( int ) (bonusDifficulty * 1.4f), 48, 100);
                            }
                            else
                            {
                                bonusDifficulty = Mathf.Clamp( (int) (bonusDifficulty * 1.55f), 48, 100);
                            }
                            
                        }
                        
                        p.BotDifficulty = bonusDifficulty;
                    }

                    var newName = ce.Name;
                    int suffix = 0;
                    // Appends 1, 2, ... until the name is free, so three 'imp' entities are stored
                    // as 'imp', 'imp1' and 'imp2'. Dialogue entries must use these keys.
                    while ( playerByCharName.ContainsKey(newName) )
                    {
                        suffix++;
                        newName = ce.Name + suffix;
                    }
                    
                    ConfigurePlayer(p);
                    
                    players.Add(p);
                    playerByCharName.Add(newName, p);
                    campaignEntities.Add(newName, ce);
                }
            }

            // Cutscenes get only IsCampaign; the score limit and match type are set for real
            // matches only.
            var config = new MatchConfig();
            config.IsCampaign = true;

            if (CampaignLevel.IsCutscene)
            {
                return new Cutscene(CampaignLevel.LevelName, players, config);
            }
            
            config.ScoreLimit = CampaignLevel.ScoreLimit;
            config.MatchType = CampaignLevel.MatchType;
            
            return GameLobby.CreateMatch(CampaignLevel.LevelName, players, config);
        }

        private static void ConfigurePlayer(Player p)
        {
            p.NumberIndicatorDisabled = true;
        }

        /// <summary>
        /// For each entity with alternate spawn points, moves its player's primary entity to one
        /// picked at random, replacing the spawn the match gave it. The entities must already be
        /// spawned.
        /// </summary>
        public static void OnCampaignMatchStart(MatchBase match)
        {
            foreach (KeyValuePair<string, Player> kv in playerByCharName)
            {
                Player player = kv.Value;
                CampaignEntity ce = null;
                if (campaignEntities.TryGetValue(kv.Key, out ce) )
                {
                    if (ce.AltSpawnPoints.Length > 0)
                    {
                        var pos = ce.AltSpawnPoints.PickRandom();
                        player.PrimaryEntity.transform.localPosition = pos;
                    }
                }
            }
        }

        /// <summary>
        /// Waits one second in cutscenes. It plays the opening dialogue only on the first attempt
        /// at round one of a level that has dialogue, and spawns each entity's minions. For
        /// non-cutscene levels it then hands out powerups and applies the level's spawner and
        /// item-list settings.
        /// </summary>
        public static IEnumerator OnBeforeRoundAnnounce(MatchBase match)
        {
            if (CampaignLevel.IsCutscene)
            {
                float duration = 1;
                
                while (duration > 0)
                {
                    duration -= Time.deltaTime;
                    yield return null;
                }
            }
            
            // Any retry or later round takes the else branch, which still spawns minions.
            if (CampaignLevel.NumberOfRetries <= 0 && match.RoundNumber <= 1 && CampaignLevel.StartDialogue.Length > 0)
            {
                foreach (var kv in playerByCharName)
                {
                    var player = kv.Value;
                    player.SpeechBubble.SetEntity( player.PrimaryEntity );
                    // Every speech bubble advances on the human player's A action.
                    player.SpeechBubble.Speech.Action = CampaignDirector.Player.Actions.A;
                }

                if (!CampaignLevel.IsCutscene)
                {
                    CameraController.Camera.Zoom( 40, 0.3f );
                }
                
                for (int i = 0; i < (CampaignLevel.StartDialogue.Length); i++)
                {
                    DialogueEntry d = CampaignLevel.StartDialogue[i];

                    // Entries named custom_event carry 'command:argument' text; for example,
                    // 'puff_out:goblin' calls PuffOut with 'goblin'. Commands not in customEvents
                    // do nothing, and these entries never show speech.
                    if ( d.Name == "custom_event")
                    {
                        var cmd = d.Text.Split(':' );

                        System.Action<string> customEvent;
                        if ( customEvents.TryGetValue(cmd[0], out customEvent))
                        {
                            customEvent.Invoke(cmd[1]);
                        }

                        continue;
                    }
                    
                    // The entry name must be one of the de-duplicated keys, because the dictionary
                    // indexer throws for an unknown name.
                    Player p = playerByCharName[d.Name];

                    if (!CampaignLevel.IsCutscene)
                    {
                        var pos = p.PrimaryEntity.transform.position + Vector3.up * 1f;

                        // The first speaker is approached with a slower eased pan, and later
                        // speakers with a quicker one.
                        if (i == 0)
                        {
                            yield return CameraController.Camera.LookAt(pos, 0.5f, 1, EaseType.QuadIn);
                        }
                        else
                        {
                            yield return CameraController.Camera.LookAt(pos, 0.3f);    
                        }
                        
                    }
                    
                    yield return p.SpeechBubble.Speech.SayAndWaitForButton( d.Text );
                    
                    if (!CampaignLevel.IsCutscene)
                    {
                        yield return new WaitForSeconds( 0.3f );
                    }

                    // Each speaker's minions appear right after their lines.
                    yield return match.StartCoroutine( SpawnMinions(d.Name, p) );
                }
            }
            else
            {
                // Without dialogue, every entity's minions are spawned in turn, each waiting for
                // the previous entity's minions to finish.
                foreach (string name in campaignEntities.Keys)
                {
                    Player p = playerByCharName[name];
                    yield return match.StartCoroutine( SpawnMinions(name, p) );
                }
            }

            if (!CampaignLevel.IsCutscene)
            {
                // The zoom-out and return to the origin happen whenever the level has dialogue in
                // round one, even if the dialogue was skipped for a retry.
                if (match.RoundNumber <= 1 && CampaignLevel.StartDialogue.Length > 0)
                {
                    CameraController.Camera.Zoom( 20, 0.3f );
                    yield return CameraController.Camera.LookAt(Vector3.zero, 0.2f);
                }
            
                // Powerups are given as whole sets: a random set when RandomizePowerups is on,
                // otherwise cycling by round. With two sets, round 1 uses set 0, round 2 set 1,
                // and round 3 set 0 again.
                foreach (KeyValuePair<string, CampaignEntity> kv in campaignEntities)
                {
                    CampaignEntity ce = kv.Value;
                    Player p = playerByCharName[kv.Key];
                    var powerups = new string[0];

                    if (ce.Powerups != null && ce.Powerups.Length > 0)
                    {
                        if (ce.RandomizePowerups)
                        {
                            powerups = ce.Powerups.PickRandom();
                        }
                        else
                        {
                            powerups = ce.Powerups[(match.RoundNumber - 1) % ce.Powerups.Length];
                        }
                    }
                    
                    foreach (var powerup in powerups)
                    {
                        WeightedItem wi;
                        // Unknown item names are logged and skipped. Found items are spawned at
                        // the player's feet and put straight into the inventory.
                        if ( Game.GlobalResources.Items.TryGetValue( powerup, out wi ))
                        {
                            PowerupItem pu = Scene.InstantiateInScene<PowerupItem>( wi.Prefab, p.PrimaryEntity.Feet.position, Quaternion.identity );
                            p.PrimaryEntity.Inventory.AddPowerupToInventory(pu,true);
                        }
                        else
                        {
                            Debug.LogWarning($"Item of name '{powerup} not found.");
                        }
                    }
                }
            }

            if (CampaignLevel.DisableSpawners)
            {
                Level.PowerupSpawners.ToList().ForEach(x => x.gameObject.SetActive(false));
            }
            
            // Each name in CustomItemList must exist in the global item table, because the indexer
            // throws otherwise. The items are appended to the level's custom spawn list, and that
            // list is switched on.
            if (CampaignLevel.CustomItemList.Length > 0)
            {
                Level.Instance.EnableCustomSpawnList = true;
                foreach (var item in CampaignLevel.CustomItemList)
                {
                    Level.Instance.CustomSpawnList.Add( Game.GlobalResources.Items[item] );
                }
            }
            
        }

        /// <summary>
        /// Spawns the named entity's minions one at a time. A teleport effect appears 1.5 units
        /// from the owner in a random direction; 0.3 seconds later the minion appears there, and
        /// another 0.3-second pause follows. Minions whose prefab is not found under
        /// Resources/Entities are skipped.
        /// </summary>
        private static IEnumerator SpawnMinions( string characterName, Player enemyPlayer )
        {
            CampaignEntity entity = null;
            if ( campaignEntities.TryGetValue( characterName, out entity ) )
            {
                foreach (CampaignEntityMinion minion in entity.Minions)
                {
                    GameEntity minionPrefab = Resources.Load<GameEntity>("Entities/"+ minion.Name);
                    if (minionPrefab != null)
                    {
                        Vector3 pos = enemyPlayer.PrimaryEntity.transform.position + Random.insideUnitCircle.normalized.ToVector3() * 1.5f;
                        Scene.InstantiateInScene( Game.GlobalResources.TeleportEffect, pos, Quaternion.identity );
                        yield return new WaitForSeconds(0.3f);
                        GameEntity minionEntity = Scene.InstantiateInScene<GameEntity>( minionPrefab );
                        // The minion is moved while inactive, so it becomes active already at its
                        // final position.
                        minionEntity.gameObject.SetActive(false);
                        minionEntity.transform.position = pos;
                        minionEntity.gameObject.SetActive(true);
                        minionEntity.BecomeAMinionOf( enemyPlayer.PrimaryEntity );

                        var ai = minionEntity.GetOrAddComponent<EntityAI>();
                        // AI difficulty is the minion's 0-100 value as a fraction, times one more
                        // than the campaign difficulty's numeric value: 50 with a value of 1 gives
                        // 0.5 * 2 = 1.0.
                        ai.SetDifficulty( minion.Difficulty / 100f * ((int)Session.CampaignDifficulty + 1) );
                        yield return new WaitForSeconds(0.3f);
                    }
                }   
            }
        }
        
        /// <summary>
        /// Only a win adds the match time and the player's points to the session, but a win or any
        /// cutscene advances the ladder. On a normal level LevelIndex goes up by one; on the last
        /// level the run is recorded as complete and LevelIndex becomes -1. Progress is saved only
        /// when the ladder advances.
        /// </summary>
        public static void SaveCampaignProgress(MatchBase match)
        {
            // save the player's score and time to this episode.
            bool isPlayerWinner = match.IsPlayerWinner(Player);

            if ( isPlayerWinner )
            {
                Session.Time += match.MatchTime;
                Session.Points += Player.Points;
            }

            if ( isPlayerWinner || CampaignLevel.IsCutscene )
            {
                if ( IsThisLastLevel )
                {
                    var progress = Game.Progress.CampaignCompletion[Campaign.Character];

                    // Each difficulty is recorded once per character. The first difficulty ever
                    // recorded for a character also grants the achievement named THE_ plus that
                    // character's name in capitals.
                    if (!progress.ToList().Contains(Session.CampaignDifficulty))
                    {
                        if (progress.Length == 0)
                        {
                            var characterAchievement =(AchievementID) System.Enum.Parse(typeof(AchievementID), "THE_" + Campaign.Character.ToUpper(), true);

                            SingletonBehaviour<AchievementManager>.Instance.CompleteAchievement(characterAchievement, false);
                        }
                        
                        List<CampaignDifficulty> progressList = progress.ToList();
                        progressList.Add( Session.CampaignDifficulty );

                        Game.Progress.CampaignCompletion[Campaign.Character] = progressList.ToArray();
                    }

                    // Checked on every last-level clear, so this fires once every character in
                    // CampaignCompletion has a Legendary completion.
                    if ( Game.Progress.CampaignCompletion.All(x => x.Value.Contains(CampaignDifficulty.Legendary)) )
                    {
                        SingletonBehaviour<AchievementManager>.Instance.CompleteAchievement(AchievementID.ZERO_TO_HERO, false);
                    }
                            
                    Statistics.UpdateGameProgress();
                    
                    // -1 makes CreateNextCampaignState go to the trials state and makes the next
                    // LoadCampaign reset the session.
                    Session.LevelIndex = -1;
                }
                else
                {
                    Session.LevelIndex++;
                }

                Game.Progress.Save();
            }
        }

        /// <summary>
        /// Replaces the score screen options: Continue (with no action of its own) after a win, or
        /// Retry after a loss. Quit is added too, except when the player has won the last level.
        /// Cutscenes leave the options untouched.
        /// </summary>
        public static void SetupCampaignScoreMenu( MatchBase match )
        {
            if (CampaignLevel.IsCutscene)
            {
                return;
            }
            match.ScoreScreen.ClearMenuOptions();
            
            if (match.IsPlayerWinner(Player))
            {
                match.ScoreScreen.AddMenuOption("Continue", null);
            }
            else
            {
                match.ScoreScreen.AddMenuOption("Retry", () =>
                {
                    match.SetRetryState();
                });
            }


            if ( !IsThisLastLevel || !match.IsPlayerWinner(Player))
            {
                match.ScoreScreen.AddMenuOption("Quit", match.QuitToMainMenu);
            }
        }
        
        

        /// <summary>
        /// Sets the match's next state only on a win or a cutscene; after a loss, NextState keeps
        /// whatever the match already had.
        /// </summary>
        public static void CreateNextCampaignState(MatchBase match)
        {
            if (match.IsPlayerWinner(Player) || CampaignLevel.IsCutscene)
            {
                match.NextState = CreateNextCampaignState();
            }
        }
        
        /// <summary>
        /// True when the session index is at or past the last level, for example index 4 in a
        /// five-level campaign.
        /// </summary>
        public static bool IsThisLastLevel => Session.LevelIndex >= ( Campaign.Levels.Length - 1 );
        
        
        /// <summary>
        /// Commands that custom_event dialogue entries can trigger, keyed by the text before the
        /// colon.
        /// </summary>
        private static Dictionary<string, System.Action<string>> customEvents = new Dictionary<string, System.Action<string>>()
        {
            {"puff_out", PuffOut},
        };

        /// <summary>
        /// Plays a smoke effect at the named player's entity and teleports it out. A name not in
        /// playerByCharName, or a player without a primary entity, does nothing.
        /// </summary>
        private static void PuffOut(string characterName)
        {
            Player p = null;
            if (playerByCharName.TryGetValue(characterName, out p ))
            {
                if (p.PrimaryEntity != null)
                {
                    var effect = Scene.InstantiateInScene(Game.GlobalResources.SmokeEffect) as GameObject;
                    effect.transform.position = p.PrimaryEntity.transform.position;
                    p.PrimaryEntity.TeleportOut(true);
                }
            }
        }
        
    }

}
