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
	public abstract class TrialBase
	{
		public MatchBase Match;
		public abstract void Start();
		public abstract void OnTeleportedOut();
		public abstract void OnFailure();
		public abstract bool IsTrialInProgress();
		public abstract void Tick();
		public abstract IEnumerator AfterPlayersSpawned();
		public abstract IEnumerator Prepare();
		public abstract string[] GetStages();
	}

}
