/*
 * A stage: the scene it loads, its display name, lock flag, art and colour.
 */
using System;
using UnityEngine;

namespace WandWars
{
	[Serializable]
	public class Stage
	{
		public string SceneName;
		public string DisplayName;
		public bool Locked;
		public Sprite Image;
		public Sprite Border;
		public Color Color;
	}
}
