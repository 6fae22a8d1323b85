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

namespace Staple.Internal
{
	public static class Utils
	{
		public static void EnableEmission(ParticleSystem particleSystem, bool enabled) { throw new NotImplementedException(); }
	}

}
