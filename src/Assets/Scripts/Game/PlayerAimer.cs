/*
 * Shows one arrow for each ball held by the owning PlayerController's CatchSpell. The arrows are
 * pooled children: two are made in Awake, more are added when the held count exceeds the pool, and
 * none are removed. Each frame, arrows matched to held balls are placed at the ball's edge along
 * the catch direction, scaled in and tinted, and all other arrows are hidden.
 */
using System.Collections.Generic;

using UnityEngine;
using Staple;
using Staple.Internal;

namespace WandWars
{
	/// <summary>
	/// The wand aimer(s).
	/// </summary>
	[RequireComponent(typeof(PlayerController))]
	public class PlayerAimer : MonoBehaviour
	{
		public Color AimerColor = Color.white;

		int initialPoolSize = 2;
		/// <summary>
		/// Seconds for a new arrow to scale from 0 to 1; 0.075 s after a catch, its scale is 0.5.
		/// </summary>
		float aimerScaleInTime = 0.15f;

		List<PlayerAimerArrow> aimers = new List<PlayerAimerArrow>();

		PlayerController playerController;

		CatchSpell catchSpell;

		void Awake()
		{
			playerController = GetComponent<PlayerController>();

			for (int i = 0; i < initialPoolSize; ++i)
			{
				AddAimer();
			}
		}

		void Start()
		{
			catchSpell = playerController.CatchSpell;

			foreach (PlayerAimerArrow aimer in aimers)
			{
				// Colour is applied again because AimerColor can change after Awake, for example
				// when Player.AddEntity sets the team colour.
				aimer.Graphic.color = AimerColor;
			}
		}

		void Update()
		{
			int aimerCount = aimers.Count;

			if (catchSpell.Holding)
			{
				int heldBallCount = catchSpell.HeldBalls.Count;

				if (aimerCount < heldBallCount)
				{
					int additionalAimersRequired = heldBallCount - aimerCount;

					for (int i = 0; i < additionalAimersRequired; ++i)
					{
						AddAimer();
					}
				}

				// Loops over the count read before any arrows were added, so new arrows first show
				// on the next frame.
				for (int i = 0; i < aimerCount; ++i)
				{
					if (i < heldBallCount)
					{
						var arrow = aimers[i];

						CatchSpell.BallInfo info = catchSpell.HeldBalls[i];

						if (info.Ball != null)
						{
							arrow.gameObject.SetActive(true);

							Vector2 direction = catchSpell.Direction;
							arrow.transform.localScale = Vector3.one * Mathf.Min(info.TimeSinceCatch / aimerScaleInTime, 1);
							// Puts the arrow on the ball's surface in the aim direction by
							// offsetting it one radius from the centre.
							arrow.transform.position = info.Ball.transform.position + direction.ToVector3() * info.Ball.Radius;
							arrow.transform.rotation = direction.ToZQuaternion();
							// The inner graphic's alpha follows LaunchDelayPercent.
							arrow.InnerGraphic.color = Color.white.Alpha(info.LaunchDelayPercent);
							arrow.Graphic.color = AimerColor;
						}
						else
						{
							aimers[i].gameObject.SetActive(false);
						}
					}
					else
					{
						aimers[i].gameObject.SetActive(false);
					}
				}
			}
			else
			{
				for (int i = 0; i < aimerCount; ++i)
				{
					aimers[i].gameObject.SetActive(false);
				}
			}
		}

		void AddAimer()
		{
			Transform arrowTransform = this.InstantiateAndParent<Transform>(
				Game.GlobalResources.PlayerAimerPrefab);

			PlayerAimerArrow arrow = arrowTransform.GetComponent<PlayerAimerArrow>();
			arrow.Graphic.color = AimerColor;
			// Each arrow stays hidden until Update assigns it a held ball.
			arrow.gameObject.SetActive(false);
			aimers.Add(arrow);
		}
	}
}
