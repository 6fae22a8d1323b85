/*
 * PlayerAvatar is the avatar for broom-riding entities. Its speeds are scaled by the broom's
 * PercentSpeed, and it plays animations, audio and effects for abilities and dashes. Each frame it
 * turns the broom toward the last move direction and switches the dash particle and blur trails on
 * or off. The Sprites array holds the body at index 0 and the broom at index 1, and SetBroom
 * updates index 1 when a new broom is fitted. On death, the broom is launched into the scene and
 * the particle trail is detached to fade out.
 */
using System;

using UnityEngine;
using Staple;
using Staple.Internal;

using Random = UnityEngine.Random;

namespace WandWars
{
	/// <summary>
	/// An entity's avatar.
	/// </summary>
	public class PlayerAvatar : EntityAvatar
	{
		public Broom Broom;

		public Vector3 BroomLocalPosition { get; private set; }

		public override float Speed
		{
			// A base speed of 6 with PercentSpeed 1.5 gives 9.
			get { return base.Speed * Broom.PercentSpeed; }
		}

		public override float DashSpeed
		{
			get { return base.DashSpeed * Broom.PercentSpeed; }
		}

		public GameObject FireTrail;
		public SpriteBlurTrail BlurTrail;

		PlayerController playerEntity;

		ParticleSystem dashParticleTrail;

		protected override void Awake()
		{
			base.Awake();

			// Recorded before any swap, so every replacement broom sits in the same spot.
			BroomLocalPosition = Broom.transform.localPosition;
			dashParticleTrail = this.InstantiateAndParent<ParticleSystem>(
				Game.GlobalResources.PlayerDashParticleTrailPrefab,
				Broom.transform.localPosition + Body.localPosition + new Vector3(0, -0.2f));
			EnsureSprites();
		}

		void Start()
		{
			dashParticleTrail.startColor = gameEntity.SpellOwner.Color;
		}

		void Update()
		{
			AnimateBroom();

			// Particles emit only while dashing faster than 5 units.
			Utils.EnableEmission(dashParticleTrail, playerEntity.InDash && gameEntity.Velocity.magnitude > 5);

			// The blur trail also shows while the broom's speed is boosted above 100%.
			BlurTrail.Enabled = playerEntity.InDash || Broom.PercentSpeed > 1; 
		}

		public void SetBroom(Broom broom, bool launchBroom = true)
		{
			// The old broom is either launched off into the scene with a BroomExit or destroyed
			// outright.
			if (launchBroom)
			{
				LaunchBroom();
			}
			else
			{
				Destroy(Broom.gameObject);
			}

			Broom = broom;

			Broom.transform.SetParent(Body, false);
			Broom.transform.localPosition = BroomLocalPosition;
			Broom.transform.localScale = Vector3.one;
			// Slot 1 matches EnsureSprites; the first SpriteRenderer among the children, including
			// inactive ones, is used.
			Sprites[1] = Broom.GetComponentsInChildren<SpriteRenderer>(true)[0];

			Sprites[1].color = playerEntity.OutlineColor.Alpha(0);
		}

		public override void SetEntity(GameEntity entity)
		{
			base.SetEntity(entity);

			playerEntity = gameEntity as PlayerController;
		}

		public override void AbilityOne()
		{
			animator.Play("cast");

			// After the cast clip's length on the animator clock, this switches to the holding
			// loop only if "cast" is still playing, so any animation started in between is kept.
			this.ExecuteAfter(animator.CurrentClip.Length, animator.ClockID, () =>
			{
				if (animator.CurrentClip.ID == "cast")
				{
					animator.Play("cast_holding");
				}
			});

			// A voice line plays only when RandomUtility.Bool returns true.
			if (RandomUtility.Bool())
			{
				Audio.PlayRandomVoiceClip(1.1f, 1);
			}

			Audio.AbilityOne();
		}

		public override void AbilityOneRecovery()
		{
			animator.Play("cast_recovery");
			Audio.AbilityOneRecovery();
			Broom.SetNormalSprite();
		}

		public override void AbilityTwo()
		{
			animator.Play("ultimate");
			Audio.AbilityTwo();
			Broom.SetUltimateSprite();
		}

		public override void AbilityThree()
		{
			animator.Play("cast");

			this.ExecuteAfter(animator.CurrentClip.Length, animator.ClockID, () =>
			{
				if (animator.CurrentClip.ID == "cast")
				{
					animator.Play("cast_holding");
				}
			});

			Audio.AbilityThree();
		}

		public override void AbilityThreeRecovery()
		{
			animator.Play("cast_recovery");
			Audio.AbilityOneRecovery();
			Broom.SetNormalSprite();

			Audio.PlayRandomVoiceClip(1.3f, 1);
		}

		public void Dash()
		{
			var simpleAnim = Scene.InstantiateInScene<SimpleAnimation>(Game.GlobalResources.PlayerDashEffectPrefab, Broom.transform.position, Quaternion.identity);
			simpleAnim.SpriteRenderer.color = playerEntity.DefaultColor;
			// When the effect finishes, it shrinks to zero over 0.2 s and is then destroyed.
			simpleAnim.AnimationComplete += () =>
			{
				var seq = new RoutineSequence(simpleAnim, Auto.ScaleTo(simpleAnim.transform, Vector3.zero, 0.2f));
				seq.Add(c =>
				{
					GameObject.Destroy(c.gameObject);
				});
				seq.Start();
			};
		}

		public override void Die(GameEntity entity, GameObject killSource)
		{
			Audio.Death(entity, killSource);
			LaunchBroom();

			// The trail is moved under the scene so it no longer sits under the avatar, stops
			// emitting, and is destroyed after its duration.
			dashParticleTrail.transform.SetParent(Scene.CurrentScene);
			Utils.EnableEmission(dashParticleTrail, false);
			dashParticleTrail.DestroyAfter(dashParticleTrail.duration);
		}

		protected override void EnsureSprites()
		{
			Sprites = new SpriteRenderer[]
			{
				Body.GetComponent<SpriteRenderer>(),
				Broom.GetComponent<SpriteRenderer>()
			};
		}

		void AnimateBroom()
		{
			Vector2 broomRotateTowards = gameEntity.LastMoveDirection;

			var broomParent = Broom.transform.parent;

			// When the parent is mirrored horizontally, x is negated so the broom follows the
			// world direction.
			if (broomParent.localScale.x < 0)
			{
				broomRotateTowards.x = -broomRotateTowards.x;
			}

			Vector3 scale = Broom.transform.localScale;
			// Flips the broom vertically when heading left.
			scale.y = broomRotateTowards.x < 0 ? -1 : 1;
			Broom.transform.localScale = scale;

			// When facing the other way, the rotation is set directly; otherwise
			// Broom.SetDirection handles it.
			if (gameEntity.NeedsToFaceOtherWay)
			{
				Broom.transform.rotation = broomRotateTowards.ToZQuaternion();
			}
			else
			{
				Broom.SetDirection(broomRotateTowards);
			}
		}

		void LaunchBroom()
		{
			Broom.SetNormalSprite();

			// The broom leaves the avatar for the scene at unit scale, and BroomExit takes over
			// with the fire trail.
			Broom.transform.SetParent(Scene.CurrentScene);
			Broom.transform.localScale = Vector3.one;

			BroomExit broomExit = Broom.gameObject.AddComponent<BroomExit>();
			broomExit.Setup(FireTrail);
		}
	}
}
