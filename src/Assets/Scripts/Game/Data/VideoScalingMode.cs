/*
 * Three video scaling modes; AspectStretch comes first, so it is the default value.
 */
namespace WandWars
{
	public enum VideoScalingMode
	{
		AspectStretch,
		Stretch,
		PixelPrecise,
	}
}
