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
	public static class MatchTypeExtensions
	{
		public static bool IsOutBased(this MatchType self) { throw new NotImplementedException(); }
		public static bool IsTeam(this MatchType self) { throw new NotImplementedException(); }
		public static bool HasBall(this MatchType self) { throw new NotImplementedException(); }
		public static bool IsSkippable(this MatchType self) { throw new NotImplementedException(); }
		public static string ToHumanName(this MatchType self) { throw new NotImplementedException(); }
		public static MatchType FromHumanName(this MatchType self, string humanName) { throw new NotImplementedException(); }
	}

}
