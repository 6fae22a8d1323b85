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
	public class GameTime : SingletonBehaviour<GameTime>
	{
		public void Pause() { throw new NotImplementedException(); }
		public void Unpause() { throw new NotImplementedException(); }
	}

}
