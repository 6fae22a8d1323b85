/*
 * Tests of trials mode: entering the trials tutorial, the leaderboard browser's views and paging,
 * a request that never answers, the perk card deck, the saved high score and AsyncRequest
 * resolution. Helpers reach the trials character selection, fill the local leaderboard and read
 * back the rank numbers on screen. Input goes through host.Keys, where "wait N" lines run N frames
 * between key presses.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WandWars.Example;
using WandWars.Networking;
using Xunit;

namespace WandWars.Tests
{
	public class TrialsTests
	{
		/// <summary>
		/// From the main menu, LeftArrow then C opens the trials character selection, and 60 frames
		/// let it settle.
		/// </summary>
		static GameHost AtTrialsSelect()
		{
			var host = TestHost.StartAtMainMenu();
			host.Keys("LeftArrow", "C", "wait 60");
			return host;
		}

		/// <summary>
		/// Casts Game.Leaderboard to LeaderboardService, so it needs the default service. Entry i
		/// scores 1000*i, so higher i ranks higher: Board(1, 20) puts Wizard20 above Wizard1.
		/// </summary>
		static LeaderboardService Board(int from, int to)
		{
			var board = (LeaderboardService)Game.Leaderboard;
			for (int i = from; i <= to; i++)
				board.UpdateScore(new WWRank { Score = 1000 * i, TrialNumber = i, Username = "Wizard" + i, CharacterID = "demon" });
			return board;
		}

		/// <summary>
		/// Reads the rank labels of visible entries only, drops the trailing dot ("14." gives 14)
		/// and sorts them, so tests can compare against Ranks.
		/// </summary>
		static int[] ShownRanks()
		{
			return Object.FindObjectsOfType<LeaderboardBrowserEntry>().Where(e => e.Container.activeSelf)
				.Select(e => int.Parse(e.Rank.text.TrimEnd('.'))).OrderBy(r => r).ToArray();
		}

		/// <summary>
		/// Inclusive range, so Ranks(10, 17) gives the eight numbers 10 to 17.
		/// </summary>
		static int[] Ranks(int from, int to)
		{
			return Enumerable.Range(from, to - from + 1).ToArray();
		}

		/// <summary>A signed-in service whose answers never come.</summary>
		class SilentBoard : ILeaderboard
		{
			public string Name { get { return "silent"; } }
			/// <summary>
			/// Left false, the selection screen treats the service as unusable and hides the
			/// leaderboard button. Set true, it loads pages whose requests never resolve.
			/// </summary>
			public bool IsReady { get; set; }
			public void Init() { }
			public AsyncRequest<int> GetEntryCount() { return new AsyncRequest<int>(); }
			public AsyncRequest<bool> UpdateScore(WWRank rank) { return new AsyncRequest<bool>(); }
			public AsyncRequest<WWRank[]> GetUserRank() { return new AsyncRequest<WWRank[]>(); }
			public AsyncRequest<WWRank[]> GetFriendEntries(int start, int end) { return new AsyncRequest<WWRank[]>(); }
			public AsyncRequest<WWRank[]> GetGlobalEntries(int start, int end) { return new AsyncRequest<WWRank[]>(); }
			public AsyncRequest<WWRank[]> GetGlobalEntriesAroundUser(int pageSize) { return new AsyncRequest<WWRank[]>(); }
		}

		[Fact]
		public void AcceptStartsTheTrialsTutorialOnThePretrialGrounds()
		{
			var host = AtTrialsSelect();
			// RightArrow then C accepts the selection and starts Trials on the pretrial grounds
			// with the demon character.
			host.Keys("RightArrow", "C", "wait 60");
			var trials = Assert.IsType<Trials>(Game.State);
			Assert.Equal("Pretrialgrounds", trials.LevelName);
			var player = Assert.Single(trials.Players);
			Assert.Equal("demon", player.Character.ShortName);
			var tutor = Object.FindObjectsOfType<PlayerController>().Single(p => p.name == "The Referee");
			Assert.Equal(new Vector3(7f, -3f, 0f), tutor.transform.position);
			Assert.Equal(Vector2.left, tutor.LastMoveDirection);

			host.Frames(100);
			var points = trials.PlayerSpawn.SpawnPoints.Select(p => p.transform.position).ToList();
			// The player's own spawn is taken out, and each of the other three controllers must
			// stand on one of the remaining spawn points.
			points.Remove(player.PrimaryEntity.transform.position);
			var others = Object.FindObjectsOfType<PlayerController>().Where(p => p != tutor && p != player.PrimaryEntity).ToList();
			Assert.Equal(new[] { "The Apprentice", "The Challenger", "The Demon" }, others.Select(p => p.name).OrderBy(n => n));
			Assert.All(others, p => Assert.Contains(p.transform.position, points));

			host.Frames(110);
			Assert.True(TestHost.Shows("Ok, this must be the portal I was talking about..."));
			host.Keys("Space", "wait 70");
			Assert.True(TestHost.Shows("Welcome to the Endless Trials!"));
			host.Keys("Space", "wait 150");
			Assert.True(TestHost.Shows("If you're familiar with the basics, go ahead and enter the portal..."));

			// This key sequence leads to a new Trials state that keeps the same Player object and
			// replays the tutorial's opening line.
			host.Keys("Escape", "wait 10", "DownArrow", "C", "wait 270");
			var rematch = Assert.IsType<Trials>(Game.State);
			Assert.NotSame(trials, rematch);
			Assert.Same(player, Assert.Single(rematch.Players));
			Assert.True(TestHost.Shows("Ok, this must be the portal I was talking about..."));
		}

		[Fact]
		public void LeaderboardBrowserShowsTheBoardsAndBackReturnsToTheBox()
		{
			var host = AtTrialsSelect();
			var board = Board(1, 20);
			board.UpdateScore(new WWRank { Score = 50000, Username = "Archmage Of The Endless Trials", CharacterID = "demon" });
			board.UpdateScore(new WWRank { Score = 8500, Username = board.UserName, CharacterID = "apprentice" });
			board.Friends.Add("Wizard3");
			var select = Object.FindObjectOfType<TrialsCharacterSelection>();
			var box = select.GetComponentInChildren<CharacterSelectionBox>();
			Assert.True(select.LeaderboardButton.gameObject.activeSelf);

			// Ranking by score: 50000 is rank 1, Wizard20 to Wizard9 are ranks 2 to 13, and the
			// user's 8500 is rank 14. The first view is a page of eight around the user, ranks 10
			// to 17, with rank 14 highlighted.
			host.Keys("V", "wait 40");
			Assert.Equal(Ranks(10, 17), ShownRanks());
			var highlighted = Object.FindObjectsOfType<LeaderboardBrowserEntry>().Single(e => e.Container.activeSelf && e.IsHighlighted);
			Assert.Equal("14.", highlighted.Rank.text);
			Assert.Same(highlighted.HighlightedSprite, highlighted.Background.sprite);
			Assert.Equal(CharacterSelectionBox.SelectionState.Frozen, box.State);

			// The next view holds only the user (14) and friend Wizard3, whose 3000 is rank 20.
			// The view after that is the global top eight, with the long name cut to 17 characters
			// plus "...".
			host.Keys("RightArrow", "wait 40");
			Assert.Equal(new[] { 14, 20 }, ShownRanks());
			host.Keys("RightArrow", "wait 40");
			Assert.Equal(Ranks(1, 8), ShownRanks());
			Assert.True(TestHost.Shows("Archmage Of The E..."));

			// X closes the browser and unfreezes the selection box.
			host.Keys("X", "wait 5");
			Assert.False(select.LeaderboardBrowser.Enabled);
			Assert.Equal(CharacterSelectionBox.SelectionState.Active, box.State);

			// After X leaves the selection and C re-enters it, the service is not ready, so the
			// leaderboard button is hidden and V opens nothing.
			Game.Leaderboard = new SilentBoard();
			host.Keys("X", "wait 60", "C", "wait 60", "V", "wait 10");
			Assert.Equal("TrialsCharacterSelection", GameHost.PanelName);
			Assert.False(select.LeaderboardButton.gameObject.activeSelf);
			Assert.False(select.LeaderboardBrowser.Enabled);
		}

		[Fact]
		public void LeaderboardPagesStayWithinTheBoard()
		{
			var host = AtTrialsSelect();
			var board = Board(1, 5);
			var browser = Object.FindObjectOfType<TrialsCharacterSelection>().LeaderboardBrowser;
			// With only five entries, one page holds the whole board: DownArrow does not move it
			// and neither arrow shows.
			host.Keys("V", "wait 20", "LeftArrow", "wait 40");
			Assert.Equal(Ranks(1, 5), ShownRanks());
			host.Keys("DownArrow", "wait 20");
			Assert.Equal(Ranks(1, 5), ShownRanks());
			Assert.False(browser.UpArrow.gameObject.activeSelf || browser.DownArrow.gameObject.activeSelf);

			// Ranks now run from 1 to 20. Leaving and re-entering the view reloads it in pages of
			// eight: 1 to 8, then 9 to 16, then the last page 17 to 20. Paging stops at both ends,
			// and the arrow on the end side hides.
			Board(6, 20);
			host.Keys("LeftArrow", "RightArrow", "wait 40");
			Assert.Equal(Ranks(1, 8), ShownRanks());
			host.Keys("UpArrow", "wait 20");
			Assert.Equal(Ranks(1, 8), ShownRanks());
			Assert.False(browser.UpArrow.gameObject.activeSelf);
			host.Keys("DownArrow", "wait 40", "DownArrow", "wait 40");
			Assert.Equal(Ranks(17, 20), ShownRanks());
			Assert.False(browser.DownArrow.gameObject.activeSelf);
			host.Keys("DownArrow", "wait 20");
			Assert.Equal(Ranks(17, 20), ShownRanks());
			host.Keys("UpArrow", "wait 40");
			Assert.Equal(Ranks(9, 16), ShownRanks());
		}

		[Fact]
		public void AnUnansweredRequestTimesOutIntoAnEmptyPage()
		{
			var host = AtTrialsSelect();
			Game.Leaderboard = new SilentBoard { IsReady = true };
			var browser = Object.FindObjectOfType<TrialsCharacterSelection>().LeaderboardBrowser;
			// V then X at once: X does not close the browser while it is Loading. After 20 + 120
			// frames "Loading..." still shows. About 60 frames later the request times out into
			// Normal with an empty page, and only then does X close the browser.
			browser.AsyncResultTimeout = 1f;
			host.Keys("V", "X", "wait 20");
			Assert.Equal(LeaderboardBrowser.LeaderboardState.Loading, browser.State);
			Assert.True(browser.Enabled);
			host.Frames(2 * 60);
			Assert.True(TestHost.Shows("Loading..."));

			host.Frames(60);
			Assert.Equal(LeaderboardBrowser.LeaderboardState.Normal, browser.State);
			Assert.Empty(ShownRanks());
			Assert.False(TestHost.Shows("Loading..."));
			host.Keys("X", "wait 5");
			Assert.False(browser.Enabled);
		}

		/// <summary>
		/// Each perk gets its own sprite, so the card faces can be compared by reference.
		/// </summary>
		static Perk NewPerk()
		{
			return new Perk { MetaData = new PerkMetaData { Image = new Sprite() } };
		}

		[Fact]
		public void PerkDeckFlipsOneCardPerPerkShowsThePortraitAndFades()
		{
			var host = TestHost.Start();
			// The card prefab is assembled by hand with the parts PerkCard uses: the image, a back
			// sprite and a scaling effect.
			var prefab = new GameObject("PerkCard");
			EngineLoop.MakePrefab(prefab);
			var cardPrefab = prefab.AddComponent<PerkCard>();
			cardPrefab.Image = prefab.AddComponent<Image>();
			cardPrefab.BackSprite = new Sprite();
			cardPrefab.ScalingEffect = prefab.AddComponent<ScalingEffect>();

			var root = new GameObject("PerkCardDeck");
			root.SetActive(false);
			root.AddComponent<CanvasGroup>();
			var deck = root.AddComponent<PerkCardDeck>();
			deck.PerkCardPrefab = cardPrefab;
			deck.CardContainer = Ui.Node("Cards", root.transform).transform;
			deck.CharacterPortrait = Ui.Add<Image>("Portrait", root.transform);
			root.SetActive(true);

			var perks = new[] { NewPerk(), NewPerk(), NewPerk() }.ToList();
			deck.SetPerkMetaData(perks);
			// Just after SetPerkMetaData, the first card shows its face and the last still shows
			// the back. After 15 frames all three show their faces, so the cards flip in order.
			var cards = deck.CardContainer.GetComponentsInChildren<PerkCard>();
			Assert.Equal(3, cards.Length);
			Assert.Same(perks[0].MetaData.Image, cards[0].Image.sprite);
			Assert.Same(cardPrefab.BackSprite, cards[2].Image.sprite);
			host.Frames(15);
			Assert.Equal(perks.Select(p => p.MetaData.Image), cards.Select(c => c.Image.sprite));

			// Setting four perks keeps the three existing cards in place and adds one.
			perks.Add(NewPerk());
			deck.SetPerkMetaData(perks);
			var again = deck.CardContainer.GetComponentsInChildren<PerkCard>();
			Assert.Equal(4, again.Length);
			Assert.Equal(cards, again.Take(3));

			var character = Game.GlobalResources.Characters["apprentice"];
			character.TrialsPortrait = new Sprite();
			deck.SetPlayer(new Player(character, PlayerNumber.One));
			Assert.Same(character.TrialsPortrait, deck.CharacterPortrait.sprite);

			// Within 61 frames the canvas group fades fully in when enabled and fully out when
			// disabled.
			deck.Enabled = true;
			host.Frames(61);
			Assert.Equal(1f, root.GetComponent<CanvasGroup>().alpha);
			deck.Enabled = false;
			host.Frames(61);
			Assert.Equal(0f, root.GetComponent<CanvasGroup>().alpha);
		}

		[Fact]
		public void HighScoreIsTheLastInsertedRankAndSurvivesARestart()
		{
			// A fixed folder, so the second Start reads the save that the first one wrote.
			string dataPath = Path.Combine(Path.GetTempPath(), "wandwars-test-" + Path.GetRandomFileName());
			TestHost.Start(dataPath);
			// With no saved scores, GetHighScore equals a default WWRank.
			Assert.Equal(new WWRank(), Game.ScoreSave.GetHighScore());
			Game.ScoreSave.InsertScore(new WWRank { Score = 900, TrialNumber = 7, Username = "A", CharacterID = "demon" });
			var last = new WWRank { Score = 400, TrialNumber = 3, Username = "A", CharacterID = "apprentice" };
			// The high score ends up as this later, lower rank (400 after 900), because the last
			// inserted rank wins.
			Game.ScoreSave.InsertScore(last);
			Game.ScoreSave.Save();

			TestHost.Start(dataPath);
			Assert.Equal(last, Game.ScoreSave.GetHighScore());
		}

		[Fact]
		public void RequestsResolveWithOrWithoutAListener()
		{
			TestHost.Start();
			// The default service answers GetEntryCount at once with Success.
			var answered = Game.Leaderboard.GetEntryCount();
			Assert.True(answered.Resolved);
			Assert.Equal(AsyncRequest.ResultType.Success, answered.Result);

			var request = new AsyncRequest<int>();
			// Starting at Failure, the check against Success proves the listener actually ran.
			AsyncRequest.ResultType heard = AsyncRequest.ResultType.Failure;
			int data = 0;
			request.OnResolved = (result, value) => { heard = result; data = value; };
			request.Resolve(AsyncRequest.ResultType.Success, 5);
			Assert.Equal(AsyncRequest.ResultType.Success, heard);
			Assert.Equal(5, data);
			Assert.True(request.Resolved);
		}
	}
}
