// Stand-in for the camera-shake asset: a component on a camera whose static Shake moves every such
// camera within the given extents, each shake smaller by the decay, then puts it back. Not the asset's code.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ThinksquirrelSoftware.Utilities
{
	public class CameraShake : MonoBehaviour
	{
		static readonly List<CameraShake> cameras = new List<CameraShake>();

		void OnEnable() { cameras.Add(this); }
		void OnDisable() { cameras.Remove(this); }

		public static void Shake(int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay)
		{
			foreach (CameraShake cam in cameras.ToArray())
				cam.StartCoroutine(cam.DoShake(numberOfShakes, shakeAmount, rotationAmount, distance, speed, decay));
		}

		IEnumerator DoShake(int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay)
		{
			Vector3 startPosition = transform.localPosition;
			Quaternion startRotation = transform.localRotation;
			float amount = 1f;
			float shakeTime = 0.1f / Mathf.Max(speed, 0.01f);
			for (int i = 0; i < numberOfShakes; i++)
			{
				// Out along a random direction by distance, kept within the extents, and back.
				Vector3 dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
				Vector3 offset = dir * (distance * amount);
				offset = new Vector3(Mathf.Clamp(offset.x, -shakeAmount.x, shakeAmount.x), Mathf.Clamp(offset.y, -shakeAmount.y, shakeAmount.y), Mathf.Clamp(offset.z, -shakeAmount.z, shakeAmount.z));
				Vector3 euler = new Vector3(Random.Range(-1f, 1f) * rotationAmount.x, Random.Range(-1f, 1f) * rotationAmount.y, Random.Range(-1f, 1f) * rotationAmount.z) * amount;
				for (float t = 0f; t < shakeTime; t += Time.deltaTime)
				{
					float k = 1f - Mathf.Abs(2f * t / shakeTime - 1f);
					transform.localPosition = startPosition + offset * k;
					transform.localRotation = startRotation * Quaternion.Euler(euler * k);
					yield return null;
				}
				amount *= 1f - decay;
			}
			transform.localPosition = startPosition;
			transform.localRotation = startRotation;
		}
	}
}
