/*
 * A spell card type, which declares no members at all.
 */
namespace WandWars
{
	public class SpellCard
	{
	}
}
