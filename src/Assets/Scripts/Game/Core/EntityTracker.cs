using System.Collections.Generic;

namespace WandWars
{
	/// <summary>
	/// Every live GameEntity (entities add and remove themselves).
	/// </summary>
	public class EntityTracker : SingletonBehaviour<EntityTracker>
	{
		public List<GameEntity> Entities { get; } = new List<GameEntity>();
	}
}
