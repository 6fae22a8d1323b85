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

namespace Staple
{
	public class Scene
	{
		public static Transform CurrentScene { get; set; }
		public static T InstantiateInScene<T>(T original, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion)) where T : Object { throw new NotImplementedException(); }
		public Camera Camera;
	}

}
