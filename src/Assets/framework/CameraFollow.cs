using UnityEngine;
using Random = UnityEngine.Random;

namespace Staple.Cam
{
	/// <summary>Gameplay camera: shake, zoom, look-at and follow. Moves keep the camera's own z.</summary>
	public class CameraFollow : MonoBehaviour
	{
		/// <summary>Current zoom (orthographic size), moving towards the last Zoom target.</summary>
		public float Size = 20f;

		float targetSize = 20f;
		float zoomSpeed;
		float shakeTime;
		float shakeAmount;
		Vector3 shakeOffset;

		void Update()
		{
			Size = Mathf.MoveTowards(Size, targetSize, zoomSpeed * Time.deltaTime);

			RemoveShakeOffset();
			if (shakeTime > 0f)
			{
				shakeTime -= Time.deltaTime;
				Vector2 offset = Random.insideUnitCircle;
				shakeOffset = new Vector3(offset.x * shakeAmount, offset.y * shakeAmount, 0f);
				transform.position = transform.position + shakeOffset;
			}
		}

		void RemoveShakeOffset()
		{
			transform.position = transform.position + shakeOffset * -1f;
			shakeOffset = Vector3.zero;
		}

		/// <summary>Offsets the camera randomly by up to amount each frame for duration seconds.</summary>
		public void Shake(float duration, float amount, object unknownRef, bool flag, int count)
		{
			shakeTime = duration;
			shakeAmount = amount;
		}

		/// <summary>Stops shaking; immediate puts the camera back now rather than on the next frame.</summary>
		public void StopShake(bool immediate)
		{
			shakeTime = 0f;
			if (immediate)
				RemoveShakeOffset();
		}

		public void Zoom(float size, float duration)
		{
			targetSize = size;
			zoomSpeed = Mathf.Abs(size - Size) / duration;
		}

		public Coroutine LookAt(Vector3 position, float duration, float zoomMultiplier = 1, EaseType easeType = EaseType.Linear)
		{
			Vector3 from = transform.position;
			Vector3 to = new Vector3(position.x, position.y, from.z);
			return StartCoroutine(Auto.Float(0f, 1f, duration, t => transform.position = Auto.Lerp(from, to, t), easeType));
		}

		public void MoveTowardsPosition(Vector3 position, float speed)
		{
			Vector3 current = transform.position;
			transform.position = Vector3.MoveTowards(current, new Vector3(position.x, position.y, current.z), speed);
		}
	}
}
