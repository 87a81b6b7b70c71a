/*
 * Lookup tables that map string ids to prefabs, sound effects, music clips and materials, plus
 * pairs of materials and their water-clipped replacements. Each Find method scans its array in
 * order and returns the first match. When nothing matches it returns null, or -1 for the index
 * lookup. Duplicate ids therefore resolve to the earliest entry.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class SpawnableRef
{
	public string id;

	public GameObject prefab;
}
[System.Serializable]
public class AudioRef
{
	public string id;

	public AudioClip audioClip;
}
[System.Serializable]
public class MaterialRef
{
	public string id;

	/// <summary>
	/// Excluded from both Unity and XML serialization, so a loaded MaterialRef carries only its id.
	/// </summary>
	[System.NonSerialized]
	[XmlIgnore]
	public Material material;

	public MaterialRef()
	{
		id = string.Empty;
		material = null;
	}

	public MaterialRef(string ID, Material mat)
	{
		id = ID;
		material = mat;
	}
}
[System.Serializable]
public class MaterialRefSerialized
{
	public string id;

	public Material material;

	public string mainTextureID;
}

public class GameEventAssetLibrary : MonoBehaviour
{
	public SpawnableRef[] mSpawnables;

	public AudioRef[] mAudioClips;

	public AudioRef[] mMusicClips;

	public MaterialRefSerialized[] mMaterials;

	public MaterialReplacement[] mWaterMaterialReplacements;

	public GameObject FindGameObject(string id)
	{
		SpawnableRef[] spawnables = mSpawnables;
		foreach (SpawnableRef spawnableRef in spawnables)
		{
			if (spawnableRef.id == id)
			{
				return spawnableRef.prefab;
			}
		}
		return null;
	}

	/// <summary>
	/// The returned position indexes mSpawnables and holds only while that array is unchanged.
	/// </summary>
	public int FindGameObjectIndex(string id)
	{
		for (int i = 0; i < mSpawnables.Length; i++)
		{
			if (mSpawnables[i].id == id)
			{
				return i;
			}
		}
		return -1;
	}

	public AudioClip FindAudioClip(string id)
	{
		AudioRef[] audioClips = mAudioClips;
		foreach (AudioRef audioRef in audioClips)
		{
			if (audioRef.id == id)
			{
				return audioRef.audioClip;
			}
		}
		return null;
	}

	public AudioClip FindMusicClip(string id)
	{
		for (int i = 0; i < mMusicClips.Length; i++)
		{
			AudioRef audioRef = mMusicClips[i];
			// Null entries in the music table are skipped.
			if (audioRef != null && audioRef.id == id)
			{
				return audioRef.audioClip;
			}
		}
		return null;
	}

	public Material FindMaterial(string id)
	{
		MaterialRefSerialized[] materials = mMaterials;
		foreach (MaterialRefSerialized materialRefSerialized in materials)
		{
			if (materialRefSerialized.id == id)
			{
				return materialRefSerialized.material;
			}
		}
		return null;
	}

	public MaterialRefSerialized FindMaterialRef(string id)
	{
		MaterialRefSerialized[] materials = mMaterials;
		foreach (MaterialRefSerialized materialRefSerialized in materials)
		{
			if (materialRefSerialized.id == id)
			{
				return materialRefSerialized;
			}
		}
		return null;
	}

	public Material FindWaterClippedMaterial(Material original)
	{
		for (int i = 0; i < mWaterMaterialReplacements.Length; i++)
		{
			// Materials are matched by Unity object equality, so an instanced copy of the listed
			// original does not match.
			if (mWaterMaterialReplacements[i].original == original)
			{
				return mWaterMaterialReplacements[i].replacement;
			}
		}
		return null;
	}
}
