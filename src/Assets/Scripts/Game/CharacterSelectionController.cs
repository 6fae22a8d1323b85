/*
 * Runs one player's character-selection panel as a small state machine in which every
 * SelectionState value has a coroutine of the same name. SetState stops the running coroutine and
 * starts the one for the new state. That coroutine sets its visuals once, then loops each frame:
 * it reads this box's MenuActions, scales the arrows and name, and raises the C# events and
 * UnityEvents. Moving between characters always goes through SetCharacterIndex, which wraps the
 * index, steps past characters whose Confirmed flag is set and writes the result into
 * SelectionConfig. SelectionConfig must therefore be assigned before the index changes or the
 * Active or Confirmed state starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Staple;
using Staple.Effects;
using InControl;

namespace WandWars
{
    public class CharacterSelectionBox : MonoBehaviour
    {
        [Space(10f)]
        public UnityEvent OnCharacterChange;
        public UnityEvent OnCharacterConfirm;

        [Header("Sounds")]
        public AudioClip PreviousNextSound;
        public AudioClip ConfirmSound;
        public AudioClip UnconfirmSound;
        public AudioClip CharacterTakenSound;

        public Color PortraitTintColor;
        public UIDeviceButton AcceptButton;
        public GameObject ReadyGraphic;
        public Sprite KeyboardAcceptSprite;

        public Text PlayerNumberText, SelectionStateText;
        public UIArrow ArrowRight, ArrowLeft;

        public Image Portrait;
        public Text Name;
        public Text Description;
        public Image DescriptionBackground;

        public float BlinkTime     = 0.07f;
        public float BlinkDuration = 0.28f;
        public float ArrowScaleSpeed = 9f;

        public Graphic[] ColorAffectedGraphics;
        public ParticleSystem[] ConfirmParticles;
        public GameObject AIGraphic;

        public BotSelectionModule BotSelectionModule;
        public Sprite BotPortrait;

        public bool CampaignCharactersOnly;


        public Animator Animator;


        /// <summary>
        /// Per-box action set; its Device, set through SetInputDevice, decides which controller
        /// drives this box.
        /// </summary>
        MenuActions inputActions;
        int characterIndex = 0;
        /// <summary>
        /// Filled in Awake; with CampaignCharactersOnly it holds only unlocked campaign characters
        /// sorted by CampaignOrderIndex, so every index refers to this filtered order.
        /// </summary>
        Character[] characters;

        AudioSource audioSource;
        /// <summary>
        /// The coroutine for the current state, kept so SetState can stop it before starting the
        /// next one.
        /// </summary>
        Coroutine stateCoroutine;

        /// <summary>
        /// Each member needs an IEnumerator method with exactly the same name, because SetState
        /// starts coroutines from state.ToString().
        /// </summary>
        public enum SelectionState
        {
            Inactive,
            Active,
            Confirmed,
            Frozen,
            AIConfiguration

        }

        public event Action<CharacterSelectionBox> ReadyToFight;
        public event Action<CharacterSelectionBox> PressedConfirm;
        public event Action<CharacterSelectionBox> PressedUnconfirm;
        public event Action<CharacterSelectionBox> PressedBack;

        public SelectionState State { get; private set; }
        public InputDevice Device { get { return inputActions.Device; } }
        public Character[] Characters { get { return characters; } }
        public int CharacterIndex { get { return characterIndex; } }
        public Character SelectedCharacter { get { return characters[characterIndex]; } }
        public CharacterSelectionConfig SelectionConfig { get; set; }

        void Awake()
        {
            inputActions = new MenuActions();
            inputActions.CreateDefaultBindings();

            characters = Game.GlobalResources.GetCharacters(false);

            if (CampaignCharactersOnly)
                characters = characters.Where(x => x.HasCampaign && !x.LockedInCampaign).OrderBy(x => x.CampaignOrderIndex).ToArray();

            audioSource = GetComponent<AudioSource>();

            // Gives this box its own copy of the portrait material, so setting _FlashColor later
            // flashes only this portrait and not every image that shares the original material.
            Portrait.material = new Material(Portrait.material);
            // Starts the Inactive coroutine, which hides the controls and clears the selected
            // character's Confirmed flag.
            SetState(SelectionState.Inactive);

            if (BotSelectionModule != null)
                BotSelectionModule.Initialize();
        }

        void OnDestroy()
        {
            inputActions.Destroy();
        }

        /// <summary>
        /// Moves the selection to index, wrapped into range, then refreshes the portrait, name,
        /// colours, particles and description for the character it lands on.
        /// </summary>
        public void SetCharacterIndex(int index)
        {
            // Determines what direction to look to find confirmed characters
            int direction = (int)Mathf.Sign(index - characterIndex);

            // Set current index
            characterIndex = (int)Mathf.Repeat(index, characters.Length);
            // direction is -1 when moving left and 1 otherwise, since Mathf.Sign(0) is 1; Repeat
            // wraps the index, e.g. with 5 characters, moving left from 0 gives Repeat(-1, 5) = 4
            // and direction -1.
            Character character = characters[characterIndex];

            // If the character is already confirmed, just keep looking until you find one that isn't
            if (State != SelectionState.AIConfiguration && State != SelectionState.Confirmed)
                while (character.Confirmed)
                {
                    // Keeps stepping the same way and wraps at the ends: from 4 with direction 1
                    // and 5 characters it tries 0, then 1, and so on. The search is skipped in
                    // Confirmed because that box's own character has its flag set, and searching
                    // would push it off its own choice.
                    characterIndex = (int)Mathf.Repeat(characterIndex + direction, characters.Length);
                    character = characters[characterIndex];
                }

            // Set the properties on this selection box
            Portrait.sprite = State == SelectionState.Confirmed ? character.Portrait : character.PortraitDeselected;
            Name.text = character.Name;
            // Records the final index, after any skipping, so the config matches what is shown.
            SelectionConfig.CharacterIndex = characterIndex;

            // Set the color on stuff
            foreach (Graphic graphic in ColorAffectedGraphics)
                graphic.color = character.Color;

            // Set the particle color
            foreach (ParticleSystem p in ConfirmParticles)
                p.startColor = character.Color.Alpha(p.startColor.a);

            // Only boxes with a description panel get the long text and its blink-and-grow effect.
            if (Description != null)
            {
                Description.text = character.LongDescription;

                // Stopping the "description" routines first restarts the blink and the scale on
                // every change instead of stacking them.
                DescriptionBackground.StopAllRoutines("description");
                DescriptionBackground.StartRoutine("description",
                  RendererRoutines.BlinkColorRoutine(DescriptionBackground.canvasRenderer, 0.08f, Color.black, Color.white, 0.32f)
                );

                // Squashes the background so the BackOut scale back to one plays from the same
                // size each time.
                DescriptionBackground.transform.localScale = new Vector3(0.5f, 0.9f, 1f);
                DescriptionBackground.StartRoutine("description",
                    Auto.ScaleTo(DescriptionBackground.transform, Vector3.one, 0.4f, EaseType.BackOut)
                );
            }
        }

        public void SetInputDevice(InputDevice device)
        {
            // The menu actions and the on-screen accept button follow the same device.
            inputActions.Device = device;
            AcceptButton.SetInputDevice(device);
        }

        public Coroutine SetState(SelectionState state)
        {
            State = state;

            if (stateCoroutine != null)
                StopCoroutine(stateCoroutine);

            // Starting by name ties each state to its method; the new coroutine runs up to its
            // first yield before this returns.
            stateCoroutine = StartCoroutine(state.ToString());

            return stateCoroutine;
        }

        /// <summary>
        /// Runs while the box has no player: controls and name shrink to zero, and the index moves
        /// on whenever the shown character is marked confirmed.
        /// </summary>
        IEnumerator Inactive()
        {
            // Releases this box's character so other boxes can land on it again.
            SelectedCharacter.Confirmed = false;

            SetInactiveStateVisuals();

            while (true)
            {
                ScaleSelectionControls(Vector3.zero);
                ScaleName(Vector3.zero);

                CheckIfCharacterConfirmed();

                yield return null;
            }

        }

        /// <summary>
        /// Used by Inactive and AIConfiguration: stops the button animations, turns off particles,
        /// tints and un-flashes the portrait, hides the accept, ready and AI graphics, and resets
        /// the device colour.
        /// </summary>
        void SetInactiveStateVisuals()
        {
            this.StopAllRoutines("buttons");
            EnableParticles(false);

            Portrait.color   = PortraitTintColor;
            Portrait.sprite  = SelectedCharacter.PortraitDeselected;

            Portrait.material.SetColor("_FlashColor", Color.white.Clear());

            AcceptButton.gameObject.SetActive(false);
            ReadyGraphic.transform.localScale = Vector3.zero;

            if (AIGraphic != null)
                AIGraphic.gameObject.SetActive(false);

            if (Device != null)
                Device.SetDefaultDeviceColor();
        }

        /// <summary>
        /// Steps forward past a confirmed character; SetCharacterIndex keeps going in that
        /// direction until it finds a free one.
        /// </summary>
        public void CheckIfCharacterConfirmed()
        {
            if (SelectedCharacter.Confirmed)
                SetCharacterIndex(characterIndex + 1);
        }

        /// <summary>
        /// The player is browsing; Back, Accept, Left and Right are checked in that order each
        /// frame, so only the first pressed one acts.
        /// </summary>
        IEnumerator Active()
        {
            SelectedCharacter.Confirmed = false;

            EnableParticles(false);
            Portrait.sprite = SelectedCharacter.PortraitDeselected;
            Portrait.material.SetColor("_FlashColor", Color.white.Clear());

            AcceptButton.gameObject.SetActive(true);
            this.StopAllRoutines("buttons");
            this.StartRoutine(ReadyGraphic.transform.ScaleTo(Vector3.zero, 0.2f, EaseType.BackIn), "buttons");

            if (AIGraphic != null)
                AIGraphic.gameObject.SetActive(false);

            // Skipped for bots, so only a human's device gets its colour reset here.
            if (Device != null && !SelectionConfig.IsBot)
                Device.SetDefaultDeviceColor();

            while (true)
            {
                // If we press back
                if (inputActions.Back.WasPressed)
                {
                    if (PressedBack != null)
                        PressedBack(this);
                }
                // If we press confirm
                else if (inputActions.Accept.WasPressed)
                {
                    // Waits a frame before confirming, because the Confirmed coroutine started by
                    // SetState checks Accept.WasPressed immediately, and in this frame the same
                    // press would count as ReadyToFight.
                    yield return null;
                    if (SelectedCharacter.Confirmed)
                    {
                        // The flag was set before this confirm went through, so only the taken
                        // sound plays and the state stays Active.
                        audioSource.PlayOneShot(CharacterTakenSound);
                    }
                    else
                    {
                        audioSource.PlayOneShot(ConfirmSound);
                        Singleton<InputVibrator>.Instance.Vibrate(Device, 0.5f, 0.5f);
                        // Replaces this state coroutine with Confirmed; PressedConfirm is still
                        // raised after it within this same step.
                        SetState(SelectionState.Confirmed);

                        if (PressedConfirm != null)
                            PressedConfirm(this);
                    }
                }
                // If we press the back arrow
                else if (inputActions.Left.WasPressed)
                {
                    ArrowLeft.Interact();
                    SetCharacterIndex(characterIndex - 1);
                    audioSource.PlayOneShot(PreviousNextSound);

                    if (OnCharacterChange != null)
                        OnCharacterChange.Invoke();
                }
                // If we press the forward arrow
                else if (inputActions.Right.WasPressed)
                {
                    ArrowRight.Interact();
                    SetCharacterIndex(characterIndex + 1);
                    audioSource.PlayOneShot(PreviousNextSound);

                    if (OnCharacterChange != null)
                        OnCharacterChange.Invoke();
                }
                else
                    CheckIfCharacterConfirmed();

                // Grows the arrows, accept button and name toward full size a little each frame;
                // at ArrowScaleSpeed 9, going from zero to one covers a distance of about 1.73,
                // which takes roughly 0.19 seconds.
                ScaleSelectionControls(Vector3.one);
                ScaleName(Vector3.one);

                yield return null;
            }
        }

        /// <summary>
        /// Locked in: flashes the portrait toward a mix of white and the character colour, emits
        /// particles and pops in the ready graphic. A human's Back returns to Active and Accept
        /// raises ReadyToFight, while a bot box reads no input.
        /// </summary>
        IEnumerator Confirmed()
        {
            // Bots do not claim the character, so other boxes may still pick it.
            SelectedCharacter.Confirmed = !SelectionConfig.IsBot;
            Portrait.sprite = SelectedCharacter.Portrait;

            // Started as its own coroutine, so it is not stopped when SetState replaces the state
            // coroutine.
            StartCoroutine(RendererRoutines.BlinkColorRoutine(Portrait, "_FlashColor", BlinkTime, Color.white.Clear(), (Color.white + SelectedCharacter.Color) / 2f, BlinkDuration));
            EnableParticles(true);

            if (SelectionConfig.IsBot)
            {
                Name.text = SelectionConfig.GetDifficultyString();
                Portrait.sprite = BotPortrait;
            }
            else
            {
                AcceptButton.gameObject.SetActive(true);
                // Set large here and shrunk by the loop's ScaleSelectionControls(zero): from 1.5
                // the distance is about 2.6, so the button vanishes in roughly 0.29 seconds.
                AcceptButton.transform.localScale = Vector3.one * 1.5f;

                Singleton<InputVibrator>.Instance.Vibrate(Device, 0.6f, 0.3f);

                if (Device != null)
                    Device.SetDeviceColor(SelectedCharacter);
            }

            ReadyGraphic.transform.localScale = Vector3.zero;
            this.StopAllRoutines("buttons");
            this.StartRoutine(ReadyGraphic.transform.ScaleTo(Vector3.one, 0.3f, EaseType.BackOut), "buttons");

            OnCharacterConfirm.Invoke();

            while (true)
            {
                if (!SelectionConfig.IsBot)
                    if (inputActions.Back.WasPressed)
                    {
                        // Waits a frame so the Active coroutine, which checks Back.WasPressed as
                        // soon as it starts, does not treat this same press as PressedBack.
                        yield return null;
                        audioSource.PlayOneShot(UnconfirmSound);
                        SetState(SelectionState.Active);

                        if (PressedUnconfirm != null)
                            PressedUnconfirm(this);
                    }
                    else if (inputActions.Accept.WasPressed)
                    {
                        if (ReadyToFight != null)
                            ReadyToFight(this);
                    }

                ScaleSelectionControls(Vector3.zero);
                // Bots keep their name visible to show the difficulty string set above; humans
                // hide it.
                ScaleName(SelectionConfig.IsBot ? Vector3.one : Vector3.zero);

                yield return null;
            }
        }

        /// <summary>
        /// Clears the character's flag and shows the inactive visuals, but unlike Inactive it never
        /// shrinks the name or moves past confirmed characters.
        /// </summary>
        IEnumerator AIConfiguration()
        {
            SelectedCharacter.Confirmed = false;

            SetInactiveStateVisuals();

            while (true)
            {
                ScaleSelectionControls(Vector3.zero);

                yield return null;
            }
        }

        /// <summary>
        /// Ends at once, so entering Frozen only stops the previous state's loop; input is no
        /// longer read and the visuals stay as they were.
        /// </summary>
        IEnumerator Frozen()
        {
            yield break;
        }

        void EnableParticles(bool value)
        {
            foreach (ParticleSystem p in ConfirmParticles)
                p.EnableEmission(value);
        }

        void ScaleSelectionControls(Vector3 scale)
        {
            // The left arrow gets a negative X so it stays mirrored while scaling; MoveTowards
            // moves at most ArrowScaleSpeed units of distance per second toward the target.
            ArrowLeft.transform.localScale   = Vector3.MoveTowards(ArrowLeft.transform.localScale, new Vector3(-scale.x, scale.y, scale.z), ArrowScaleSpeed * Time.deltaTime);
            ArrowRight.transform.localScale  = Vector3.MoveTowards(ArrowRight.transform.localScale, scale, ArrowScaleSpeed * Time.deltaTime);
            AcceptButton.transform.localScale = Vector3.MoveTowards(AcceptButton.transform.localScale, scale, ArrowScaleSpeed * Time.deltaTime);
        }

        void ScaleName(Vector3 scale)
        {
            Name.transform.localScale = Vector3.MoveTowards(Name.transform.localScale, scale, ArrowScaleSpeed * Time.deltaTime);
        }
    }
}
