/*
 * A match with no behaviour of its own beyond the base match.
 */
using System.Collections.Generic;

namespace WandWars
{
    public class Tutorial : MatchBase
    {
        public Tutorial(string levelName, List<Player> playerList, MatchConfig config = null) : base(levelName, playerList, config) { }
    }

}
