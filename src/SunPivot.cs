using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the sun light, sky colour, ambient light and screen colour. Each frame it starts from
/// the defaults and mixes in the active colour overrides, lowest priority first, so higher
/// priorities win.
/// </summary>
public class SunPivot : MonoBehaviour
{
	public Light sun;
	public Color skyColor;
	public Color screenColor = Color.clear;

	private class ActiveOverride
	{
		public LightOverride settings;
		public float startTime;
	}

	private List<ActiveOverride> mOverrides = new List<ActiveOverride>();
	private Color mDefaultSunColor = Color.white;
	private Color mDefaultSkyColor;
	private Color mDefaultScreenColor;

	void Start()
	{
		if (sun)
		{
			mDefaultSunColor = sun.color;
		}
		mDefaultSkyColor = skyColor;
		mDefaultScreenColor = screenColor;
	}

	// Replaces any active override with the same non-empty tag.
	public void AddColorOverride(LightOverride lightOverride)
	{
		if (lightOverride.mTag != string.Empty)
		{
			mOverrides.RemoveAll(o => o.settings.mTag == lightOverride.mTag);
		}
		ActiveOverride active = new ActiveOverride();
		active.settings = lightOverride;
		active.startTime = Time.time;
		// Kept in priority order; among equal priorities the later one comes after.
		int index = mOverrides.FindIndex(o => o.settings.mPriority > lightOverride.mPriority);
		mOverrides.Insert(index < 0 ? mOverrides.Count : index, active);
	}

	void Update()
	{
		WorldDefinition worldDef = GameState.Instance().worldDef;
		// Nothing to drive until a world is loaded.
		if (worldDef == null)
		{
			return;
		}
		Color sunColor = mDefaultSunColor;
		float sunIntensity = worldDef.sunLightDefaultIntensity;
		Color sky = mDefaultSkyColor;
		Color ambient = worldDef.ambientLightColorDefault.ToColor();
		Color screen = mDefaultScreenColor;

		mOverrides.RemoveAll(o => Time.time - o.startTime >= o.settings.mBlendInTime + o.settings.mDuration + o.settings.mBlendOutTime);
		foreach (ActiveOverride active in mOverrides)
		{
			LightOverride o = active.settings;
			float weight = Weight(o, Time.time - active.startTime) * o.mBlendWeight;
			if (o.mOverrideSunColor)
			{
				sunColor = Color.Lerp(sunColor, o.mSunColor.ToColor(), weight);
			}
			if (o.mOverrideSunIntensity)
			{
				sunIntensity = Mathf.Lerp(sunIntensity, o.mSunIntensity, weight);
			}
			if (o.mOverrideSkyColor)
			{
				sky = Color.Lerp(sky, o.mSkyColor.ToColor(), weight);
			}
			if (o.mOverrideAmbientColor)
			{
				ambient = Color.Lerp(ambient, o.mAmbientColor.ToColor(), weight);
			}
			if (o.mOverrideScreenColor)
			{
				screen = Color.Lerp(screen, o.mScreenColor.ToColor(), weight);
			}
		}

		if (sun)
		{
			sun.color = sunColor;
			sun.intensity = sunIntensity;
		}
		skyColor = sky;
		RenderSettings.ambientLight = ambient;
		screenColor = screen;
	}

	// 0 to 1 over the blend in, 1 for the duration, back to 0 over the blend out.
	private static float Weight(LightOverride o, float age)
	{
		if (age < o.mBlendInTime)
		{
			return age / o.mBlendInTime;
		}
		age -= o.mBlendInTime + o.mDuration;
		if (age <= 0f)
		{
			return 1f;
		}
		return 1f - age / o.mBlendOutTime;
	}
}
