using UnityEngine;

namespace WandWars
{
	/// <summary>
	/// Who owns an entity and the spells and balls it sends: player, entity and friendly-fire tag.
	/// </summary>
	public class SpellOwner
	{
		public SpellOwner(GameEntity entity)
		{
			Entity = entity;
		}

		public Player Player { get; set; }
		public GameEntity Entity { get; private set; }
		public int Tag { get; private set; }

		public Color Color
		{
			get { return Player != null ? Player.Color : Entity.DefaultColor; }
		}

		public void SetTag(int tag)
		{
			Tag = tag;
		}
	}
}
