/*
 * Describes a timed lighting override and hands it to the sun pivot. LightOverride holds a flag
 * per overridden channel with its color, plus a sun intensity, blend-in, duration and blend-out
 * times, a weight, a priority and a tag. Its scalar fields map to XML attributes, and the colors
 * use default serialization. GE_ColorOverride passes its one LightOverride to
 * SunPivot.AddColorOverride when a sun pivot exists and finishes at once. OnGUI edits that same
 * instance.
 */
using System.Collections;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class LightOverride
{
	[XmlAttribute("override_suncolor")]
	public bool mOverrideSunColor;

	[XmlAttribute("override_skycolor")]
	public bool mOverrideSkyColor;

	[XmlAttribute("override_ambientcolor")]
	public bool mOverrideAmbientColor;

	[XmlAttribute("override_screencolor")]
	public bool mOverrideScreenColor;

	[XmlAttribute("override_intensity")]
	public bool mOverrideSunIntensity;

	[XmlAttribute("duration")]
	public float mDuration;

	public ColorSerialized mSunColor = new ColorSerialized(0, 0, 0, byte.MaxValue);

	public ColorSerialized mSkyColor = new ColorSerialized(0, 0, 0, byte.MaxValue);

	public ColorSerialized mAmbientColor = new ColorSerialized(0, 0, 0, byte.MaxValue);

	/// <summary>
	/// Unlike the other colors, which default to opaque black, the screen color defaults to zero
	/// alpha.
	/// </summary>
	public ColorSerialized mScreenColor = new ColorSerialized(0, 0, 0, 0);

	[XmlAttribute("intensity")]
	public float mSunIntensity = 0.25f;

	[XmlAttribute("blendweight")]
	public float mBlendWeight = 1f;

	[XmlAttribute("blendintime")]
	public float mBlendInTime = 0.5f;

	[XmlAttribute("blendouttime")]
	public float mBlendOutTime = 0.5f;

	[XmlAttribute("priority")]
	public int mPriority = 1;

	[XmlAttribute("tag")]
	public string mTag = string.Empty;
}
public class GE_ColorOverride : GameEventBase
{
	public LightOverride colorOverride = new LightOverride();

	public override IEnumerator Execute(SpawnObjectScriptBase source, int contextID)
	{
		SunPivot sunPivot = GameState.Instance().sunPivot;
		if ((bool)sunPivot)
		{
			// The event's own LightOverride instance is passed by reference each time it runs.
			sunPivot.AddColorOverride(colorOverride);
		}
		yield break;
	}

	public override void OnGUI()
	{
		// Each value field is drawn only while its flag is set; clearing a flag hides the value
		// but keeps it stored.
		GameEventEditor.DoGUIBool("Override Sky Color:", ref colorOverride.mOverrideSkyColor);
		if (colorOverride.mOverrideSkyColor)
		{
			GameEventEditor.DoGUIColor("Sky Color:", ref colorOverride.mSkyColor);
		}
		GameEventEditor.DoGUIBool("Override Sunlight Color:", ref colorOverride.mOverrideSunColor);
		if (colorOverride.mOverrideSunColor)
		{
			GameEventEditor.DoGUIColor("Sunlight Color:", ref colorOverride.mSunColor);
		}
		GameEventEditor.DoGUIBool("Override Sunlight Intensity:", ref colorOverride.mOverrideSunIntensity);
		if (colorOverride.mOverrideSunIntensity)
		{
			GameEventEditor.DoGUIFloat("Sunlight Intensity:", ref colorOverride.mSunIntensity, colorOverride);
		}
		GameEventEditor.DoGUIBool("Override Ambient Color:", ref colorOverride.mOverrideAmbientColor);
		if (colorOverride.mOverrideAmbientColor)
		{
			GameEventEditor.DoGUIColor("Ambient Color:", ref colorOverride.mAmbientColor);
		}
		GameEventEditor.DoGUIBool("Override Screen Color:", ref colorOverride.mOverrideScreenColor);
		if (colorOverride.mOverrideScreenColor)
		{
			GameEventEditor.DoGUIColor("Screen Color:", ref colorOverride.mScreenColor);
		}
		// Timing, tag, priority and weight are shown whatever flags are set.
		GameEventEditor.DoGUIFloat("Blend in time:", ref colorOverride.mBlendInTime, colorOverride);
		GameEventEditor.DoGUIFloat("Duration", ref colorOverride.mDuration, colorOverride);
		GameEventEditor.DoGUIFloat("Blend out time:", ref colorOverride.mBlendOutTime, colorOverride);
		GameEventEditor.DoGUIString("Override Tag: (Only one override w/ same tag & type allowed)", ref colorOverride.mTag);
		GameEventEditor.DoGUIInt("Priority", ref colorOverride.mPriority, colorOverride);
		GameEventEditor.DoGUIFloat("Blend Weight:", ref colorOverride.mBlendWeight, colorOverride);
	}
}
