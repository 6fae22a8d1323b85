/*
 * Saved menu state whose null collections get defaults after loading: four team indices
 * alternating 0 and 1, and two empty loadouts.
 */
using System;
using System.Collections.Generic;

namespace WandWars
{
	[Serializable, FullSerializer.fsObject]
	public class UISettings : SaveFile<UISettings>
	{
		public bool TutorialPlayed;
		public int[] TeamSelectionIndeces;
		public List<Loadout> Loadouts;
		public int CurrentLoadoutIndex;

		public override void InitializeDefaults()
		{
			if (this.TeamSelectionIndeces == null)
				this.TeamSelectionIndeces = new int[] { 0, 1, 0, 1 };
			if (this.Loadouts == null)
				this.Loadouts = new List<Loadout> { new Loadout(), new Loadout() };
		}
	}
}
