using System.Collections.Generic;
using UnityEngine;

namespace WandWars
{
	/// <summary>The referee beside a rule set: a preview of the named referee character holding the rule set's loadout.</summary>
	public class LoadoutCharacter : MonoBehaviour
	{
		public string CharacterName;
		public List<string> ShitToSay;

		public PlayerController PlayerController { get; private set; }
		public Loadout CurrentLoadout { get; private set; }

		public void Create(Loadout loadout)
		{
			CurrentLoadout = loadout;
			PlayerController = this.InstantiateAndParent(Game.GlobalResources.Characters[CharacterName].Prefab).GetComponent<PlayerController>();
		}
	}
}
