/*
 * A serializable holder for a single AudioClip music track.
 */
using System;
using UnityEngine;

[Serializable]
public class StageMelodyInfo
{
	public AudioClip mMusicTrack;
}
