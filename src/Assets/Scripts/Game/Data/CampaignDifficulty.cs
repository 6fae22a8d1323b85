/*
 * Two campaign difficulties; Normal comes first, so it is the default value.
 */
namespace WandWars
{
	public enum CampaignDifficulty
	{
		Normal,
		Legendary,
	}
}
