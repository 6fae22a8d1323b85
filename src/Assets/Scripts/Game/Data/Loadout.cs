/*
 * A named list of item names, with a flag that turns spell cinematics off.
 */
using System;
using System.Collections.Generic;

namespace WandWars
{
	[Serializable]
	public class Loadout
	{
		public string Name;
		public bool SpellCinematicDisabled;
		public List<string> Items = new List<string>();
	}
}
