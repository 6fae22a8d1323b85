using System;
using UnityEngine;
using Staple;

namespace WandWars
{
    /// <summary>
    /// Saves a save for the campaign mode session.
    /// </summary>
    [Serializable]
    public class CampaignSession
    {
        public string CampaignID;
        
        public CampaignDifficulty CampaignDifficulty;
        
        /// <summary>
        /// The level to play now.
        /// </summary>
        public int LevelIndex;

        /// <summary>
        /// The points earned this campaign ladder run.
        /// </summary>
        public int Points;
        
        /// <summary>
        /// The time to completion.
        /// </summary>
        public float Time;
        
        /// <summary>
        /// Restarts the ladder. ID and difficulty are kept.
        /// </summary>
        public void Reset()
        {
            LevelIndex = 0;
            Points = 0;
            Time = 0;
        }
    }
}
