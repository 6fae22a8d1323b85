/*
 * A serializable emoji entry, identified only by its tag string.
 */
using System;

namespace WandWars
{
	[Serializable]
	public class Emoji
	{
		public string Tag;
	}
}
