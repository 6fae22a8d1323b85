/*
 * Tags a UI object with the Stage it represents.
 */
namespace WandWars
{
	using UnityEngine;

	public class StageOption: MonoBehaviour
	{
		public Stage Stage;
	}
}
