// Stand-in for the game's bot AI: flies to random free spots, opens its catch at times when a ball comes near and fires
// arcane shots now and then (a Knight casts its spells and teleports in turn); better bots catch and act more often.
using System.Linq;
using UnityEngine;

namespace WandWars
{
	public class EntityAI : MonoBehaviour
	{
		float difficulty = 0.5f;
		float nextAction;
		int knightAction;
		Vector3? target;

		public void SetDifficulty(float difficulty)
		{
			this.difficulty = difficulty;
		}

		void Update()
		{
			if (!PlayerInput.Enabled)
				return;
			var entity = GetComponent<GameEntity>();
			if (target == null || ((Vector2)(target.Value - transform.position)).magnitude < 0.5f)
				target = Pathfinding.Instance.FindRandomLocation();
			if (target != null)
				entity.Move(((Vector2)(target.Value - transform.position)).normalized);

			var wizard = entity as PlayerController;
			if (wizard == null)
				return;
			if (Random.value < difficulty * 0.1f && Ball.Balls.Any(b => b.Owner != wizard.SpellOwner && ((Vector2)(b.transform.position - transform.position)).magnitude < 1.5f))
				wizard.CatchSpell.Catch();
			if (Time.time < nextAction)
				return;
			nextAction = Time.time + 2f - difficulty;
			var knight = wizard as Knight;
			if (knight == null)
			{
				wizard.CastArcaneShot();
				return;
			}
			switch (knightAction++ % 4)
			{
				case 0: knight.CastSpecialSpell(); break;
				case 1: knight.CastShieldSpell(); break;
				case 2: knight.CastSummoningSpell(); break;
				default: knight.Teleport(); break;
			}
		}
	}
}
