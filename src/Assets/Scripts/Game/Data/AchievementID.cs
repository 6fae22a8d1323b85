/*
 * Achievement identifiers; the trailing group holds campaign completions, each named THE_ followed
 * by the campaign's character.
 */
namespace WandWars
{
	public enum AchievementID
	{
		TWO_FOR_ONE,
		LEAN_MEAT,
		MAGESICLE,
		COTTON_CANDY,
		PROTECTOR_OF_THE_REALM,
		FULLY_OPERATIONAL,
		FROM_BEYOND_THE_GRAVE,
		ILL_BE_BOK,
		ULTIMATE_MAGICAL_TRIUMPH,
		NAPPA,
		DOPPELGANGERS,
		PRIME_DIRECTIVE,
		BEAM_ME_UP_SCOTTY,
		ZERO_TO_HERO,

		// Campaign completed: "THE_" + campaign character (CampaignDirector)
		THE_APPRENTICE,
	}
}
