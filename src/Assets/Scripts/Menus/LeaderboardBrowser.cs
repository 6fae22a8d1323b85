/*
 * Shows a paged leaderboard panel that fades in and out and is driven by menu input. Each refresh
 * polls three asynchronous requests in turn, each with its own timeout: the entry count, the
 * player's own rank, then one page of entries chosen by the carousel's leaderboard type. The page
 * is revealed row by row into a fixed pool of entry objects created in Awake. Up and down input
 * move by PageSize ranks from the first shown rank, and the arrows appear only where another page
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using WandWars.Networking;
using System;
using System.Globalization;
using InControl;
using System.Linq;
using UnityEngine.EventSystems;

namespace WandWars
{
    public class LeaderboardBrowser : MonoBehaviour
    {
        public enum LeaderboardType
        {
            Global = 0,
            Friends = 1,
            Top = 2
        }

        public enum LeaderboardState
        {
            Normal = 0,
            Loading = 1
        }

        /// <summary>
        /// Bound to the carousel through the getter and setter set in Awake; changing it from the
        /// carousel triggers a refresh.
        /// </summary>
        public LeaderboardType Leaderboard;
        public LeaderboardState State;
        public bool Enabled;
        public int PageSize = 8;
        public float ShowSpeed = 7;
        public float EntryShowDelay = 0.05f;
        public int MaxUsernameChars = 17;
        public float AsyncResultTimeout = 10.0f;

        public MenuButton BackButton;
        public UIDeviceButton[] Buttons;
        public SimpleCarousel Carousel;
        public Transform EntryContainer;
        public LeaderboardBrowserEntry EntryPrefab;
        public GameObject LoadingGraphic;
        public MenuButton UpArrow;
        public MenuButton DownArrow;
        public GameObject NewHighScoreMessage;

        private CanvasGroup canvasGroup;
        private MenuActions menuActions;
        private SimpleCarousel carousel;
        private LeaderboardBrowserEntry[] entries;
        /// <summary>
        /// The page currently displayed; its first Rank is the reference point for paging and for
        /// the arrows.
        /// </summary>
        private WWRank[] ranks;
        private int leaderboardSize;
        private WWRank playerRank;

        void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0;
            menuActions = new MenuActions();
            menuActions.CreateDefaultBindings();

            foreach (LeaderboardType type in Enum.GetValues(typeof(LeaderboardType)))
            {
                Carousel.Items.Add(new SimpleCarousel.ListItem()
                {
                    Label = type.ToString(),
                    Value = type
                });
            }
            
            this.Carousel.ValueBindingGetter = () => { return Leaderboard; };
            this.Carousel.ValueBindingSetter = (object val) => { Leaderboard = (LeaderboardType)val; };
            this.Carousel.OnValueChanged.AddListener(OnCarouselChange);

            entries = new LeaderboardBrowserEntry[PageSize];
            for (int i = 0; i < entries.Length; i++)
            {
                var entry = EntryContainer.InstantiateAndParent<LeaderboardBrowserEntry>(EntryPrefab);
    			entry.Enable(false);
                entries[i] = entry;
            }
        }

        void OnCarouselChange()
        {
            RefreshLeaderboard();
        }

        void SetState(LeaderboardState state)
        {
            State = state;
        }

        void Start()
        {

        }

        void OnDestroy()
        {
            menuActions.Destroy();
        }

        void Update()
        {
            // Fades toward fully shown or hidden; at ShowSpeed 7 a full fade takes about 1/7 of a
            // second.
            this.canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, Enabled ? 1.0f : 0.0f, Time.deltaTime * ShowSpeed);
            Carousel.Enabled = Enabled && State != LeaderboardState.Loading;

            if (Enabled && State == LeaderboardState.Normal)
            {
                if (menuActions.Back.WasPressed)
                {
                    Hide();
                }
                else if (menuActions.Up.WasPressed)
                {
                    GoToNextPage(-1);
                }
                else if (menuActions.Down.WasPressed)
                {
                    GoToNextPage(1);
                }
            }
        }

        /// <summary>
        /// Example with PageSize 8 and 20 entries: a page starting at rank 9 goes down to 17 and up
        /// to 1. From 17, going down stops because 25 exceeds 20, and from rank 1 going up stops. A
        /// page starting at 5 going up clamps to rank 1.
        /// </summary>
        void GoToNextPage(int direction)
        {
            if (ranks != null && ranks.Length > 0)
            {
                int currentRank = ranks[0].Rank;
                int newRank = Mathf.Clamp(currentRank + direction * PageSize, 1, leaderboardSize);
                if (direction < 0 && currentRank <= 1 || (direction > 0 && (currentRank + direction * PageSize) > leaderboardSize))
                    return;

                if (direction > 0)
                    this.DownArrow.Select();
                else
                    this.UpArrow.Select();

                RefreshLeaderboard(newRank, direction);
            }
        }

        /// <summary>
        /// Resets to the Global board each time and hides rows left from the last showing before
        /// the refresh fills them again; button prompts follow whichever device is active now.
        /// </summary>
        public void Show()
        {
			gameObject.SetActive(true);
			this.HideAllEntries();
			
			foreach (var button in Buttons)
				button.SetInputDevice(InputManager.ActiveDevice);
				
            Enabled = true;
            this.BackButton.Select();
            
			Leaderboard = LeaderboardType.Global;
            EventSystem.current.SetSelectedGameObject(this.Carousel.gameObject);
			this.RefreshLeaderboard();
        }

        public Coroutine RefreshLeaderboard(int? startRank = null, int direction = 0)
        {
            // Cancels any refresh or row reveal still running, so only the newest request fills
            // the rows.
            StopAllCoroutines();
            return StartCoroutine(RefreshLeaderboardAsync(startRank, direction));
        }

        IEnumerator RefreshLeaderboardAsync(int? startRank, int direction)
        {
            this.SetState(LeaderboardState.Loading);

            // Reset first so a failed or timed-out count leaves 0, which makes RefreshArrows hide
            // both arrows.
            this.leaderboardSize = 0;
            var sizeRequest = Game.Leaderboard.GetEntryCount();
            float t = AsyncResultTimeout;
            // A request still unresolved at timeout keeps its default Failure result, so the
            // checks below treat it as failed.
            while (!sizeRequest.Resolved && t > 0f)
            {
                t -= Time.unscaledDeltaTime;
                yield return null;
            }

            if (sizeRequest.Result == AsyncRequest.ResultType.Success)
                this.leaderboardSize = sizeRequest.Data;

            // send request for user's rank
            var playerRankRequest = Game.Leaderboard.GetUserRank();

            t = AsyncResultTimeout;
            while (!playerRankRequest.Resolved && t > 0f)
            {
                t -= Time.unscaledDeltaTime;
                yield return null;
            }

            if (playerRankRequest.Result == AsyncRequest.ResultType.Success && playerRankRequest.Data != null && playerRankRequest.Data.Length > 0)
                this.playerRank = playerRankRequest.Data[0];

            // determine page(s) of leaderboard to load

			int start = 1;
			// The default range is 1 to 1 + PageSize, e.g. 1 to 9 with PageSize 8. With a start
			// rank, the end is capped at the board size, so start 17 on a board of 20 gives 17 to
			// 20.
			int end = start + PageSize;
			
            if (startRank != null)
            {
                start = startRank.Value;
                end = Mathf.Min(startRank.Value + PageSize, this.leaderboardSize);
            }

            AsyncRequest<WWRank[]> asyncRequest = null;
            if (Leaderboard == LeaderboardType.Global)
            {
                if (startRank == null)
                {
                    // With no start rank, the Global board loads the page around the player
                    // instead of a ranked range; Top always uses the ranked range.
                    asyncRequest = Game.Leaderboard.GetGlobalEntriesAroundUser(this.PageSize);
                }
                else
                {
                    asyncRequest = Game.Leaderboard.GetGlobalEntries(start, end);
                }
            }
            else if (Leaderboard == LeaderboardType.Friends)
            {
                asyncRequest = Game.Leaderboard.GetFriendEntries(start, end);
            }
            else if (Leaderboard == LeaderboardType.Top)
            {
                asyncRequest = Game.Leaderboard.GetGlobalEntries(start, end);
            }

            // The loading graphic covers only the entry request, not the count and rank requests
            // above.
            LoadingGraphic.SetActive(true);
            t = AsyncResultTimeout;
            while (!asyncRequest.Resolved && t > 0f)
            {
                t -= Time.unscaledDeltaTime;
                yield return null;
            }
            LoadingGraphic.SetActive(false);

            if (asyncRequest.Result == AsyncRequest.ResultType.Success)
            {
                // Runs as its own coroutine, which stores the new ranks before its first yield, so
                // RefreshArrows below already sees this page. On failure the previous ranks and
                // rows stay.
                StartCoroutine(ShowEntriesAsync(asyncRequest.Data, direction));
            }

			this.RefreshArrows();
            // State returns to Normal while rows may still be revealing, so input can start the
            // next refresh, which stops that reveal.
            this.SetState(LeaderboardState.Normal);
        }

		IEnumerator ShowEntriesAsync(WWRank[] rankData, int direction)
		{
			this.ranks = rankData;
			
			HideAllEntries();

			// Mathf.Sign returns 1 for 0, so the first load (direction 0) reveals top-down like
			// paging down, while paging up reveals bottom-up.
			direction = (int)Mathf.Sign(direction);
			if (direction > 0)
			{
				for (int i = 0; i < this.entries.Length; i++)
				{
					var entry = this.entries[i];
					
					if (i < this.ranks.Length)
					{
						this.SetEntry(entry, this.ranks[i]);
						entry.Enable(true);
						yield return new WaitForSeconds(this.EntryShowDelay);
						
					}
				}
				
			} else {
				
				for (int i = this.entries.Length - 1; i >= 0 ; i--)
				{
					var entry = this.entries[i];
					if (i < this.ranks.Length)
					{
						this.SetEntry(entry, this.ranks[i]);
						entry.Enable(true);
						yield return new WaitForSeconds(this.EntryShowDelay);
					}
				}
			}
		}

		void HideAllEntries()
		{
			if (this.entries != null)
			{
				for (int i = 0; i < this.entries.Length; i++)
				{
					this.entries[i].Enable(false);
				}
			}
		}
		
		void RefreshArrows()
		{
            // Example with PageSize 8 and 20 entries: a page starting at 17 shows the up arrow but
            // not the down one, since 17 + 8 exceeds 20. Boards of PageSize entries or fewer show
            // neither.
            if (this.ranks?.Length > 0 && this.leaderboardSize > this.PageSize)
            {
    			UpArrow.gameObject.SetActive(this.ranks[0].Rank != 1);
    			DownArrow.gameObject.SetActive(this.ranks[0].Rank + this.PageSize <= this.leaderboardSize);
            }
            else
            {
                UpArrow.gameObject.SetActive(false);
                DownArrow.gameObject.SetActive(false);
            }
		}

        void SetEntry(LeaderboardBrowserEntry entry, WWRank rank)
        {
            entry.Rank.text = rank.Rank + ".";
            string username = rank.Username;
            // With MaxUsernameChars 17, a 20-character name shows its first 17 characters followed
            // by "...".
            if (username.Length > this.MaxUsernameChars)
                username = username.Substring(0, this.MaxUsernameChars) + "...";

            entry.Name.text = username;
            entry.Score.text = string.Format(CultureInfo.InvariantCulture, "{0:N0}", rank.Score);
            // CharacterID is the key into GlobalResources.Characters, which is keyed by each
            // character's ShortName.
            entry.Portrait.sprite = Game.GlobalResources.Characters[rank.CharacterID].LeaderboardPortrait;
            entry.TrialNumber.text = "#" + rank.TrialNumber;

            // IsHighlighted must be set before Enable(true), which chooses the background from it.
            // When no player rank is known, the flag keeps whatever value this row had before.
            if (playerRank.Rank != 0)
            {
                entry.IsHighlighted = rank.Rank == this.playerRank.Rank;
            }
        }

        public void Hide()
        {
            Enabled = false;
        }
    }
}
