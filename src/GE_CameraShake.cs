/*
 * Game event that shakes the camera with a strength that falls off with the source's distance from
 * the player. Execute waits a frame, measures that distance and maps it to a power scale. The
 * scale multiplies the position extents, rotation extents and initial distance passed to
 * CameraShake.Shake, while count, speed and decay pass through unchanged.
 */
using System.Collections;
using System.Xml.Serialization;
using ThinksquirrelSoftware.Utilities;
using UnityEngine;

[System.Serializable]
public class GE_CameraShake : GameEventBase
{
	[XmlAttribute("initialDistance")]
	public float initialDistance;

	[XmlAttribute("numShakes")]
	public int numShakes = 1;

	public Vector3Serialized positionExtents = new Vector3Serialized();

	public Vector3Serialized rotationExtents = new Vector3Serialized();

	[XmlAttribute("speed")]
	public float speed = 1f;

	[XmlAttribute("decay")]
	public float decay = 0.5f;

	[XmlAttribute("shake_range_min")]
	public float rangeMin = 50f;

	[XmlAttribute("shake_range_max")]
	public float rangeMax = 150f;

	public override void OnGUI()
	{
		base.OnGUI();
		GameEventEditor.DrawHeaderTitle("EVENT PARAMETERS");
		GameEventEditor.DoGUIFloat("full power radius:", ref rangeMin, this);
		GameEventEditor.DoGUIFloat("maximum range:", ref rangeMax, this);
		GameEventEditor.DoGUIInt("Number of shakes", ref numShakes, this);
		GameEventEditor.DoGUIVector("Shake Movement Extents", ref positionExtents);
		GameEventEditor.DoGUIFloat("Initial Shake Distance (applies to Movement):", ref initialDistance, this);
		GameEventEditor.DoGUIVector("Shake Rotation Extents", ref rotationExtents);
		GameEventEditor.DoGUIFloat("Speed Multiplier", ref speed, this);
		GameEventEditor.DoGUIFloat("Decay (0-1, larger values decay faster):", ref decay, this);
	}

	public override IEnumerator Execute(SpawnObjectScriptBase source, int contextID)
	{
		yield return null;
		GameObject sourceObject = source.gameObject;
		Player p = GameState.Instance().mPlayer;
		float distToPlayer = 0f;
		if ((bool)p)
		{
			distToPlayer = (sourceObject.transform.position - p.transform.position).magnitude;
		}
		float powerScale = 1f;
		// Full power up to rangeMin, fading to none at rangeMax because Lerp clamps its factor;
		// e.g. with 50 and 150, a distance of 100 gives 0.5 and 200 gives 0. Without a player the
		// distance stays 0, so full power; if rangeMin is not below rangeMax the scale stays 1.
		if (rangeMin < rangeMax)
		{
			powerScale = Mathf.Lerp(1f, 0f, (distToPlayer - rangeMin) / (rangeMax - rangeMin));
		}
		if (powerScale > 0f)
		{
			CameraShake.Shake(numShakes, powerScale * positionExtents.ToVector(), powerScale * rotationExtents.ToVector(), powerScale * initialDistance, speed, decay);
		}
		yield return null;
	}
}
