/*
 * Builds the single GlobalResources asset in code. BuildResources fills the public lists and then
 * calls BuildPrefabs for the effect, spell, ball and knight prefabs. It writes the private
 * character, button-sprite and emoji fields by reflection and hands the finished object to
 * EngineLoop.LoadAsset. Every asset object comes from the Prefab helper. Wizard and ghost prefabs
 * are assembled by Wizard and Avatar, which hang an "Avatar" child with a "Body" sprite under the
 * entity.
 */
using System.Collections.Generic;
using System.Reflection;
using Staple;
using UnityEngine;

namespace WandWars.Example
{
	/// <summary>
	/// The GlobalResources asset: a few characters, stages, teams and power-up items with blank placeholder art; the
	/// character, ball, spell and effect prefabs the simulation instantiates (and a knight under Resources "Entities/knight").
	/// </summary>
	public static class Assets
	{
		public static GlobalResources BuildResources()
		{
			var resources = new GlobalResources();
			// Each power-up is a bare prefab whose only added component is a PowerupItem.
			resources.SpawnList = new List<WeightedItem>
			{
				new WeightedItem { Name = "Shield", Prefab = Prefab("Shield").AddComponent<PowerupItem>() },
				new WeightedItem { Name = "Haste", Prefab = Prefab("Haste").AddComponent<PowerupItem>() },
			};
			resources.Stages = new List<Stage>
			{
				new Stage { SceneName = "Arena", DisplayName = "Arcane Arena", Color = Color.white },
				new Stage { SceneName = "Forest", DisplayName = "Wizard Woods", Color = Color.white },
				new Stage { SceneName = "Random", DisplayName = "Random", Color = Color.white },
			};
			resources.Teams = new List<Team>
			{
				new Team { Name = "Red", Color = new Color(1f, 0.2f, 0.2f, 1f) },
				new Team { Name = "Blue", Color = new Color(0.2f, 0.4f, 1f, 1f) },
			};
			// These are empty arrays rather than null, so code that loops over unlocks or default
			// content finds zero entries.
			resources.Unlocks = new UnlockItem[0];
			resources.DefaultUnlockedContent = new string[0];
			// This must run before the characters below: Wizard copies resources.FireTrailEffect,
			// which is set here, into every avatar, and it would copy null if the order were
			// swapped.
			BuildPrefabs(resources);
			// _characters is private, so it goes through Serialize. CampaignOrderIndex runs 0 to
			// 3, and the two extra referees reuse index 3 and the referee display name, differing
			// only in ShortName.
			Serialize(resources, "_characters", new List<Character>
			{
				Character("The Apprentice", "apprentice", true, 0, resources),
				Character("The Demon", "demon", false, 1, resources),
				Character("The Challenger", "challenger", false, 2, resources),
				Character("The Referee", "referee", false, 3, resources),
				NotPlayable(Character("The Referee", "referee1", false, 3, resources)),
				NotPlayable(Character("The Referee", "referee2", false, 3, resources)),
			});
			Serialize(resources, "_deviceButtonSpriteSets", new GlobalResources.DeviceButtonSpriteSet[0]);
			Serialize(resources, "_emojis", new Emoji[0]);
			// This is called last, once every public and private field holds its final value.
			EngineLoop.LoadAsset(resources);
			return resources;
		}

		/// <summary>
		/// Each character gets its own wizard and ghost prefab, both named from the display name,
		/// for example "The Demon" and "The Demon Ghost". The three referee entries therefore get
		/// prefabs with identical names.
		/// </summary>
		static Character Character(string name, string shortName, bool hasCampaign, int index, GlobalResources resources)
		{
			return new Character
			{
				Name = name, ShortName = shortName, HasCampaign = hasCampaign, CampaignOrderIndex = index, Color = Color.white,
				Prefab = Wizard<PlayerController>(name, resources).gameObject, GhostPrefab = Ghost(name + " Ghost"),
			};
		}

		// The other referees of the rules carousel: not in the character select.
		static Character NotPlayable(Character character)
		{
			// The chained assignment sets both Locked and IsNotPlayable to true.
			character.Locked = character.IsNotPlayable = true;
			return character;
		}

		/// <summary>
		/// Fills the effect, dash, aimer, ball and spell slots, then builds a Knight wizard with
		/// three extra spells and registers it by path.
		/// </summary>
		static void BuildPrefabs(GlobalResources resources)
		{
			resources.TeleportEffect = Prefab("Teleport");
			resources.FireTrailEffect = Prefab("FireTrail");
			resources.SmokeEffect = Prefab("Smoke");
			resources.DeathByLightningPrefab = Prefab("Lightning");
			resources.DefaultDeathSound = new AudioClip("death", 0.5f);
			// The dash trail slot holds the ParticleSystem component, not its GameObject.
			resources.PlayerDashParticleTrailPrefab = Prefab("DashTrail").AddComponent<ParticleSystem>();
			var dash = Prefab("DashEffect").AddComponent<SimpleAnimation>();
			dash.SpriteRenderer = dash.gameObject.AddComponent<SpriteRenderer>();
			resources.PlayerDashEffectPrefab = dash;
			var number = Prefab("PlayerNumber").AddComponent<PlayerNumberIndicator>();
			number.Label = Ui.Label(number.transform, "");
			resources.PlayerNumberIndicatorPrefab = number;
			var aimer = Prefab("Aimer").AddComponent<PlayerAimerArrow>();
			aimer.Graphic = aimer.gameObject.AddComponent<SpriteRenderer>();
			// The outer graphic sits on the aimer object itself and the inner one on a child named
			// "Inner". The resource slot keeps only the transform.
			aimer.InnerGraphic = Ui.Add<SpriteRenderer>("Inner", aimer.transform);
			resources.PlayerAimerPrefab = aimer.transform;

			resources.BallPrefab = Prefab("Ball").AddComponent<Ball>();
			var catchSpell = Prefab("CatchSpell").AddComponent<CatchSpellAudio>();
			catchSpell.BaseCatchSound = new AudioClip("catch", 0.3f);
			catchSpell.FadedCatchSound = new AudioClip("catch_faded", 0.5f);
			catchSpell.LongCatchExtraBoom = new AudioClip("boom", 0.8f);
			catchSpell.Launch = new AudioClip("launch", 0.4f);
			resources.CatchSpellPrefab = catchSpell.GetComponent<CatchSpell>();
			resources.ArcaneShot = Spell<ArcaneShot>("ArcaneShot", 1);
			var hexoutShot = Spell<ArcaneShot>("ArcaneShotHexout", 1);
			// This has the same type and ID 1 as ArcaneShot; only the damage mode Out sets the two
			// apart.
			hexoutShot.Mode = ArcaneShot.DamageMode.Out;
			resources.ArcaneShotHexout = hexoutShot;

			var knight = Wizard<Knight>("Knight", resources);
			// Spell IDs continue after the shots: 2 for the special, 3 for the shield and 4 for
			// summoning.
			knight.SpellPrefabs.Add(Spell<UltimateSpell>("KnightSpecial", 2));
			knight.ShieldSpell = Spell<Spell>("KnightShield", 3);
			knight.SummoningSpell = Spell<UltimateSpell>("KnightSummoning", 4);
			Resources.Register("Entities/knight", knight.gameObject);
		}

		static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			EngineLoop.MakePrefab(go);
			return go;
		}

		/// <summary>
		/// The cast clip takes the prefab's name, so "KnightShield" gets a clip called
		/// "KnightShield".
		/// </summary>
		static T Spell<T>(string name, int id) where T : Spell
		{
			var spell = Prefab(name).AddComponent<T>();
			spell.ID = id;
			spell.CastClip = new AudioClip(name, 0.5f);
			return spell;
		}

		/// <summary>A wizard: body and broom under its avatar, with the avatar's sounds and animation clips.</summary>
		static T Wizard<T>(string name, GlobalResources resources) where T : PlayerController
		{
			var wizard = Prefab(name).AddComponent<T>();
			// The physics body, collider and aimer go on the root, while visuals and sounds live
			// on the avatar child.
			wizard.gameObject.AddComponent<Rigidbody2D>();
			wizard.gameObject.AddComponent<Collider2D>();
			wizard.gameObject.AddComponent<PlayerAimer>();
			var avatar = Avatar<PlayerAvatar>(wizard.transform, name);
			// The broom hangs under Body, not under the avatar root.
			avatar.Broom = Ui.Add<Broom>("Broom", avatar.Body);
			avatar.Broom.gameObject.AddComponent<SpriteRenderer>();
			avatar.BlurTrail = avatar.gameObject.AddComponent<SpriteBlurTrail>();
			avatar.FireTrail = resources.FireTrailEffect;
			foreach (var clip in new[] { "cast", "cast_holding", "cast_recovery", "ultimate" })
				avatar.AnimationClips.Add(new SpriteAnimationClip { ID = clip, Length = 0.3f });
			return wizard;
		}

		/// <summary>
		/// A ghost is a plain GameEntity with an avatar: no controller, rigidbody or aimer.
		/// </summary>
		static GameObject Ghost(string name)
		{
			var ghost = Prefab(name);
			ghost.AddComponent<GameEntity>();
			Avatar<EntityAvatar>(ghost.transform, name);
			return ghost;
		}

		static T Avatar<T>(Transform entity, string name) where T : EntityAvatar
		{
			var avatar = Ui.Add<T>("Avatar", entity);
			// Body stores the transform of a child SpriteRenderer named "Body".
			avatar.Body = Ui.Add<SpriteRenderer>("Body", avatar.transform).transform;
			avatar.Collider = avatar.gameObject.AddComponent<Collider2D>();
			avatar.Audio = avatar.gameObject.AddComponent<EntityAudio>();
			// Each sound list holds one clip named after the entity plus " cast", " hurt", "
			// death" or " voice", for example "The Demon hurt".
			avatar.Audio.PrimaryAbilitySounds = new[] { new AudioClip(name + " cast", 0.3f) };
			avatar.Audio.DamagedSounds = new[] { new AudioClip(name + " hurt", 0.3f) };
			avatar.Audio.DeathSounds = new[] { new AudioClip(name + " death", 0.6f) };
			avatar.Audio.VoiceSounds = new[] { new AudioClip(name + " voice", 0.2f) };
			return avatar;
		}

		/// <summary>Sets a private serialized field, as Unity's serializer does when it loads an asset.</summary>
		static void Serialize(object target, string field, object value)
		{
			// GetField returns null when the name is not a non-public instance field of the
			// runtime type, and SetValue then throws NullReferenceException. SetValue also throws
			// ArgumentException when the value's type does not fit the field.
			target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}
	}
}
