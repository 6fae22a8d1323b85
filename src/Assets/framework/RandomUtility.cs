/*
 * Random helpers on Unity's Random: a uniform pick from a list, an in-place Fisher–Yates shuffle
 * and a fair coin flip.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace Staple
{
	public static class RandomUtility
	{
		public static T PickRandom<T>(this IList<T> self)
		{
			return self[Random.Range(0, self.Count)];
		}

		/// <summary>Shuffles the array in place and returns it.</summary>
		public static T[] Shuffle<T>(T[] array)
		{
			for (int i = array.Length - 1; i > 0; i--)
			{
				// The integer Range excludes its maximum, so j runs from 0 to i and an element can
				// stay in place.
				int j = Random.Range(0, i + 1);
				T swap = array[i];
				array[i] = array[j];
				array[j] = swap;
			}
			return array;
		}

		public static bool Bool()
		{
			return Random.value < 0.5f;
		}
	}
}
