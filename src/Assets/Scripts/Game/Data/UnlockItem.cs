/*
 * An item ID together with the points needed to unlock it.
 */
using System;

namespace WandWars
{
	[Serializable]
	public class UnlockItem
	{
		public string ID;
		public int PointsToUnlock;
	}
}
