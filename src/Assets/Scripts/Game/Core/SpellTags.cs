using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using InControl;
using Staple;
using WandWars;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace WandWars
{
	public static class SpellTags
	{
		public static int GetNewTag() { throw new NotImplementedException(); }
		public static int GetAndReserveTag() { throw new NotImplementedException(); }
	}

}
