namespace WandWars
{
	/// <summary>
	/// Hands out the tags that keep friendly spells apart: one per player, one reserved per team.
	/// </summary>
	public static class SpellTags
	{
		private static int lastTag;

		public static int GetNewTag()
		{
			return ++lastTag;
		}

		// Tags are never handed out twice, so every tag stays reserved.
		public static int GetAndReserveTag()
		{
			return GetNewTag();
		}
	}
}
