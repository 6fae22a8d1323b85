/*
 * A shared asset that holds inspector-set references to prefabs, effects, sprites, sounds and
 * authored lists. When the asset is enabled, OnEnable turns several serialized lists into lookup
 * dictionaries, loads AI movement patterns from a text resource and gives each team a spell tag;
 * the dictionary properties are unset until then. The character query helpers read the serialized
 * character list directly, not the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using InControl;
using System.Linq;
using Staple;

namespace WandWars
{
	[CreateAssetMenu]
	public class GlobalResources : ScriptableObject
	{
		public Material DefaultSpriteMaterial;
		public PhysicsMaterial2D BouncyMaterial;
		public SpriteRenderer LightPrefab;
		public Material MagicalParticleWhite;
		public Material MagicalParticleBlack;

		[Header("Player Prefabs")] 
		public Ball BallPrefab;
		public CatchSpell CatchSpellPrefab;
		public Spell ArcaneShot;
		public Spell ArcaneShotHexout;
		public GameObject DefaultDeathPrefab;
		public GameObject DeathByLightningPrefab;
		public ParticleSystem DeathSoulParticles;
		public PlayerNumberIndicator PlayerNumberIndicatorPrefab;
		public CourtReturnTracker CourtReturnTrackerPrefab;
		public Staple.SimpleAnimation PlayerDashEffectPrefab;
		public ParticleSystem PlayerDashParticleTrailPrefab;
		public ParticleSystem PlayerDustPrefab;
		public Transform PlayerAimerPrefab;
		public EntityInventoryDisplay InventoryDisplayPrefab;
		public CharacterSpeechBubble SpeechBubble;
		
		[Header("General Effects")] 
		public GameObject TeleportEffect;
		public GameObject BallSpawnEffect;
		public GameObject FireTrailEffect;
		public GameObject FreezePlayerEffect;
		public GameObject DefrostEffect;
		public GameObject SlowDownEffect;
		public GameObject SmokeEffect;
		public GameObject ItemSmokeEffect;
		public GameObject ItemSpawnEffect;
		
		[Header("Avatars")] 
		public EntityAvatar DefaultChickenAvatar;
		public EntityAvatar EggAvatar;
		
		[Header("Other")] 
		public ItemBubble TreasureChestPrefab;
		[Header("Game Progress")]
		[Space(10)]
		public int UnlockPool = 400000;
		
		public Sprite BadgeNormal;
		public Sprite BadgeLegendary;
		public Sprite BadgeArcaneArena;
		public Sprite BadgeTeamArena;
		public Sprite BadgeMerlinball;
		public Sprite BadgeHexout;
		public Sprite BadgeTeamHexout;
		
		public VersusScreen VersusScreenPrefab;
		public HexoutHud HexoutHudPrefab;
    	public LeaderboardBrowser LeaderboardBrowserPrefab;
		
		
		/// <summary>
		/// Returns UnlockPool, 400000 unless changed on the asset.
		/// </summary>
		public int UnlockPointsMax { get { return UnlockPool; }}
		
		/// <summary>
		/// The branches filter on different flags: with includeLocked, locked characters are kept
		/// and only IsNotPlayable ones are dropped; otherwise only locked ones are dropped.
		/// </summary>
		public Character[] GetCharacters(bool includeLocked = false)
		{
			if (includeLocked)
				return _characters.Where(x => !x.IsNotPlayable).ToArray();
				
			return _characters.Where(x => !x.Locked).ToArray();
		}
		
		public Character FindCharacter(string query)
		{
			// Matches case-insensitively against the name with its first four characters removed,
			// returning the first match in list order or null. Each Name needs at least four
			// characters, and an empty query matches the first character.
			return _characters.FirstOrDefault(x => x.Name.ToLower().Substring(4).StartsWith(query.ToLower()));
		}
		
		public Character GetReferee()
		{
			// Picks randomly among characters whose ShortName begins with "referee".
			return _characters.Where(x => x.ShortName.StartsWith("referee")).ToList().PickRandom();
		}
		
		public Character GetRandomCharacter()
		{
			return _characters.Where(x => !x.Locked).ToList().PickRandom();
		}
		
		

		[Header("Items")] [Space(10)] 
		public List<WeightedItem> SpawnList;
		
		[Header("Teams and Characters")] [Space(10)] 
		public List<Team> Teams;
		/// <summary>
		/// Source for both the Characters dictionary and the query helpers above.
		/// </summary>
		[SerializeField] private List<Character> _characters;
		
		[Header("Styles")] [Space(10)] 
		public List<TileStyle> DefaultTileStyles;
		
		[Header("Sounds")] [Space(10)] 
		public AudioClip DefaultDeathSound;
		public AudioClip[] HexSounds;
		
		[Header("Stages")] [Space(10)]
		public List<Stage> Stages;

		public Dictionary<string, Character> Characters { get; private set; }
		public Dictionary<string, WeightedItem> Items { get; private set; }
		public Dictionary<string, Stage> StagesBySceneName { get; private set; }
		public Dictionary<string, Emoji> Emojis { get; private set; }
		public Dictionary<InControl.InputControlType, DeviceButtonSpriteSet> DeviceButtonSpriteSets { get; private set; }
		public AIMovementPatterns AIMovementPatterns { get; private set; }

		[Header("Input")]
		[Space(10)]
		[SerializeField] private DeviceButtonSpriteSet[] _deviceButtonSpriteSets;
		
        /// <summary>
        /// One entry per control type, with large and small sprites for each device family;
        /// OnEnable indexes them by ControlType.
        /// </summary>
        [System.Serializable] 
        public class DeviceButtonSpriteSet
        {
			public InControl.InputControlType ControlType;
			public Sprite XBoxController;
			public Sprite XBoxControllerSmall;
			public Sprite Keyboard;
			public Sprite KeyboardSmall;
			public Sprite PlayStation;
			public Sprite PlaystationSmall;
        }


		public AnimationCurve UnlockProgressCurve;
		public UnlockItem[] Unlocks;
		public string[] DefaultUnlockedContent;

		[Header("Emojis")] 
		[Space(10)]
		public UnityEngine.UI.Image EmojiPrefab;
		[SerializeField] private Emoji[] _emojis;

		[Space(10)] 
		[Header("PS4")] 
		public Color[] PS4LightpadCharacterColors;
		
		void OnEnable()
		{
			// Dictionary.Add throws on a duplicate key, so ShortName, item Name, lowercased
			// SceneName, emoji Tag and ControlType must each be unique. A throw ends OnEnable and
			// leaves the later properties unbuilt.
			this.Characters = new Dictionary<string, Character>();
			foreach (var item in this._characters)
				this.Characters.Add(item.ShortName, item);

			this.Items = new Dictionary<string, WeightedItem>();
			foreach (var item in this.SpawnList)
				this.Items.Add(item.Name, item);

			DeviceButtonSpriteSets = new Dictionary<InControl.InputControlType, DeviceButtonSpriteSet>();
			for (int i = 0; i < _deviceButtonSpriteSets.Length; i++)
				DeviceButtonSpriteSets.Add(this._deviceButtonSpriteSets[i].ControlType, this._deviceButtonSpriteSets[i]);

			// Loaded from a Resources folder; if the asset is missing, the load returns null and
			// reading its text throws.
			var movementPatterns = Resources.Load<TextAsset>("movement_patterns");
			this.AIMovementPatterns = DataSerializer.Deserialize<AIMovementPatterns>(movementPatterns.text);

			this.StagesBySceneName = new Dictionary<string, Stage>();
			// Keys are lowercased, so lookups must lowercase the scene name too; two scenes
			// differing only in case collide.
			foreach (var item in this.Stages)
				this.StagesBySceneName.Add(item.SceneName.ToLower(), item);

			Emojis = new Dictionary<string, Emoji>();
			foreach (var item in this._emojis)
				Emojis.Add(item.Tag, item);

			// Runs on every OnEnable, so the teams' tags come from new calls each time the asset
			// is enabled.
			foreach (var team in Teams)
				team.TeamTag = SpellTags.GetAndReserveTag();
		}
	}
}
