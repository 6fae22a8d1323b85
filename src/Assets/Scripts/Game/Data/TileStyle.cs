/*
 * A serializable tile style, which declares no fields at all.
 */
using System;

namespace WandWars
{
	[Serializable]
	public class TileStyle
	{
	}
}
