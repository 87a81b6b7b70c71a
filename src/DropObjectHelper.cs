/*
 * Detaches an object from its parent and lets it fall under scaled gravity until its world height
 * reaches zero or below. DoDrop saves and clears the parent, then restarts the fall coroutine by
 * name, so a new drop replaces one already running. IsMoving reports whether a fall is in
 * progress.
 */
using System.Collections;
using UnityEngine;

public class DropObjectHelper : MonoBehaviour
{
	private bool bMoving;

	private Vector3 mVelocity;

	private Transform mDropParent;

	public void DoDrop(GE_DropObject parameters)
	{
		mDropParent = base.transform.parent;
		base.transform.parent = null;
		StopCoroutine("DoDrop_Internal");
		StartCoroutine("DoDrop_Internal", parameters);
	}

	private IEnumerator DoDrop_Internal(GE_DropObject parameters)
	{
		bMoving = true;
		if (parameters.addParentVelocityFactor > 0f)
		{
			Transform parentTransform = mDropParent;
			if ((bool)parentTransform)
			{
				Vector3 startPos = parentTransform.position;
				float startTime = Time.time;
				// Waits two frames so the parent's movement can be sampled; e.g. 0.5 units over
				// 0.05 s gives a velocity of 10, then scaled by the factor.
				yield return null;
				yield return null;
				float timeDiff = Time.time - startTime;
				Vector3 diff = parentTransform.position - startPos;
				if (timeDiff > 0f)
				{
					Vector3 parentVelocity = diff / timeDiff;
					mVelocity = parentVelocity * parameters.addParentVelocityFactor;
				}
			}
		}
		while (true)
		{
			Vector3 accelDue2Gravity = Physics.gravity * parameters.gravityScale;
			mVelocity += accelDue2Gravity * Time.fixedDeltaTime;
			base.transform.position += mVelocity * Time.fixedDeltaTime;
			if (base.transform.position.y <= 0f)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		bMoving = false;
	}

	public bool IsMoving()
	{
		return bMoving;
	}
}
