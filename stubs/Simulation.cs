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
	public class GameEntity : MonoBehaviour
	{
		public event Action<GameEntity, GameObject> Died;
		public SpellOwner SpellOwner { get; set; }
		public Color DefaultColor { get; set; }
		public Color OutlineColor { get; set; }
		public Transform Feet { get; set; }
		public EntityInventory Inventory { get; set; }
		public bool Frozen { get; set; }
		public Vector2 Velocity { get; set; }
		public Vector2 LastMoveDirection { get; set; }
		public bool NeedsToFaceOtherWay { get; set; }
		public Vector2 ColliderCenter { get; set; }
		public void Die(GameObject killSource, bool flag) { throw new NotImplementedException(); }
		public void TeleportOut(bool destroy = true) { throw new NotImplementedException(); }
		public void ActivateImmunity(float duration) { throw new NotImplementedException(); }
		public void BecomeAMinionOf(GameEntity master) { throw new NotImplementedException(); }
	}

	public class PlayerController : GameEntity
	{
		public CatchSpell CatchSpell { get; set; }
		public CharacterSpeechBubble SpeechBubble { get; set; }
		public EntityAvatar Avatar { get; set; }
		public bool InDash { get; set; }
		public ArcaneShot.DamageMode ArcaneShotDamageMode { get; set; }
		public CinematicEventType SpellCinematicType { get; set; }
		public bool CastingUltimate { get; set; }
		public Spell CurrentUltimate { get; set; }
		public Transform EffectsContainer { get; set; }
		public Rigidbody2D Rigidbody2D { get; set; }
		protected Rigidbody2D rigidbody2D;
		protected bool canCast;
		protected float minUltimateCastTime;
		protected virtual void Awake() { throw new NotImplementedException(); }
		protected virtual void OnEnable() { throw new NotImplementedException(); }
		protected virtual void Update() { throw new NotImplementedException(); }
		public void SetStartingDirection(Vector2 direction) { throw new NotImplementedException(); }
		public void KillByLightning() { throw new NotImplementedException(); }
		public Coroutine Taunt() { throw new NotImplementedException(); }
		protected Spell InstantiateSpell(Spell prefab) { throw new NotImplementedException(); }
		protected IEnumerator CastUltimateSpell() { throw new NotImplementedException(); }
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
		public void AddPowerupToInventory(PowerupItem item, bool flag) { throw new NotImplementedException(); }
	}

	public class EntityAvatar : MonoBehaviour
	{
		public Transform Body;
		public EntityAudio Audio;
		public Collider2D Collider;
		public SpriteRenderer[] Sprites { get; set; }
		protected GameEntity gameEntity;
		protected SpriteAnimator animator;
		public virtual float Speed { get; set; }
		public virtual float DashSpeed { get; set; }
		protected virtual void Awake() { throw new NotImplementedException(); }
		public virtual void SetEntity(GameEntity entity) { throw new NotImplementedException(); }
		public virtual void AbilityOne() { throw new NotImplementedException(); }
		public virtual void AbilityOneRecovery() { throw new NotImplementedException(); }
		public virtual void AbilityTwo() { throw new NotImplementedException(); }
		public virtual void AbilityThree() { throw new NotImplementedException(); }
		public virtual void AbilityThreeRecovery() { throw new NotImplementedException(); }
		public virtual void Die(GameEntity entity, GameObject killSource) { throw new NotImplementedException(); }
		protected virtual void EnsureSprites() { throw new NotImplementedException(); }
	}

	public class Broom : MonoBehaviour
	{
		public float PercentSpeed { get; set; }
		public void SetNormalSprite() { throw new NotImplementedException(); }
		public void SetUltimateSprite() { throw new NotImplementedException(); }
		public void SetDirection(Vector2 direction) { throw new NotImplementedException(); }
	}

	public class BroomExit : MonoBehaviour
	{
		public void Setup(GameObject fireTrail) { throw new NotImplementedException(); }
	}

	public class Spell : MonoBehaviour
	{
		public static void CleanUpAllSpells() { throw new NotImplementedException(); }
		public SpellOwner Owner { get; set; }
		public int ID { get; set; }
		public AudioClip CastClip;
		public bool CanBeCastBy(PlayerController caster) { throw new NotImplementedException(); }
		public void Cast() { throw new NotImplementedException(); }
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

	public class ArcaneShot : Spell
	{
		public enum DamageMode
		{
			Out,
		}
	}

	public class CatchSpell : MonoBehaviour
	{
		public static float BallSpeed;
		public static float RippleThreshold;
		public event Action<CatchSpell.BallInfo> CaughtBall;
		public event Action<CatchSpell.BallInfo> Launched;
		public bool Holding { get; set; }
		public List<CatchSpell.BallInfo> HeldBalls { get; set; }
		public Vector2 Direction { get; set; }
		public int CatchCount { get; set; }
		public class BallInfo
		{
			public Ball Ball;
			public float TimeSinceCatch;
			public float LaunchDelay;
			public float LaunchDelayPercent;
			public float VelocityMagnitude;
		}
	}

	public class Ball : MonoBehaviour
	{
		public static List<Ball> Balls { get; set; }
		public SpellOwner Owner { get; set; }
		public float Radius { get; set; }
		public AudioSource Audio { get; set; }
	}

	public class PowerupItem : MonoBehaviour
	{
		public static void DestroyAll() { throw new NotImplementedException(); }
	}

	public class PowerupLogic
	{
	}

	public class PlayerNumberIndicator : MonoBehaviour
	{
		public void Setup(Color color, PlayerNumber playerNumber, float duration) { throw new NotImplementedException(); }
	}

	public class EntityInventoryDisplay : MonoBehaviour
	{
	}

	public class ItemBubble : MonoBehaviour
	{
	}

}
