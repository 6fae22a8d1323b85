/*
 * Base menu panel that chains to other panels. Enter activates the panel, restores or picks a
 * selection, and starts the Run input loop after InputActiveDelay. Next and Previous stop input,
 * wait their delay, exit this panel and enter the target. Exit deactivates after DisableDelay
 * unless the panel is entered again first.
 */
namespace WandWars
{
	using System.Collections;
	using System.Linq;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;
	using InControl;

	[RequireComponent(typeof(CanvasGroup))]
	public class Panel: MonoBehaviour
	{
		public Panel NextPanel;
		public float TransitionDelay;
		public float PreviousTransitionDelay;
		public float DisableDelay;
		public float InputActiveDelay = 0.3f;
		public UIDeviceButton[] UIDeviceButtons;

		public UnityEvent OnEnter;
		public UnityEvent OnExit;
		public UnityEvent OnGoToPrevious;
		
		protected MenuActions menuActions;
		protected bool disable;
		protected CanvasGroup canvasGroup;
		protected GameObject lastSelectedGameObject;
		/// <summary>
		/// Set by the panel whose Next led here, so Previous can return to it.
		/// </summary>
		public Panel PreviousPanel { get; set; }

		protected virtual void Awake()
		{
			canvasGroup = gameObject.GetComponent<CanvasGroup>();
		}

		public void SetNextPanel(Panel panel)
		{
			NextPanel = panel;
		}

		public virtual void Enter()
		{
			gameObject.SetActive(true);
			canvasGroup.interactable = true;
			GameLobby.CurrentPanel = this;
			TrySetSelectedGameObject();
			OnEnter.Invoke();
			// Clearing this cancels a deactivation still pending from an earlier Exit.
			disable = false;
			this.ExecuteAfter(InputActiveDelay, () => {
				EventSystem.current.sendNavigationEvents = true;
				// Started by name so StopInput's StopCoroutine("Run") can stop it.
				StartCoroutine("Run");
			});
			// When only keyboards are connected, the first device drives the button prompts;
			// otherwise the first non-keyboard device does.
			var onlyKeyboardDevices = InputManager.Devices.All(x => x.Name.ToLower().StartsWith("keyboard"));
			InputDevice activeDevice = null;
			if (onlyKeyboardDevices)
			{
				activeDevice = InputManager.Devices[0];
			}
			else 
			{
				activeDevice = InputManager.Devices.FirstOrDefault(x => !x.Name.ToLower().StartsWith("keyboard"));
			}
			foreach (var deviceButton in UIDeviceButtons)
			{
				deviceButton.SetInputDevice(activeDevice);
			}
		}

		public virtual void Exit()
		{
			OnExit.Invoke();
			disable = true;
			canvasGroup.interactable = false;
			this.ExecuteAfter(DisableDelay, () => {
				// Skips the deactivation if Enter ran again during the delay.
				if (disable)
				{
					gameObject.SetActive(false);
				}
			});
		}

		public virtual void Next()
		{
			if (NextPanel != null)
			{
				StopInput();
				NextPanel.PreviousPanel = this;
				this.ExecuteAfter(TransitionDelay, () => {
					Exit();
					NextPanel.Enter();
				});
			}
		}

		public virtual void Previous()
		{
			if (PreviousPanel != null)
			{
				StopInput();
				OnGoToPrevious.Invoke();
				this.ExecuteAfter(PreviousTransitionDelay, () => {
					Exit();
					PreviousPanel.Enter();
				});
			}
		}

		public virtual void TrySetSelectedGameObject()
		{
			if (lastSelectedGameObject != null)
			{
				EventSystem.current.SetSelectedGameObject(lastSelectedGameObject);
			}
			else
			{
				Selectable firstSelectable = GetComponentInChildren<Selectable>();
				if (EventSystem.current != null)
					EventSystem.current.SetSelectedGameObject(firstSelectable != null ? firstSelectable.gameObject : null);
			}
		}

		protected virtual void OnEnable()
		{
			// A fresh action set is made each time the panel is enabled and destroyed when it is
			// disabled.
			menuActions = new MenuActions();
			menuActions.CreateDefaultBindings();
		}

		protected virtual void OnDisable()
		{
			menuActions.Destroy();
		}

		protected virtual void StopInput()
		{
			// Saved so TrySetSelectedGameObject puts focus back here when this panel is
			// re-entered.
			lastSelectedGameObject = EventSystem.current.currentSelectedGameObject;
			EventSystem.current.SetSelectedGameObject(null);
			EventSystem.current.sendNavigationEvents = false;
			StopCoroutine("Run");
		}

		protected virtual IEnumerator Run()
		{
			while (true)
			{
				if (menuActions.Back.WasPressed)
				{
					Previous();
				}
				yield return null;
			}
		}
	}
}
