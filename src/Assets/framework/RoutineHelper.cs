using UnityEngine;

namespace Staple
{
	/// <summary>Empty behaviour that hosts coroutines for objects that are not behaviours themselves.</summary>
	public class RoutineHelper : MonoBehaviour
	{
	}
}
