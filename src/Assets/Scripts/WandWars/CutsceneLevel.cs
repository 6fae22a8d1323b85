namespace WandWars
{
    /// <summary>
    /// A campaign cutscene's level: a spawn set each for two, three and four players.
    /// </summary>
    public class CutsceneLevel : Level
    {
        public PlayerSpawn PlayerSpawnsTwo;
        public PlayerSpawn PlayerSpawnsThree;
        public PlayerSpawn PlayerSpawnsFour;
    }
}
