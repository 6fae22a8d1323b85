/*
 * Kinds of cinematic event: a death, or a spell without a cinematic.
 */
namespace WandWars
{
	public enum CinematicEventType
	{
		Death,
		NonCinematicSpell,
	}
}
