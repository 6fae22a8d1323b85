using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WandWars.Example;
using Xunit;

namespace WandWars.Tests
{
	public class TrialsTests
	{
		static Perk NewPerk()
		{
			return new Perk { MetaData = new PerkMetaData { Image = new Sprite() } };
		}

		[Fact]
		public void PerkDeckFlipsOneCardPerPerkShowsThePortraitAndFades()
		{
			var host = TestHost.Start();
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
			var cards = deck.CardContainer.GetComponentsInChildren<PerkCard>();
			Assert.Equal(3, cards.Length);
			Assert.Same(perks[0].MetaData.Image, cards[0].Image.sprite);
			Assert.Same(cardPrefab.BackSprite, cards[2].Image.sprite);
			host.Frames(15);
			Assert.Equal(perks.Select(p => p.MetaData.Image), cards.Select(c => c.Image.sprite));

			perks.Add(NewPerk());
			deck.SetPerkMetaData(perks);
			var again = deck.CardContainer.GetComponentsInChildren<PerkCard>();
			Assert.Equal(4, again.Length);
			Assert.Equal(cards, again.Take(3));

			var character = Game.GlobalResources.Characters["apprentice"];
			character.TrialsPortrait = new Sprite();
			deck.SetPlayer(new Player(character, PlayerNumber.One));
			Assert.Same(character.TrialsPortrait, deck.CharacterPortrait.sprite);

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
			string dataPath = Path.Combine(Path.GetTempPath(), "wandwars-test-" + Path.GetRandomFileName());
			TestHost.Start(dataPath);
			Assert.Equal(new WWRank(), Game.ScoreSave.GetHighScore());
			Game.ScoreSave.InsertScore(new WWRank { Score = 900, TrialNumber = 7, Username = "A", CharacterID = "demon" });
			var last = new WWRank { Score = 400, TrialNumber = 3, Username = "A", CharacterID = "apprentice" };
			Game.ScoreSave.InsertScore(last);
			Game.ScoreSave.Save();

			TestHost.Start(dataPath);
			Assert.Equal(last, Game.ScoreSave.GetHighScore());
		}

		[Fact]
		public void RequestsResolveWithOrWithoutAListener()
		{
			TestHost.Start();
			var answered = Game.Leaderboard.GetEntryCount();
			Assert.True(answered.Resolved);
			Assert.Equal(AsyncRequest.ResultType.Success, answered.Result);

			var request = new AsyncRequest<int>();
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
