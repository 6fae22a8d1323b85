/*
 * Player options stored as a save file; defaults come from the field initializers, since
 * InitializeDefaults fills nothing.
 */
using System;

namespace WandWars
{
	[Serializable, FullSerializer.fsObject]
	public class GameSettings : SaveFile<GameSettings>
	{
		public bool ControllerVibration = true;
		public bool DisableXP;
		public float GameVolume = 1f;
		public float MusicVolume = 1f;
		public bool FullScreen = true;
		public VideoScalingMode ScalingMode;
		public float ScreenShakeAmount = 1f;

		public override void InitializeDefaults()
		{
		}
	}
}
