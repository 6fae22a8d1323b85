/*
 * Base for left/right option selectors that act only while their object is the EventSystem's
 * selected one. Each frame it reads the active device's direction and allows one step per push,
 * using a latch that re-arms when horizontal input falls back to the threshold. Subclasses supply
 * Next, Previous, Label and Value. After a step this class bounces the matching arrow, pulses the
 * label and calls NotifyValueChanged to update the text and raise ValueChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WandWars
{
    /// <summary>
    /// A control for swapping values between a set range.
    /// </summary>
    [RequireComponent(typeof(Selectable))]
    public abstract class ListControl<T> : MonoBehaviour
    {
        /// <summary>
        /// Total time of one arrow bounce or text pulse; each half takes ArrowSpeed * 0.5, which is
        /// 0.075 seconds at the default.
        /// </summary>
        public float ArrowSpeed = 0.15f;
        /// <summary>
        /// How much the arrow should move when bouncing.
        /// </summary>
        public Vector2 MoveBy = new Vector2(20, 0);

        public event Action<T> ValueChanged;

        public Text Text;
        public RectTransform NextArrow, PrevArrow;

        /// <summary>
        /// Label of the currently selected item.
        /// </summary>
        public abstract string Label { get; }
        /// <summary>
        /// The currently selected value.
        /// </summary>
        public abstract T Value { get; set; }

        /// <summary>
        /// Resting anchored positions read in Awake; each bounce returns the arrow here, so
        /// repeated bounces do not drift.
        /// </summary>
        Vector3 nextInitPos, prevInitPos;
        TwoAxisInputControl direction;
        /// <summary>
        /// Latch that allows one step per push of the stick or pad.
        /// </summary>
        bool beingPressed = false;
        /// <summary>
        /// Horizontal input must go beyond this to step, and back within it to re-arm.
        /// </summary>
        float analogThreshold = 0.5f;

        protected virtual void Awake()
        {
            nextInitPos = NextArrow.anchoredPosition3D;
            prevInitPos = PrevArrow.anchoredPosition3D;
        }

        /// <summary>
        /// Makes the value go forward to the next value in the set.
        /// </summary>
        protected abstract void Next();
        /// <summary>
        /// Makes the value go backward to the previous value in the set.
        /// </summary>
        protected abstract void Previous();

        protected virtual void Update()
        {
            // Only run the control if this component is selected
            var selected = EventSystem.current && 
                EventSystem.current.currentSelectedGameObject == gameObject;
            if (selected)
            {
                NextArrow.gameObject.SetActive(true);
                PrevArrow.gameObject.SetActive(true);

                // Reads whichever device InControl currently treats as active, not a device tied
                // to this control.
                direction = InputManager.ActiveDevice.Direction;

                // Holding the stick at 0.8 steps once; the latch clears only after X falls to 0.5
                // or below.
                if (Mathf.Abs(direction.X) <= analogThreshold)
                    beingPressed = false;

                if (!beingPressed && direction.Right.IsPressed && (float)direction.Right > analogThreshold)
                {
                    beingPressed = true;

                    Next();

                    // Restarts the text pulse from its current scale instead of running two pulses
                    // at once.
                    StopAllCoroutines();
                    StartCoroutine(ScaleEffect());

                    NextArrow.StopAllRoutines();
                    NextArrow.StartRoutine(MoveArrow(NextArrow, nextInitPos, MoveBy));

                    // Next and Previous only move the selection; this refreshes the text and
                    // raises ValueChanged.
                    NotifyValueChanged();
                }
                else if (!beingPressed && direction.Left.IsPressed && (float)direction.Left > analogThreshold)
                {
                    beingPressed = true;

                    Previous();

                    StopAllCoroutines();
                    StartCoroutine(ScaleEffect());

                    PrevArrow.StopAllRoutines();
                    PrevArrow.StartRoutine(MoveArrow(PrevArrow, prevInitPos, -MoveBy));

                    NotifyValueChanged();
                }
            }
            else
            {
                NextArrow.gameObject.SetActive(false);
                PrevArrow.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Subclass Value setters call this too, so the text and listeners also follow direct
        /// assignments.
        /// </summary>
        protected virtual void NotifyValueChanged()
        {
            Text.text = Label;

            if (ValueChanged != null)
                ValueChanged(Value);
        }

        /// <summary>
        /// Moves out by offset and back to the cached rest point; NextArrow uses MoveBy and
        /// PrevArrow its negation, so the two arrows bounce outward in opposite directions.
        /// </summary>
        protected virtual IEnumerator MoveArrow(RectTransform arrow, Vector3 initialPos, Vector2 offset)
        {
            yield return arrow.StartRoutine(arrow.MoveTo(initialPos + offset.ToVector3(), ArrowSpeed * 0.5f));
            yield return arrow.StartRoutine(arrow.MoveTo(initialPos, ArrowSpeed * 0.5f));
        }

        /// <summary>
        /// Pulses the label up to 1.1 with a BackOut ease, then back to 1.
        /// </summary>
        protected virtual IEnumerator ScaleEffect()
        {
            yield return StartCoroutine(Text.transform.ScaleTo(new Vector3(1.1f, 1.1f, 1), ArrowSpeed * 0.5f, EaseType.BackOut));
            yield return StartCoroutine(Text.transform.ScaleTo(new Vector3(1, 1, 1), ArrowSpeed * 0.5f));
        }
    }
}
