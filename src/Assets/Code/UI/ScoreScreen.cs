using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Staple;
using UnityEngine;

namespace WandWars
{
	/// <summary>
	/// The end-of-match screen: a PlayerScorePanel per player, ranked, with a crown for the winners, then the menu options
	/// (Left/Right or Up/Down to choose, Accept to take one). Show ends when an option leaves the screen.
	/// </summary>
	public class ScoreScreen : MonoBehaviour
	{
		public Component Progress;
		public Transform Panels;
		public Transform Options;
		public PlayerScorePanel PanelPrefab;
		public MenuButton OptionPrefab;
		public StageSelectPanel StageSelectPrefab;

		List<MenuButton> options = new List<MenuButton>();
		MenuActions menuActions;
		StageSelectPanel stageSelect;
		int selected;
		bool done;

		public void ClearMenuOptions()
		{
			foreach (var option in options)
				Destroy(option.gameObject);
			options.Clear();
		}

		public void AddMenuOption(string label, Action action, bool flag = false)
		{
			var option = Instantiate(OptionPrefab);
			option.transform.SetParent(Options, false);
			option.Value = label;
			option.OnSelect.AddListener(() =>
			{
				if (action != null)
					action();
				done = stageSelect == null;
			});
			options.Add(option);
		}

		public void EnterStageSelection()
		{
			Options.gameObject.SetActive(false);
			stageSelect = Scene.InstantiateInScene(StageSelectPrefab);
			stageSelect.StageSelected = () => done = true;
			stageSelect.BackPressed = () =>
			{
				Destroy(stageSelect.gameObject);
				stageSelect = null;
				Options.gameObject.SetActive(true);
			};
			stageSelect.Enter();
		}

		public Coroutine Show(MatchBase match)
		{
			gameObject.SetActive(true);
			return StartCoroutine(Run(match));
		}

		void OnEnable()
		{
			menuActions = new MenuActions();
			menuActions.CreateDefaultBindings();
		}

		void OnDisable()
		{
			menuActions.Destroy();
		}

		IEnumerator Run(MatchBase match)
		{
			done = false;
			Panels.DestroyChildren();
			Options.gameObject.SetActive(false);
			var ranked = match.Players.OrderByDescending(match.IsPlayerWinner).ThenByDescending(p => p.Points).ToList();
			var panels = new List<PlayerScorePanel>();
			Coroutine entering = null;
			for (int i = 0; i < ranked.Count; i++)
			{
				var panel = Instantiate(PanelPrefab);
				panel.transform.SetParent(Panels, false);
				panel.Setup(ranked[i], i + 1, match.Config);
				panel.Points.text = ranked[i].Points.ToString();
				entering = panel.Enter();
				panels.Add(panel);
			}
			yield return entering;

			for (int i = 0; i < ranked.Count && match.IsPlayerWinner(ranked[i]); i++)
				yield return panels[i].ShowCrown();

			Options.gameObject.SetActive(true);
			Highlight(0);
			while (!done)
			{
				yield return null;
				if (stageSelect != null)
					continue;
				int step = (menuActions.Right.WasPressed || menuActions.Down.WasPressed ? 1 : 0) -
					(menuActions.Left.WasPressed || menuActions.Up.WasPressed ? 1 : 0);
				if (step != 0)
				{
					Highlight((int)Mathf.Repeat(selected + step, options.Count));
					options[selected].Enter();
				}
				else if (menuActions.Accept.WasPressed)
					options[selected].Select();
			}
		}

		void Highlight(int index)
		{
			selected = index;
			for (int i = 0; i < options.Count; i++)
				options[i].ButtonText.text = (i == selected ? "> " : "") + options[i].Value;
		}
	}
}
