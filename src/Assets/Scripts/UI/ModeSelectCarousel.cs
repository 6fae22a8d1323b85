/*
 * Shows one child object per match type and swaps which one is visible, with a short scale pop,
 * each time the bound MatchTypeControl changes value. Awake builds the lookup from the children,
 * hides them all, subscribes to the control and applies the current value at once.
 */
namespace WandWars
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class ModeSelectCarousel: MonoBehaviour
	{
		public MatchTypeControl Control;
		private Dictionary<MatchType, GameObject> modes;
		private float effectScale = 1.25f;
		
		void Awake()
		{
			modes = new Dictionary<MatchType, GameObject>();
			int i = 0;
			foreach (Transform mode in transform)
			{
				// The child's position among its siblings becomes its match type, so the first
				// child stands for (MatchType)0, the second for (MatchType)1, and so on.
				modes.Add((MatchType)i, mode.gameObject);
				mode.gameObject.SetActive(false);
				i++;
			}
			Control.ValueChanged += SetValue;
			SetValue(Control.Value);
		}
		
		private void SetValue(MatchType matchType)
		{
			GameObject selectedMode = null;
			foreach (var pair in modes)
			{
				if (matchType == pair.Key)
				{
					pair.Value.SetActive(true);
					selectedMode = pair.Value;
				}
				else 
				{
					pair.Value.SetActive(false);
				}
			}
			// Stops a pop that is still running from an earlier change, so two animations never
			// drive scale at the same time.
			StopAllCoroutines();
			StartCoroutine(Pop(selectedMode.transform));
		}
		
		private IEnumerator Pop(Transform t)
		{
			t.localScale = Vector3.one;
			// Grows to 1.25 over 0.1 seconds, then settles back to 1 with a BackOut ease.
			yield return StartCoroutine(Auto.ScaleTo(t, new Vector3(effectScale, effectScale, effectScale), 0.1f));
			yield return StartCoroutine(Auto.ScaleTo(t, Vector3.one, 0.1f, EaseType.BackOut));
		}
	}
}
