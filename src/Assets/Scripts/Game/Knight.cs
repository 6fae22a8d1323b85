/*
 * Knight is a PlayerController that disables its inventory on Awake and casts spells through three
 * entry points: a special spell picked by index from a prefab list, a shield spell, and a
 * summoning spell. The special and summoning paths run the same steps: set CastingUltimate, stop
 * the rigidbody, create the spell inactive, play its cast clip for minUltimateCastTime, then start
 * the CastUltimateSpell coroutine. Each cast method returns true only when it started a cast.
 * Teleport moves the body to a random pathfinding location and spawns smoke effects.
 */
using System.Collections.Generic;
using UnityEngine;
using Staple;

namespace WandWars
{
	public class Knight : PlayerController
	{
		[Header("Knight Spells")]
		public List<Spell> SpellPrefabs;
		public int CurrentSpellIndex;
		public Spell SummoningSpell;
		public Spell ShieldSpell;

		protected override void Awake()
		{
			base.Awake();
			Inventory.Disabled = true;
		}

		protected override void OnEnable()
		{
			base.OnEnable();
		}

		protected override void Update()
		{
			base.Update();
		}

		public bool CastSpecialSpell()
		{
			// The index check keeps the SpellPrefabs lookup in range, so an index at or past
			// Count, including any index on an empty list, returns false without casting.
			if (CurrentSpellIndex < SpellPrefabs.Count && canCast && SpellPrefabs[CurrentSpellIndex].CanBeCastBy(this))
			{
				CastingUltimate = true;
				rigidbody2D.velocity = Vector2.zero;
				CurrentUltimate = InstantiateSpell(SpellPrefabs[CurrentSpellIndex]);
				// The instance stays inactive while its cast clip plays, and CastUltimateSpell,
				// started two lines below, takes over from here.
				CurrentUltimate.gameObject.SetActive(false);
				AudioSourcePool.Instance.PlayAtPoint(CurrentUltimate.CastClip, transform.position, 1, 1, true, null, minUltimateCastTime);
				StartCoroutine(CastUltimateSpell());
				return true;
			}
			
			return false;
		}

		public bool CastShieldSpell()
		{
			if (ShieldSpell != null && canCast && ShieldSpell.CanBeCastBy(this))
			{
				// Unlike the other two casts, the shield is cast at once, without setting
				// CastingUltimate or stopping movement.
				Spell shield = InstantiateSpell(ShieldSpell);
				shield.Cast();
				return true;
			}

			return false;
		}

		public bool CastSummoningSpell()
		{
			if(SummoningSpell != null && canCast && SummoningSpell.CanBeCastBy(this))
			{
				CastingUltimate = true;
				rigidbody2D.velocity = Vector2.zero;
				CurrentUltimate = InstantiateSpell(SummoningSpell);
				CurrentUltimate.gameObject.SetActive(false);
				AudioSourcePool.Instance.PlayAtPoint(CurrentUltimate.CastClip, transform.position, 1, 1, true, null, minUltimateCastTime);
				StartCoroutine(CastUltimateSpell());
				return true;
			}

			return false;
		}

		public void Teleport()
		{
			Vector3? location = Pathfinding.Instance.FindRandomLocation();

			// A null result means no location was found, and the teleport then does nothing.
			if (location != null)
			{
				GameObject teleportSmoke = Game.GlobalResources.SmokeEffect.Spawn();
				// This smoke marks the spot being left, so it is placed before the body moves.
				teleportSmoke.transform.position = transform.position;
				Rigidbody2D.position = location.Value;
				Game.GlobalResources.SmokeEffect.Spawn(EffectsContainer);
			}
		}
	}
}
