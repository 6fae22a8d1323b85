/*
 * Serializable perk data, which holds a single sprite image.
 */
using System;
using UnityEngine;

namespace WandWars
{
	[Serializable]
	public class PerkMetaData
	{
		public Sprite Image;
	}
}
