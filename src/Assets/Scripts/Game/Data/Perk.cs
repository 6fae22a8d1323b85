/*
 * A perk, which holds nothing but its metadata object.
 */
namespace WandWars
{
	public class Perk
	{
		public PerkMetaData MetaData;
	}
}
