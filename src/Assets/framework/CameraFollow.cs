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

namespace Staple.Cam
{
	public class CameraFollow : MonoBehaviour
	{
		public void Shake(float duration, float amount, object unknownRef, bool flag, int count) { throw new NotImplementedException(); }
		public void StopShake(bool immediate) { throw new NotImplementedException(); }
		public void Zoom(float size, float duration) { throw new NotImplementedException(); }
		public Coroutine LookAt(Vector3 position, float duration, float zoomMultiplier = 1, EaseType easeType = default) { throw new NotImplementedException(); }
		public void MoveTowardsPosition(Vector3 position, float speed) { throw new NotImplementedException(); }
	}

}
