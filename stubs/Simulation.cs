// Stand-in for the game's entity, spell and ball simulation (entities, wizards, spells, the catch spell, balls, power-ups,
// avatar and broom): plain moves and contact hits on the arena's tile grid, no physics; it keeps the state its callers read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Staple;

namespace WandWars
{
	public class GameEntity : MonoBehaviour
	{
		public event Action<GameEntity, GameObject> Died;
		public SpellOwner SpellOwner { get; private set; }
		public EntityAvatar Avatar { get; private set; }
		public EntityInventory Inventory { get; private set; }
		public Color DefaultColor { get; set; }
		public Color OutlineColor { get; set; }
		public bool Frozen { get; set; }
		public bool NeedsToFaceOtherWay { get; set; }
		public Vector2 Velocity { get; private set; }
		public Vector2 LastMoveDirection { get; protected set; } = new Vector2(1f, 0f);
		public Transform Feet => transform;
		public Vector2 ColliderCenter => transform.position;

		float immuneUntil;
		bool dead;

		protected virtual void Awake()
		{
			SpellOwner = new SpellOwner(this);
			Inventory = new EntityInventory();
			Avatar = GetComponentInChildren<EntityAvatar>();
			Avatar.SetEntity(this);
			EntityTracker.Instance.Entities.Add(this);
		}

		void OnDestroy()
		{
			EntityTracker.Instance.Entities.Remove(this);
		}

		/// <summary>Moves along the direction at the avatar's speed, within the arena's tiles.</summary>
		public virtual void Move(Vector2 direction)
		{
			if (direction.magnitude > 0f)
				LastMoveDirection = direction.normalized;
			Step(direction.ToVector3() * Avatar.Speed);
		}

		protected void Step(Vector2 velocity)
		{
			Velocity = velocity;
			Vector3 next = transform.position + velocity.ToVector3() * Time.deltaTime;
			if (Pathfinding.Instance.NodeGraph.GetNode(next) != null)
				transform.position = next;
		}

		/// <summary>Kills the entity unless it is immune (force kills anyway); Died is raised once.</summary>
		public void Die(GameObject killSource, bool force)
		{
			if (dead || !force && Time.time < immuneUntil)
				return;
			dead = true;
			Avatar.Die(this, killSource);
			if (Died != null)
				Died(this, killSource);
			gameObject.SetActive(false);
			Destroy(gameObject);
		}

		public void TeleportOut(bool destroy = true)
		{
			Scene.InstantiateInScene(Game.GlobalResources.TeleportEffect, transform.position);
			gameObject.SetActive(false);
			if (destroy)
				Destroy(gameObject);
		}

		public void ActivateImmunity(float duration)
		{
			immuneUntil = Time.time + duration;
		}

		public void BecomeAMinionOf(GameEntity master)
		{
			SpellOwner.Player = master.SpellOwner.Player;
			SpellOwner.SetTag(master.SpellOwner.Tag);
		}
	}

	public class PlayerController : GameEntity
	{
		public CatchSpell CatchSpell { get; private set; }
		public CharacterSpeechBubble SpeechBubble { get; private set; }
		public bool InDash { get; private set; }
		public ArcaneShot.DamageMode ArcaneShotDamageMode { get; set; }
		public CinematicEventType SpellCinematicType { get; set; }
		public bool CastingUltimate { get; set; }
		public Spell CurrentUltimate { get; set; }
		public Transform EffectsContainer => transform;
		public Rigidbody2D Rigidbody2D => rigidbody2D;

		protected Rigidbody2D rigidbody2D;
		protected bool canCast;
		protected float minUltimateCastTime = 0.5f;

		protected override void Awake()
		{
			base.Awake();
			rigidbody2D = GetComponent<Rigidbody2D>();
			CatchSpell = this.InstantiateAndParent(Game.GlobalResources.CatchSpellPrefab);
			if (Game.GlobalResources.SpeechBubble != null)
				SpeechBubble = this.InstantiateAndParent(Game.GlobalResources.SpeechBubble, new Vector3(0f, 1.2f, 0f));
		}

		protected virtual void OnEnable()
		{
			InDash = false;
			CastingUltimate = false;
		}

		protected virtual void Update()
		{
			canCast = !InDash && !CastingUltimate && !this.AnyRoutinesRunning("hex");
		}

		public override void Move(Vector2 direction)
		{
			if (!InDash && !CastingUltimate)
				base.Move(direction);
		}

		public void SetStartingDirection(Vector2 direction)
		{
			LastMoveDirection = direction;
		}

		public void Dash()
		{
			if (!InDash)
				StartCoroutine(Dashing());
		}

		IEnumerator Dashing()
		{
			InDash = true;
			(Avatar as PlayerAvatar)?.Dash();
			for (float t = 0f; t < 0.2f; t += Time.deltaTime)
			{
				Step(LastMoveDirection.ToVector3() * Avatar.DashSpeed);
				yield return null;
			}
			InDash = false;
		}

		/// <summary>Fires an arcane shot (a Hexout one in Out mode) along the move direction.</summary>
		public void CastArcaneShot()
		{
			Spell prefab = ArcaneShotDamageMode == ArcaneShot.DamageMode.Out ? Game.GlobalResources.ArcaneShotHexout : Game.GlobalResources.ArcaneShot;
			if (!canCast || !prefab.CanBeCastBy(this))
				return;
			InstantiateSpell(prefab).Cast();
			if (SpellOwner.Player != null)
				SpellOwner.Player.HexesCast++;
			Avatar.AbilityThree();
			this.ExecuteAfter(0.3f, Avatar.AbilityThreeRecovery);
		}

		public void KillByLightning()
		{
			Die(Scene.InstantiateInScene(Game.GlobalResources.DeathByLightningPrefab, transform.position), true);
		}

		public Coroutine Taunt()
		{
			return StartCoroutine(Taunting());
		}

		IEnumerator Taunting()
		{
			yield return Avatar.Audio.PlayRandomVoiceSnippet();
			yield return new WaitForSeconds(1f);
		}

		protected Spell InstantiateSpell(Spell prefab)
		{
			Spell spell = Scene.InstantiateInScene(prefab, transform.position);
			spell.Owner = SpellOwner;
			return spell;
		}

		protected IEnumerator CastUltimateSpell()
		{
			Avatar.AbilityTwo();
			yield return new WaitForSeconds(minUltimateCastTime);
			CurrentUltimate.Cast();
			CastingUltimate = false;
			Avatar.AbilityOneRecovery();
		}
	}

	public class Psychic : PlayerController
	{
	}

	public class Pacman : PlayerController
	{
	}

	public class EntityInventory
	{
		public bool Disabled { get; set; }
		public List<PowerupItem> Items { get; } = new List<PowerupItem>();

		/// <summary>Takes the item off the floor into the inventory, or destroys it when the inventory is disabled.</summary>
		public void AddPowerupToInventory(PowerupItem item, bool instant)
		{
			if (Disabled)
				UnityEngine.Object.Destroy(item.gameObject);
			else
			{
				item.gameObject.SetActive(false);
				Items.Add(item);
			}
		}
	}

	public class EntityAvatar : MonoBehaviour
	{
		public Transform Body;
		public EntityAudio Audio;
		public Collider2D Collider;
		public List<SpriteAnimationClip> AnimationClips;

		protected GameEntity gameEntity;
		protected SpriteAnimator animator;

		public SpriteRenderer[] Sprites { get; set; }
		public virtual float Speed => 6f;
		public virtual float DashSpeed => 18f;

		protected virtual void Awake()
		{
			animator = new SpriteAnimator { Clips = AnimationClips };
			EnsureSprites();
		}

		public virtual void SetEntity(GameEntity entity)
		{
			gameEntity = entity;
		}

		public virtual void AbilityOne()
		{
		}

		public virtual void AbilityOneRecovery()
		{
		}

		public virtual void AbilityTwo()
		{
		}

		public virtual void AbilityThree()
		{
		}

		public virtual void AbilityThreeRecovery()
		{
		}

		public virtual void Die(GameEntity entity, GameObject killSource)
		{
			Audio.Death(entity, killSource);
		}

		protected virtual void EnsureSprites()
		{
			Sprites = GetComponentsInChildren<SpriteRenderer>(true);
		}
	}

	public class Broom : MonoBehaviour
	{
		public float PercentSpeed = 1f;

		public void SetNormalSprite()
		{
		}

		public void SetUltimateSprite()
		{
		}

		public void SetDirection(Vector2 direction)
		{
			transform.rotation = direction.ToZQuaternion();
		}
	}

	/// <summary>A dropped broom flying off with its fire trail.</summary>
	public class BroomExit : MonoBehaviour
	{
		public void Setup(GameObject fireTrail)
		{
			this.InstantiateAndParent(fireTrail);
			this.DestroyAfter(2f);
		}

		void Update()
		{
			transform.position += Vector3.up * (8f * Time.deltaTime);
		}
	}

	public class Spell : MonoBehaviour
	{
		static List<Spell> spells = new List<Spell>();

		public int ID;
		public AudioClip CastClip;

		public SpellOwner Owner { get; set; }

		/// <summary>Destroys every spell and ball in play.</summary>
		public static void CleanUpAllSpells()
		{
			foreach (var spell in spells)
				Destroy(spell.gameObject);
			foreach (var ball in Ball.Balls)
				Destroy(ball.gameObject);
		}

		void Awake()
		{
			spells.Add(this);
		}

		void OnDestroy()
		{
			spells.Remove(this);
		}

		/// <summary>One spell of a kind at a time per caster.</summary>
		public bool CanBeCastBy(PlayerController caster)
		{
			return !spells.Any(x => x.ID == ID && x.Owner == caster.SpellOwner);
		}

		public virtual void Cast()
		{
			gameObject.SetActive(true);
			this.DestroyAfter(1f);
		}
	}

	public class PacmanDamager : Spell
	{
	}

	public class DamagingProjectile : Spell
	{
	}

	public class UltimateSpell : Spell
	{
	}

	/// <summary>Flies along its caster's direction; the first enemy it touches is hexed for a while, or out in Out mode.</summary>
	public class ArcaneShot : Spell
	{
		public enum DamageMode
		{
			Hex,
			Out,
		}

		public DamageMode Mode;

		Vector3 velocity;

		public override void Cast()
		{
			velocity = Owner.Entity.LastMoveDirection.ToVector3() * 12f;
			base.Cast();
		}

		void Update()
		{
			transform.position += velocity * Time.deltaTime;
			GameEntity target = EntityTracker.Instance.Entities.FirstOrDefault(x => x.gameObject.activeInHierarchy
				&& x.SpellOwner.Tag != Owner.Tag && ((Vector2)(x.transform.position - transform.position)).magnitude < 0.6f);
			if (target == null)
				return;
			if (Owner.Player != null)
				Owner.Player.HexesHit++;
			if (target.SpellOwner.Player != null)
				target.SpellOwner.Player.Hexed++;
			target.Avatar.Audio.OnDamaged();
			if (Mode == DamageMode.Out)
				target.Die(gameObject, false);
			else
				target.StartRoutine(Hex(), "hex");
			Destroy(gameObject);
		}

		static IEnumerator Hex()
		{
			yield return new WaitForSeconds(2f);
		}
	}

	/// <summary>Catches balls that touch its wizard while catching, holds them and launches them along the move direction.</summary>
	public class CatchSpell : MonoBehaviour
	{
		public static float BallSpeed = 10f;
		public static float RippleThreshold = 15f;

		public event Action<BallInfo> CaughtBall;
		public event Action<BallInfo> Launched;

		float catchTime = -1f;

		public List<BallInfo> HeldBalls { get; } = new List<BallInfo>();
		public bool Holding => HeldBalls.Count > 0;
		public Vector2 Direction => Wizard.LastMoveDirection;
		public int CatchCount { get; private set; }
		public bool Catching => catchTime >= 0f && Time.time - catchTime < 0.3f;
		PlayerController Wizard => transform.parent.GetComponent<PlayerController>();

		public class BallInfo
		{
			public Ball Ball;
			public float TimeSinceCatch;
			public float LaunchDelay;
			public float LaunchDelayPercent;
			public float VelocityMagnitude;
		}

		/// <summary>Opens the catch for a moment (not while hexed).</summary>
		public void Catch()
		{
			if (Wizard.AnyRoutinesRunning("hex"))
				return;
			catchTime = Time.time;
			Wizard.Avatar.AbilityOne();
		}

		public void Catch(Ball ball)
		{
			BallInfo info = Hold(ball);
			CatchCount++;
			if (CaughtBall != null)
				CaughtBall(info);
		}

		/// <summary>Takes the ball in hand; the faster it came, the longer it is held before it flies off faster.</summary>
		public BallInfo Hold(Ball ball)
		{
			var info = new BallInfo { Ball = ball, VelocityMagnitude = ball.Velocity.magnitude };
			info.LaunchDelay = Math.Clamp(0.35f * info.VelocityMagnitude / BallSpeed, 0.35f, 3f);
			ball.Velocity = Vector2.zero;
			ball.Owner = Wizard.SpellOwner;
			ball.transform.SetParent(transform, false);
			ball.transform.localPosition = Direction.ToVector3() * 0.6f;
			HeldBalls.Add(info);
			return info;
		}

		void Update()
		{
			if (!PlayerInput.Enabled)
				return;
			foreach (BallInfo info in HeldBalls.ToArray())
			{
				info.TimeSinceCatch += Time.deltaTime;
				info.LaunchDelayPercent = Mathf.Min(1f, info.TimeSinceCatch / info.LaunchDelay);
				info.Ball.transform.localPosition = Direction.ToVector3() * 0.6f;
				if (info.LaunchDelayPercent >= 1f)
					Launch(info);
			}
		}

		void Launch(BallInfo info)
		{
			catchTime = -1f;
			HeldBalls.Remove(info);
			info.Ball.transform.SetParent(Scene.CurrentScene);
			info.Ball.Velocity = Direction.ToVector3() * Math.Max(BallSpeed, info.VelocityMagnitude * 1.1f);
			Wizard.Avatar.AbilityOneRecovery();
			if (Launched != null)
				Launched(info);
		}
	}

	/// <summary>Flies and bounces off the arena's edge (back onto the nearest tile when it is outside); a wizard catching (or touching it at rest) takes it, an enemy it hits dies.</summary>
	public class Ball : MonoBehaviour
	{
		public static List<Ball> Balls { get; } = new List<Ball>();

		public float Radius = 0.3f;

		public SpellOwner Owner { get; set; }
		public Vector2 Velocity { get; set; }
		public AudioSource Audio { get; private set; }

		void Awake()
		{
			Audio = gameObject.SetupAudioSource();
		}

		void OnEnable()
		{
			Balls.Add(this);
		}

		void OnDisable()
		{
			Balls.Remove(this);
		}

		void Update()
		{
			if (transform.parent != Scene.CurrentScene)
				return;
			Vector3 position = transform.position, step = Velocity.ToVector3() * Time.deltaTime;
			NodeGraph graph = Pathfinding.Instance.NodeGraph;
			if (graph.GetNode(position) == null)
				position = transform.position = graph.Nodes.OrderBy(n => ((Vector2)(n.Position - position)).magnitude).First().Position;
			if (graph.GetNode(new Vector2(position.x + step.x, position.y)) == null)
				Velocity = new Vector2(-Velocity.x, Velocity.y);
			if (graph.GetNode(new Vector2(position.x, position.y + step.y)) == null)
				Velocity = new Vector2(Velocity.x, -Velocity.y);
			transform.position += Velocity.ToVector3() * Time.deltaTime;

			bool moving = Velocity.magnitude > 0f;
			foreach (GameEntity entity in EntityTracker.Instance.Entities.ToArray())
			{
				if (!entity.gameObject.activeInHierarchy || entity.Avatar != null && entity.Avatar.Collider != null && !entity.Avatar.Collider.enabled || ((Vector2)(entity.transform.position - transform.position)).magnitude > Radius + 0.5f)
					continue;
				var wizard = entity as PlayerController;
				if (wizard != null && (!moving || wizard.CatchSpell.Catching))
				{
					wizard.CatchSpell.Catch(this);
					return;
				}
				if (moving && Owner != null && entity.SpellOwner.Tag != Owner.Tag)
					entity.Die(gameObject, false);
			}
		}
	}

	public class PowerupItem : MonoBehaviour
	{
		static List<PowerupItem> items = new List<PowerupItem>();

		public static void DestroyAll()
		{
			foreach (var item in items)
				Destroy(item.gameObject);
		}

		void Awake()
		{
			items.Add(this);
		}

		void OnDestroy()
		{
			items.Remove(this);
		}
	}

	/// <summary>
	/// While active and the players have control, drops an item at its spot every few seconds unless its last one still lies
	/// there: one of the level's custom list when that is on, else one of the game's spawn list.
	/// </summary>
	public class PowerupSpawner : MonoBehaviour
	{
		public float Interval = 8f;

		PowerupItem dropped;
		float time;

		void Update()
		{
			if (!PlayerInput.Enabled || dropped != null && dropped.gameObject.activeSelf)
				return;
			time += Time.deltaTime;
			if (time < Interval)
				return;
			time = 0f;
			List<WeightedItem> list = Level.Instance.EnableCustomSpawnList ? Level.Instance.CustomSpawnList : Game.GlobalResources.SpawnList;
			dropped = Scene.InstantiateInScene(list.PickRandom().Prefab, transform.position);
		}
	}

	public class PowerupLogic
	{
	}

	/// <summary>"P1".."P4" over a player's character for a while.</summary>
	public class PlayerNumberIndicator : MonoBehaviour
	{
		public Text Label;

		public void Setup(Color color, PlayerNumber playerNumber, float duration)
		{
			Label.text = "P" + ((int)playerNumber + 1);
			Label.color = color;
			this.DestroyAfter(duration);
		}
	}

	public class EntityInventoryDisplay : MonoBehaviour
	{
	}

	public class ItemBubble : MonoBehaviour
	{
	}
}
