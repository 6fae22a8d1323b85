/*
 * Player holds one participant's state for a match: character, team, input device or bot settings,
 * stats, and the GameEntity objects it controls. AddEntity gives a spawned entity its input or AI,
 * colours and spell tag, and unless dontTrack is set, subscribes to its Died event and tracks it.
 * OnEntityDeath untracks the entity and finds the killer from a Ball or Spell kill source. It then
 * records a KillInfo on the killer, grants achievements to human killers, and counts deaths and
 * suicides. The Died event fires only once no tracked entity remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using InControl;
using Staple;

namespace WandWars
{
	public class Player : IScoreProvider
	{
		public event System.Action<Player, GameObject, Player> Died;
		public event System.Action<KillInfo> KilledPlayer;

		/// <summary>
		/// A spell tag from SpellTags.GetNewTag, used for this player's entities only when it has
		/// no team.
		/// </summary>
		private int tag;

		public PlayerNumber PlayerNumber { get; set; }

		public Team Team { get; set; }

		public string Name
		{
			get { return Character.Name; }
		}

		public FractionInt Score { get; set; }

		public Sprite HUDPortrait
		{
			get { return Character.HUDPortrait; }
		}

		public Sprite BigPortrait
		{
			get { return Character.BigPortrait; }
		}

		public Color Color
		{
			// The team colour is used unless there is no team or IgnoreTeamColor is set, in which
			// case the character colour is used.
			get { return (Team != null && !IgnoreTeamColor) ? Team.Color : Character.Color; }
		}

		public bool IgnoreTeamColor { get; set; }

		public bool IgnoreTeamOutline { get; set; }

		public IEnumerable<Player> PlayerList
		{
			// Yields this player alone.
			get { yield return this; }
		}

		public bool HasEntities
		{
			get { return Entities.Count > 0; }
		}

		public CharacterSpeechBubble SpeechBubble
		{
			get
			{
				if (PrimaryEntity != null && PrimaryEntity is PlayerController)
				{
					return ((PlayerController) PrimaryEntity).SpeechBubble;
				}

				return null;
			}
		}

		public List<KillInfo> Kills { get; set; }

		public int Goals { get; set; }

		public int Deaths { get; set; }

		public int Suicides { get; set; }

		public float LastDeathTime { get; private set; }

		public float PosessionTime { get; set; }
		public float PosessionNormalized { get; set; }

		// Psychic Hex Stats
		public int HexesCast { get; set; }
		public int HexesHit { get; set; }
		public int Hexed { get; set; }
		public float HexAccuracy
		{
			// Max(1, …) avoids a division by zero before any hex is cast: 0 cast gives 0, and 4
			// cast with 3 hits gives 0.75.
			get { return (float) HexesHit / Mathf.Max(1, HexesCast); }
		}

		public int Points { get; set; }
		public int Lives { get; set; }

		public bool IsAlive
		{
			// A player with no lives left still counts as alive while any tracked entity remains.
			get { return Lives > 0 || HasEntities; }
		}

		public Character Character { get; set; }

		public List<PerkMetaData> PerkPool = new List<PerkMetaData>();
		public List<PerkMetaData> DroppablePool = new List<PerkMetaData>();
		public List<Perk> SelectedPerks = new List<Perk>();

		public List<string> Loadout = new List<string>();

		public PlayerActions Actions
		{
			get { return actions; }
		}

		public InputDevice InputDevice { get; private set; }
		public PlayerInput PlayerInput { get; private set; }

		public bool IsBot { get; private set; }
		public int BotDifficulty { get; set; }

		public string BotDifficultyName
		{
			get { return CharacterSelectionConfig.GetDifficultyString(BotDifficulty); }
		}

		PlayerActions actions;

		public List<GameEntity> Entities { get; private set; }
		public GameEntity PrimaryEntity { get; private set; }

		public PlayerSpawnPoint StartingSpawnPoint { get; set; }

		public SpellCard SpellCard { get; set; }
		public float SpellCardCooldownBonus { get; set; }

		public PerkCardDeck CardDeck { get; set; }

		public bool NumberIndicatorDisabled { get; set; }

		public Player(Character character, PlayerNumber playerNumber, InputDevice inputDevice = null, Team team = null, bool isBot = false)
		{
			Character = character;
			PlayerNumber = playerNumber;
			InputDevice = inputDevice;
			Team = team;
			Entities = new List<GameEntity>();

			tag = SpellTags.GetNewTag();

			// Reset iterates Entities, so it must run after the list is created.
			Reset();

			IsBot = isBot;
			BotDifficulty = GameLobby.MatchConfig.BotDifficulty;

			// A human with no device given takes the device whose index equals the player number,
			// if that many devices exist; player number 2 needs at least three devices.
			if (!isBot && InputDevice == null && (int) PlayerNumber < InputManager.Devices.Count)
			{
				InputDevice = InputManager.Devices[((int) PlayerNumber)];
			}

			if (InputDevice != null)
			{
				// Bots and devices-less humans keep actions null.
				actions = PlayerInput.GetActionsForDevice(InputDevice);
			}
		}

		public void Reset()
		{
			Kills = new List<KillInfo>();
			Deaths = 0;
			Suicides = 0;
			Goals = 0;
			Score = new FractionInt(0);
			PosessionTime = 0;
			PosessionNormalized = 0;
			Hexed = 0;
			HexesHit = 0;
			HexesCast = 0;
			Points = 0;

			// Entities is copied to an array because RemoveEntity changes the list inside the
			// loop.
			var entities = Entities.ToArray();

			foreach (var entity in entities)
			{
				RemoveEntity(entity);
			}
		}

		public void AddEntity(GameEntity entity, bool dontTrack = false)
		{
			if (!IsBot)
			{
				// Each human entity gets its own PlayerInput component, and the PlayerInput
				// property then refers to the latest one.
				PlayerInput = entity.gameObject.AddComponent<PlayerInput>();
				PlayerInput.Setup(InputDevice);
			}
			else 
			{
				EntityAI ai = entity.gameObject.AddComponent<EntityAI>();
				// BotDifficulty is divided by 100, so 50 becomes 0.5.
				ai.SetDifficulty(BotDifficulty / 100f);
			}

			entity.SpellOwner.Player = this;

			if (Team != null)
			{
				if (!IgnoreTeamColor)
				{
					entity.DefaultColor = Team.Color;

					if (!IgnoreTeamOutline)
					{
						entity.OutlineColor = Team.OutlineColor;
					}

					PlayerAimer playerAimer = entity.GetComponent<PlayerAimer>();

					if (playerAimer != null)
					{
						playerAimer.AimerColor = Team.Color;
					}
				}

				// Teammates all share the team tag, while a player without a team uses its own
				// tag.
				entity.SpellOwner.SetTag(Team.TeamTag);
			}
			else
			{
				entity.SpellOwner.SetTag(tag);
			}

			if (!NumberIndicatorDisabled && !dontTrack && !IsBot)
			{
				SetupPlayerNumberIndicator(entity);
			}

			if (!dontTrack)
			{
				// The first tracked entity becomes the primary one.
				if (Entities.Count < 1)
				{
					PrimaryEntity = entity;
				}

				entity.Died += OnEntityDeath;
				Entities.Add(entity);
			}
		}

		/// <summary>
		/// Skips AddEntity's input, colour, tag and indicator setup, and only sets ownership,
		/// subscribes to Died and tracks the entity.
		/// </summary>
		public void TrackAlreadySetupEntity(GameEntity entity)
		{
			if (Entities.Count < 1)
			{
				PrimaryEntity = entity;
			}
			
			entity.SpellOwner.Player = this;
			entity.Died += OnEntityDeath;
			Entities.Add(entity);
		}

		public void RemoveEntity(GameEntity entity)
		{
			entity.Died -= OnEntityDeath;
			Entities.Remove(entity);

			// When the last entity is removed, PrimaryEntity keeps its previous value.
			if (Entities.Count > 0)
			{
				PrimaryEntity = Entities.First();
			}
		}

		void SetupPlayerNumberIndicator(GameEntity entity)
		{
			var playerNumberIndicator = entity.InstantiateAndParent<PlayerNumberIndicator>(
				Game.GlobalResources.PlayerNumberIndicatorPrefab,
				new Vector3(0, 0.9f, 0));
			float indicatorDuration = 2;
			playerNumberIndicator.Setup(entity.DefaultColor, PlayerNumber, indicatorDuration);
		}

		public void DespawnEntities()
		{
			foreach (var entity in Entities)
			{
				// DespawnEntities passes false to TeleportOut where DestroyEntities uses the
				// default. Both unsubscribe Died before clearing, so OnEntityDeath does not run
				// for these entities.
				entity.TeleportOut(false);

				entity.Died -= OnEntityDeath;
			}

			Entities.Clear();
		}

		public void DestroyEntities()
		{
			foreach (var entity in Entities)
			{
				entity.TeleportOut();

				entity.Died -= OnEntityDeath;
			}

			Entities.Clear();
		}

		public void KillPlayer()
		{
			// The increment and decrement cancel, so every pass reads Entities[0]. The loop ends
			// once the list is empty, which depends on OnEntityDeath removing each entity that
			// dies.
			for (int i = 0; i < Entities.Count; ++i, --i)
			{
				var entity = Entities[i];

				entity.Die(entity.gameObject, true);
			}
		}

		/// <summary>
		/// Raises KilledPlayer; OnEntityDeath adds to the killer's Kills directly and does not
		/// raise it.
		/// </summary>
		public void AddKill(KillInfo killInfo)
		{
			Kills.Add(killInfo);

			if (KilledPlayer != null)
			{
				KilledPlayer(killInfo);
			}
		}

		void OnEntityDeath(GameEntity entity, GameObject killSource)
		{
			// The entity is untracked first, so the Entities.Count check at the end sees only the
			// remaining entities.
			RemoveEntity(entity);

			int killSpellID = -1;
			Player killer = null;
			bool suicide = false;
			Spell spell = null;

			if (killSource == null)
			{
				suicide = true;
			}
			else
			{
				var ball = killSource.GetComponent<Ball>();

				if (ball != null)
				{
					// A ball with no owner leaves killer null, which is counted as a suicide
					// below.
					if (ball.Owner != null)
					{
						killer = ball.Owner.Player;
					}
				}
				else
				{
					spell = killSource.GetComponent<Spell>();

					if (spell != null && spell.Owner != null && spell.Owner.Player != null)
					{
						killer = spell.Owner.Player;
						killSpellID = spell.ID;
					}
				}

				if(killer != null)
				{
					KillInfo lastKill = killer.Kills.LastOrDefault();
					int multiKillCount = 1;

					// Kills within one second chain: with a previous kill at 10.2 and this one at
					// 11.0, the count is the previous count plus one. Killing the same victim
					// twice in that window grants TWO_FOR_ONE.
					if (lastKill != null && Time.time - lastKill.Time <= 1)
					{
						multiKillCount = lastKill.MultiKillCount + 1;
						if (!killer.IsBot && lastKill.Victim == this)
							AchievementManager.Instance.CompleteAchievement(AchievementID.TWO_FOR_ONE);
					}

					KillInfo currentKill = new KillInfo
					{
						Time = Time.time,
						Victim = this,
						Killer = killer,
						MultiKillCount = multiKillCount,
						SpellID = killSpellID
					};

					killer.Kills.Add(currentKill);

					if (!killer.IsBot)
					{
						if (spell != null)
						{
							if (spell is PacmanDamager)
							{
								if (entity.AnyRoutinesRunning("hex"))
									AchievementManager.Instance.CompleteAchievement(AchievementID.LEAN_MEAT);

								if (entity.Frozen)
									AchievementManager.Instance.CompleteAchievement(AchievementID.MAGESICLE);

								if (entity is Psychic)
									AchievementManager.Instance.CompleteAchievement(AchievementID.COTTON_CANDY);
							}

							if (entity is Pacman && spell is DamagingProjectile && spell.Owner.Entity != null && spell.Owner.Entity is Psychic)
								AchievementManager.Instance.CompleteAchievement(AchievementID.PROTECTOR_OF_THE_REALM);

							if (spell is UltimateSpell)
							{
								int idMatchCounter = 0;

								if (killer.Kills.Count >= 3)
								{
									// Scans at most the last ten kills, including the one just
									// added. Three or more kills with this spell's ID grant
									// FULLY_OPERATIONAL.
									for (int i = Mathf.Max(0, killer.Kills.Count - 10); i < killer.Kills.Count; ++i)
									{
										KillInfo killInfo = killer.Kills[i];
										if (killInfo.SpellID > -1 && killInfo.SpellID == spell.ID)
											idMatchCounter++;
									}
								}

								if (idMatchCounter >= 3)
									AchievementManager.Instance.CompleteAchievement(AchievementID.FULLY_OPERATIONAL);
							}
						}

						// A killer with no tracked entities at this moment gets
						// FROM_BEYOND_THE_GRAVE.
						if (killer.Entities.Count == 0)
						{
							AchievementManager.Instance.CompleteAchievement(AchievementID.FROM_BEYOND_THE_GRAVE);
						}
						else
						{
							for (int i = 0; i < killer.Entities.Count; ++i)
							{
								if (killer.Entities[i].AnyRoutinesRunning("hex"))
								{
									AchievementManager.Instance.CompleteAchievement(AchievementID.ILL_BE_BOK);
									break;
								}
							}
						}
					}
				}
				else
				{
					suicide = true;
				}
			}

			// Deaths and suicides count each entity, while Died below fires only when the last
			// entity is gone.
			Deaths++;
			if (suicide)
				Suicides++;

			if (Entities.Count <= 0)
			{
				if (!IsBot && InputDevice != null)
				{
					// Dims the device light to a tenth of the player colour.
					InputDevice.SetDeviceColor(Color * 0.1f);
				}

				LastDeathTime = Time.time;

				if (Died != null)
				{
					Died(this, killSource, killer);
				}
			}
		}
	}
}
