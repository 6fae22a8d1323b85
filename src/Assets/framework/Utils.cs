/*
 * Non-extension wrapper that forwards to StapleExtensions.EnableEmission.
 */
using UnityEngine;

namespace Staple.Internal
{
	public static class Utils
	{
		public static void EnableEmission(ParticleSystem particleSystem, bool enabled)
		{
			particleSystem.EnableEmission(enabled);
		}
	}
}
