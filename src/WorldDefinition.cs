/*
 * Holds one world's settings and its list of spawnable object definitions, and builds the hidden
 * template GameObject for each definition. ConstructSpawnObjectPrefab instantiates a primitive
 * from the game's asset library, applies scale and material, recursively builds and attaches child
 * definitions, works out complexity and whether the result is dynamic, bakes scale into vertices,
 * and, for static hierarchies, merges meshes through CombineObjectMeshes. ResetSpawnObject later
 * realigns the children of live dynamic instances with those templates, and Cleanup destroys every
 * template. The static jointHelper, bakeHelper and per-material dictionaries are shared by all
 * instances, and the dictionaries are cleared at the start of each combine.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable()]
public class WorldDefinition
{	
	/// <summary>
	/// Static, so it is not written by the XML serializer; it only seeds worldDefVersion on newly
	/// created definitions.
	/// </summary>
	public static float WORLD_FILE_VERSION = 1.01f;

	// World Defintion Data
	[XmlAttribute("world_community_version")]
	public int worldCommunityVersion = 1;
	[XmlAttribute("world_version")]
	public float worldDefVersion = WORLD_FILE_VERSION;
	[XmlAttribute("world_name")]
	public string worldName = "Unnamed World";
	[XmlAttribute("world_author")]
	public string worldAuthor = "Unknown Author";
	[XmlAttribute("world_description")]
	public string worldDescription = String.Empty;
	[XmlAttribute("stage_length_override")]
	public int stageLengthOverride = 0;
	[XmlAttribute("skip_intro")]
	public bool skipIntro = false;
	[XmlAttribute("fog_density_pct")]
	public float fogDensityPct = 0.0f;
	[XmlAttribute("sun_rotation_up")]
	public float sunRotationAroundUp = 0.0f;
	[XmlAttribute("ignore_shadows")]
	public bool ignoreShadows = false;
	[XmlAttribute("override_music")]
	public bool overrideMusic = false;
	[XmlAttribute("music_id")]
	public string overrideMusicId = String.Empty;
	public bool groundIsWater = false;
	public bool alwaysSpawnClouds = false;

	[XmlAttribute("share_id")]
	public string communitySharedID = String.Empty;

	/// <summary>
	/// Private, so the XML serializer skips it anyway; it is reached through the ignored
	/// fullyLoaded property.
	/// </summary>
	[XmlIgnore]
	private bool bFullyLoaded = false;

	public bool hasBakedReflections = false;
	
	public ColorSerialized ambientLightColorDefault = new ColorSerialized(127, 127, 127, 255);
	public float sunLightDefaultIntensity = 0.25f;
	public float sunBeginRotation = 60.0f;
	public float sunRotationRate = 0.2f;
	public float speedIncreasePerRegion = 0.2f;
	public List<SkyColorMoment> skyColors = new List<SkyColorMoment>();
	public MaterialRef skyMaterial = new MaterialRef();
	public MaterialRef groundMaterial = new MaterialRef();
	public bool showGround = true;
	public bool showHorizon = true;
	public bool spawnClouds = true;
	public float cloudDensity = 1.0f;

	/// <summary>
	/// The position of a definition in this list is its classIdx: it is stored on the template's
	/// script, sets where the template is parked, and serves as the spawn manager bucket index in
	/// ResetSpawnObject.
	/// </summary>
	public List<SpawnObjectInfo> ObjectDefinitions = new List<SpawnObjectInfo>();

	[NonSerialized]
	public GameEventsCollection gameEvents = new GameEventsCollection();

	[XmlIgnore, SerializeField]
	public string gameEventBytes = null;

	public PlayerDefinition playerDef = new PlayerDefinition();
	public SpawnPatternCollection patterns = new SpawnPatternCollection();

	// Construction Data

	[XmlIgnore]
	public bool fullyLoaded
	{
		get { return this.bFullyLoaded; }
		set { this.bFullyLoaded = value; }
	}

	//static so that if we are combining objects we can always have one singleton helper object!
	public static GameObject jointHelper;
	/// <summary>
	/// Ids of the definitions whose construction is in progress on the current recursion path;
	/// ConstructSpawnObjectPrefab pushes on entry and pops just before returning.
	/// </summary>
	private Stack<string> mObjectSpawnStack = new Stack<string>();
	private StringBuilder helperStringBuilder = new StringBuilder(10);

	/// <summary>
	/// Scratch maps used only inside CombineObjectMeshes, grouping renderers by shared material:
	/// one for renderers whose own GameObject has a Collider and one for those without.
	/// </summary>
	public static Dictionary<Material, List<MeshRenderer>> perMatListColliding = new Dictionary<Material, List<MeshRenderer>>(15);
	public static Dictionary<Material, List<MeshRenderer>> perMatListNonColliding = new Dictionary<Material, List<MeshRenderer>>(15);

	/// <summary>
	/// Linear search by id; with duplicate ids the first match wins. On a miss the outputs are null
	/// and -1 and the result is false.
	/// </summary>
	public bool GetSpawnObjectInfo(String id, out SpawnObjectInfo retInfo, out int classIdx)
	{
		for(int i = 0; i<this.ObjectDefinitions.Count; i++)
		{
			if(this.ObjectDefinitions[i].id == id)
			{
				retInfo = this.ObjectDefinitions[i];
				classIdx = i;
				return true;
			}
		}
		retInfo = null;
		classIdx = -1;
		return false;
	}

	/// <summary>
	/// Same search as GetSpawnObjectInfo but returning just the list index, or -1 when no
	/// definition has that id.
	/// </summary>
	public int GetSpawnObjectIndex(String id)
	{
		for(int i = 0; i<this.ObjectDefinitions.Count; i++)
		{
			if(this.ObjectDefinitions[i].id == id)
			{
				return i;
			}
		}
		return -1;
	}

	//returns asset in scene
	public GameObject ConstructSpawnObjectAsset(string worldFileName, SpawnObjectInfo spawnObject, bool editorMode = false, Material overrideMaterial = null, bool isRootObject = true)
	{
		// Builds the Resources path "Optimized/<worldFileName>/Prefabs/<id>_SpawnTemplate"; for
		// world "w1" and id "tower" that is "Optimized/w1/Prefabs/tower_SpawnTemplate". A failed
		// load still overwrites spawnObject.prefab with null.
		string fullFilePath = spawnObject.id + "_SpawnTemplate";
		GameObject lObject = (GameObject)Resources.Load("Optimized/" + worldFileName + "/Prefabs/" + fullFilePath);

		if (!lObject)
		{
			Debug.LogError("Could not spawn " + fullFilePath);
		}

		spawnObject.prefab = lObject;
		return lObject; 
	}

	/// <summary>
	/// Builds the hidden template for one definition, recursing into child definitions that have no
	/// template yet, and returns it, or null when nothing could be built. Needs
	/// GameState.Instance() with a loaded asset library.
	/// </summary>
	public GameObject ConstructSpawnObjectPrefab(SpawnObjectInfo spawnObject, int classIdx, bool editorMode = false, Material overrideMaterial = null, bool isRootObject = true)
	{
		if (!jointHelper)
		{
			jointHelper = new GameObject();
		}
		

		// A recursive call for an id already on the stack returns null before pushing, so the
		// caller's child loop skips that child.
		if (this.mObjectSpawnStack.Contains(spawnObject.id))
		{
			Debug.LogError("Failed to spawn " + spawnObject.id + "(cyclical dependency)");
			return null;
		}

		// Every path after this push reaches the single Pop at the end; an early return added
		// below would leave the id on the stack and block later builds of it.
		this.mObjectSpawnStack.Push(spawnObject.id);

		//destroy disabled version if existing
		if (spawnObject.prefab)
		{
			// Destroy is deferred, so the old template lingers until the end of the frame; nulling
			// the reference now makes the rest of the method treat this as a fresh build.
			GameObject.Destroy(spawnObject.prefab);
			spawnObject.prefab = null;
			spawnObject.bFullyConstructed = false;
		}

		GameEventAssetLibrary assetLibrary = GameState.Instance().mAssetLibrary;
		// Base complexity weight: 1 for a normal object, 0.5 without collision, 0 for the "empty"
		// primitive, which wins even when noCollision is also set.
		float complexityAccumulation = 1.0f;
		if (spawnObject.primitiveID == "empty")
		{
			complexityAccumulation = 0.0f;
		}
		else if (spawnObject.noCollision)
		{
			complexityAccumulation = 0.5f;
		}
		SpawnObjectScriptBase rootSpawnableScript = null;

		

		// With no primitive id, prefab is already null here, so all later steps are skipped and
		// the method returns null.
		if (spawnObject.primitiveID != String.Empty)
		{
			Quaternion objectRotation = Quaternion.Euler(spawnObject.rotation.ToVector());

			GameObject primitive = assetLibrary.FindGameObject(spawnObject.primitiveID);
			if (primitive)
			{
				// The primitive's own rotation is applied first and the serialized Euler rotation
				// second, so the latter turns the object in the primitive's local frame.
				spawnObject.prefab = (GameObject)GameObject.Instantiate(primitive, spawnObject.offset.ToVector(), primitive.transform.rotation *  objectRotation);
				spawnObject.prefab.name = spawnObject.id + "_SpawnTemplate";

				spawnObject.prefab.tag = WorldSpawnManager.TAG_BUILDINGS;

				{
					Vector3 serializedScale = spawnObject.scale.ToVector();
					Vector3 primScale = primitive.transform.localScale;
					
					// Only the root's collider is removed here, and immediately, so that it is
					// gone before the scale check; colliders deeper in the hierarchy are removed
					// further down.
					if (!editorMode && spawnObject.noCollision && spawnObject.prefab.GetComponent<Collider>())
					{
						GameObject.DestroyImmediate(spawnObject.prefab.GetComponent<Collider>());
					}

					// Component-wise product: serialized (2, 1, 0.5) on a primitive scaled (1, 3,
					// 2) gives (2, 3, 1).
					Vector3 finalScale = new Vector3(serializedScale.x * primScale.x, serializedScale.y * primScale.y, serializedScale.z * primScale.z);
					bool isScaleValid = false;
					// Non-colliding objects accept any scale; colliding ones need every axis above
					// 0.01, so (2, 3, 0) or any negative axis is rejected and the primitive's own
					// scale stays.
					if (spawnObject.noCollision || ((finalScale.magnitude > 0.01f) && (finalScale.x > 0.01f) && (finalScale.y > 0.01f) && (finalScale.z > 0.01f)))
					{
						isScaleValid = true;
					}
					
					if (isScaleValid)
					{
						spawnObject.prefab.transform.localScale = finalScale;
						// Vector3 inequality is approximate, so this warns only when the transform
						// clearly did not take the requested scale.
						if (spawnObject.prefab.transform.localScale != finalScale)
						{
							Debug.LogWarning("Problem setting scale for object: " + finalScale);
						}
					}
					else
					{
						Debug.LogWarning("scale for object set to invalid value: " + spawnObject.id + ". Scale: " + finalScale + ". Colliding objects need to have scale of at least 0.05 for x,y,z values.");
					}
				}

				// The material is looked up lazily and put on every renderer in the hierarchy; an
				// override material passed in takes precedence, and a missing material is logged
				// unless its id is "default".
				if(spawnObject.material.id != null && spawnObject.material.id != String.Empty)
				{
					//if for some reason it didn't get loaded in our local material database, load it.
					if (spawnObject.material.material == null)
					{
						spawnObject.material.material = assetLibrary.FindMaterial(spawnObject.material.id);
					}
					
					Material material = (overrideMaterial != null) ? overrideMaterial : spawnObject.material.material;
					if(material)
					{
						Renderer[] renderers = spawnObject.prefab.GetComponentsInChildren<Renderer>();
						for (int i = 0; i < renderers.Length; ++i)
						{
							renderers[i].material = material;
						}
					}
					else if (spawnObject.material.id != "default")
					{
						Debug.Log ("Couldn't find material: " + spawnObject.material.id);
					}
				}

				// Outside editor mode, children tagged EditorOnly are removed; the walk runs
				// backwards and detaches each one first so it leaves the hierarchy at once even
				// though Destroy is deferred in play mode.
				if (!editorMode)
				{
					Transform[] editorOnlyKids = spawnObject.prefab.GetComponentsInChildren<Transform>();
					for (int i = editorOnlyKids.Length - 1; i >= 0; --i)
					{
						Transform child = editorOnlyKids[i];
						if (child && child.gameObject.CompareTag("EditorOnly"))
						{
							child.parent = null;
							if (Application.isPlaying)
							{
								GameObject.Destroy(child.gameObject);
							}	
							else
							{
								GameObject.DestroyImmediate(child.gameObject);
							}
						}
					}
				}
				
				// The root always ends up with a SpawnObjectScriptBase, which records the
				// definition's index.
				rootSpawnableScript = spawnObject.prefab.GetComponent<SpawnObjectScriptBase>();
				if (!rootSpawnableScript)
				{
					rootSpawnableScript = spawnObject.prefab.AddComponent<SpawnObjectScriptBase>();
				}
				
				if (rootSpawnableScript != null)
				{
					rootSpawnableScript.classIdx = classIdx;
					
					//pretty hacky, but init the primitive data with the script's default and give it to the SpawnInfo so we have it
					//in the case of children with unique primitive data but same primitive asset. Hacky because scriptable primitives
					//should really be reeemplemnted system wide as a C# script with no AddComponent() call
					if (spawnObject.primitiveData == null)
					{
						spawnObject.primitiveData = rootSpawnableScript.GetPrimitiveData();
					}
					else
					{
						rootSpawnableScript.SetPrimitiveData(spawnObject.primitiveData);
						rootSpawnableScript.DataChanged();
					}
				}
			}
			else
			{
				Debug.Log("Couldn't find primitive with id " + spawnObject.primitiveID + " when spawning object:" + spawnObject.id);
			}
		}
		else
		{
			Debug.LogError("Error: no primitive specified for spawn object!");
		}

		// Having a game event makes the object dynamic; each successfully built child can also
		// make it dynamic below.
		spawnObject.isDynamic = (spawnObject.GameEventName != String.Empty);
		bool allChildrenStatic = true;

		if (spawnObject.prefab)
		{
			// Slot i mirrors childrenSpawnInfos[i], and ResetSpawnObject relies on that alignment;
			// slots for children that fail to build stay null.
			rootSpawnableScript.childSpawnables = new SpawnObjectScriptBase[spawnObject.childrenSpawnInfos.Count];

			for(int i = 0; i<spawnObject.childrenSpawnInfos.Count; i++)
			{
				SpawnObjectChild childInfo = spawnObject.childrenSpawnInfos[i];
				SpawnObjectInfo childSpawnInfo = null;
				int classIdx1;
				if(this.GetSpawnObjectInfo(childInfo.id, out childSpawnInfo, out classIdx1))
				{
					// Only direct self-reference is caught here; longer cycles go through the
					// spawn stack check at the top.
					if(childSpawnInfo.id == spawnObject.id)
					{
						Debug.LogWarning("failed to spawn child because it had the same id as parent!");
					}
					else
					{
						childInfo.childLink = childSpawnInfo;

						//make sure child asset is constructed
						if (childSpawnInfo.prefab == null)
						{
							// Child templates are built as non-root; a failed child is skipped,
							// adding no complexity and leaving its slot empty.
							if (ConstructSpawnObjectPrefab(childSpawnInfo, classIdx1, editorMode, null, false) == null)
							{	
								Debug.Log("Couldn't spawn child object with id" + childInfo.id + " when constructing " + spawnObject.id);
								continue;
							}
						}
						
						complexityAccumulation += childInfo.childLink.complexity;
						spawnObject.isDynamic = spawnObject.isDynamic || childInfo.childLink.isDynamic;
						// The parent stays combinable only while every child is itself combinable
						// and static.
						allChildrenStatic = allChildrenStatic && childInfo.childLink.combineChildren && !(childInfo.childLink.isDynamic);

						//instantiate child instance into this object's local cooridnate space
						GameObject childInstance = (GameObject)GameObject.Instantiate(childSpawnInfo.prefab);
						childInstance.name = childInfo.childLink.id;
						childInfo.localPrefabInstance = childInstance;

						//ensure child behaviors are linked in ancestor objects for easy instantiation later on.
						rootSpawnableScript.childSpawnables[i] = childInstance.GetComponent<SpawnObjectScriptBase>();

						// The shared helper is posed at the child's placement inside the parent;
						// the copy is laid out in the helper's space with the child template's own
						// rotation, scale and offset, then moved under the parent keeping its
						// world pose, so both transforms compose. The helper is detached
						// afterwards.
						jointHelper.transform.parent = spawnObject.prefab.transform;
						jointHelper.transform.localPosition = childInfo.localPosition.ToVector();
						jointHelper.transform.localScale = childInfo.localScale.ToVector();
						jointHelper.transform.localRotation = Quaternion.Euler(childInfo.localRotation.ToVector());

						childInstance.transform.parent = jointHelper.transform;
						childInstance.transform.localRotation = childSpawnInfo.prefab.transform.localRotation;
						childInstance.transform.localScale = childSpawnInfo.prefab.transform.localScale;
						childInstance.transform.localPosition = childSpawnInfo.offset.ToVector();

						childInstance.transform.parent = spawnObject.prefab.transform;
						jointHelper.transform.parent = null;

						//deactivated child version is ready to go. Activate.
						childInstance.SetActive(true);
					}
				}
				else
				{
					Debug.Log("Error: couldn't find child object with id: " + childInfo.id + "when constructing " + spawnObject.id);
				}
			}
		}

		if (spawnObject.prefab)
		{
			//if no child is dynamic, check if any of the components from out template actually are.
			//some components -  like the primitive - could not know whether they're dynamic or not
			//because they're instantiated from a resource load.
			if(!spawnObject.isDynamic)
			{
				// Catches dynamic behaviour that child flags cannot report: a script that says it
				// is dynamic, trails, particle renderers or a random powerup spawner anywhere in
				// the hierarchy.
				SpawnObjectScriptBase primScript = spawnObject.prefab.GetComponentInChildren<SpawnObjectScriptBase>();
				bool isDynamic = (primScript != null && primScript.IsDynamic());
				isDynamic = isDynamic || spawnObject.prefab.GetComponentInChildren<TrailRenderer>() != null;	//if it's a trail, it is definitely animating, can't come from assets
				isDynamic = isDynamic || spawnObject.prefab.GetComponentInChildren<ParticleSystemRenderer>() != null;
				isDynamic = isDynamic || spawnObject.prefab.GetComponentInChildren<Powerup_RandomSpawner>() != null;

				spawnObject.isDynamic = spawnObject.isDynamic || isDynamic;
				allChildrenStatic = allChildrenStatic && !isDynamic;
			}

			// A leaf with no children stays combinable unless it is dynamic itself; a Halo
			// component on the root always turns combining off.
			spawnObject.combineChildren = allChildrenStatic;
			bool containsParticles = spawnObject.prefab.GetComponent("Halo") != null;
			if(containsParticles)
			{
				spawnObject.combineChildren = false;
			}

			// Colliders on inactive children are removed too, because of the includeInactive
			// argument.
			if(spawnObject.noCollision && !editorMode)
			{
				Collider[] colliders = spawnObject.prefab.GetComponentsInChildren<Collider>(true);
				for(int i = colliders.Length-1; i>=0; --i)
				{
					GameObject.DestroyImmediate(colliders[i]);
				}
			}

			// When the override flag is set and the material loaded, every renderer, including
			// those on attached children, gets the parent's material.
			if (spawnObject.mMaterialOverrideChildren && spawnObject.material.material)
			{
				Renderer[] renderers = spawnObject.prefab.GetComponentsInChildren<Renderer>(true);
				foreach(Renderer r in renderers)
				{
					r.material = spawnObject.material.material;
				}
			}

			//if this is a line object we do NOT want to bake any scale into the mesh!
			if (spawnObject.prefab.GetComponentInChildren<LineRenderer>() == null && spawnObject.prefab.GetComponentInChildren<TextMesh>() == null)
			{
				// Bakes scale into vertices down the whole hierarchy, leaving each localScale at
				// one; CombineObjectMeshes depends on that.
				WorldDefinition.BakeObjectScale(spawnObject.prefab);
			}

			// A game event adds 0.1 without collision or 0.2 with it.
			if(spawnObject.GameEventName != String.Empty)
			{
				if(spawnObject.noCollision)
				{
					complexityAccumulation += 0.1f;
				}
				else
				{
					complexityAccumulation += 0.2f;
				}
			}

			// Static combinable objects cost a tenth: a root of 1.0 with two children of 0.5 each
			// sums to 2.0 and ends up 0.2.
			if(!spawnObject.isDynamic && spawnObject.combineChildren)
			{
				complexityAccumulation *= 0.1f;
			}

			// Meshes are merged only outside editor mode and only when there are child transforms
			// to merge.
			if(!editorMode && spawnObject.combineChildren && spawnObject.prefab.transform.childCount > 0)
			{
				WorldDefinition.CombineObjectMeshes(spawnObject.prefab, spawnObject, false);
			}
	
			spawnObject.complexity = complexityAccumulation;
			spawnObject.bFullyConstructed = true;

			// Colliding templates get a Rigidbody that is kinematic and ignores collisions;
			// non-colliding ones only have an existing body set up that way.
			Rigidbody body = spawnObject.prefab.GetComponent<Rigidbody>();
			if(body == null && !spawnObject.noCollision)
			{
				body = spawnObject.prefab.AddComponent<Rigidbody>();
			}
			if (body)
			{
				body.isKinematic = true;
				body.detectCollisions = false;
			}
			
			SpawnObjectScriptBase script = spawnObject.prefab.GetComponent<SpawnObjectScriptBase>();
			if(script == null)
			{
				script = spawnObject.prefab.AddComponent<SpawnObjectScriptBase>();
			}
			script.SetupSpawnable();

			script.bIsDynamic = spawnObject.isDynamic;
			script.complexity = spawnObject.complexity;
			script.bCombineChildren = spawnObject.combineChildren;
			// Templates are parked off-screen in a row, one per index: classIdx 3 goes to (-1000,
			// 0, 3000).
			spawnObject.prefab.transform.position = new Vector3(-1000f, 0f, 1000*classIdx);
		}
		else
		{
			Debug.Log("Error trying to construct Spawnable with id: " + spawnObject.id);
		}

		this.mObjectSpawnStack.Pop();

		return spawnObject.prefab;
	}

	/// <summary>
	/// Merges every MeshRenderer under masterObj into one mesh per material, with colliding
	/// geometry on the root and non-colliding geometry under a "NonColliding" child, destroys the
	/// source objects, and drops the child records since they are now part of the mesh. Always
	/// returns true; position is left at the origin and only rotation is restored.
	/// </summary>
	public static bool CombineObjectMeshes(GameObject masterObj, SpawnObjectInfo spawnInfo, bool setupReflectedGeometry)
	{
		// Clear our dictionaries.
		// It usually doesn't matter because we clear the list afterwards, but don't want
		// to end up with a number of null value materials and box Unity.
		perMatListColliding.Clear();
		perMatListNonColliding.Clear();

		SpawnObjectScriptBase script = masterObj.GetComponent<SpawnObjectScriptBase>();
	
		//first accumulate meshes into same-material lists!
		//this will produce fewer drawn objects, and ideally result in
		//less siginificant optimization work e.g. when combining more complicated
		//assets with more varied materials, meshes...
		MeshRenderer[] renderers = masterObj.GetComponentsInChildren<MeshRenderer>();
		for(int i = 0; i<renderers.Length; i++)
		{
			MeshRenderer curRenderer = renderers[i];
			if (curRenderer.sharedMaterial == null) { continue; }
			Material material = curRenderer.sharedMaterial;
			// Collision is judged by a Collider on the renderer's own GameObject, not on a parent.
			Dictionary<Material, List<MeshRenderer>> matListCollision = curRenderer.gameObject.GetComponent<Collider>() != null ? perMatListColliding : perMatListNonColliding;
			List<MeshRenderer> curMatList = null;
			if (!matListCollision.TryGetValue(material, out curMatList))
			{
				curMatList = new List<MeshRenderer>(75);
				matListCollision.Add(material, curMatList);
			}
			curMatList.Add(curRenderer);
		}
		
		//moving this offscreen and unRotated
		//because GetBounds() does a local to world operation.
		//this gets the bounds, and collision mesh in the same orientation
		Quaternion originalRotation = masterObj.transform.rotation;
		// With the root at the origin, unrotated, and its scale already baked to one, each
		// renderer's localToWorldMatrix is its pose relative to the root, which is what the
		// combine step uses.
		masterObj.transform.rotation = Quaternion.identity;			//it's just how GetBounds works. rotations mess up our bounds calculations.
		masterObj.transform.position = Vector3.zero;
		CombineMeshes_PerMatList(masterObj, perMatListColliding, true, spawnInfo, setupReflectedGeometry);

		// The non-colliding group gets its own child object only when it has entries, so a fully
		// colliding hierarchy adds none.
		if (perMatListNonColliding.Count > 0)
		{
			GameObject nonCollisionObject = new GameObject("NonColliding");
			nonCollisionObject.transform.parent = masterObj.transform;
			CombineMeshes_PerMatList(nonCollisionObject, perMatListNonColliding, false, spawnInfo, setupReflectedGeometry);
		}
		
		// Removes the source objects tagged during combining; the root is skipped even if tagged,
		// and each one is detached before a possibly deferred Destroy.
		Renderer[] deletableRenderers = masterObj.GetComponentsInChildren<Renderer>();
		for(int i = deletableRenderers.Length-1; i>=0; --i)
		{
			if(deletableRenderers[i].gameObject != masterObj && deletableRenderers[i].gameObject.CompareTag(WorldSpawnManager.TAG_DELETE_ME))
			{
				deletableRenderers[i].gameObject.transform.parent = null;
				if (Application.isPlaying)
				{
					GameObject.Destroy(deletableRenderers[i].gameObject);
				}
				else
				{
					GameObject.DestroyImmediate(deletableRenderers[i].gameObject);
				}
			}
		}
		masterObj.transform.rotation = originalRotation;
	
		// Children now exist only inside the merged mesh, so ResetSpawnObject finds no child
		// records to realign on this definition.
		spawnInfo.childrenSpawnInfos.Clear();
	
		if(script)
		{
			script.childSpawnables = new SpawnObjectScriptBase[0];
		}
		
		return true;
	}

	/// <summary>
	/// Builds one combined mesh per material; with a single material it goes onto masterObject
	/// itself, otherwise onto a new child named after the master and the material.
	/// </summary>
	private static void CombineMeshes_PerMatList(GameObject masterObject, Dictionary<Material, List<MeshRenderer>> perMatList, bool setupCollider, SpawnObjectInfo spawnInfo, bool setupReflectedGeometry)
	{
		// Create Combined meshes with one per type
		Transform masterTransform = masterObject.transform;
		foreach (KeyValuePair<Material, List<MeshRenderer>> matList in perMatList)
		{
			Material curMat = matList.Key;
			
			//for this material create a meshrenderer that combines all the children that use it!
			GameObject curObj = null;
			if(perMatList.Count == 1)
			{
				curObj = masterObject;
			}
			else
			{
				curObj = new GameObject();
				curObj.transform.parent = masterTransform;
				curObj.transform.localPosition = Vector3.zero;
				curObj.name = "SubObject_" + masterObject.name + "_" + curMat.name;
			}
			
			List<MeshRenderer> combinableRenderers = matList.Value;

			// Entries for renderers without a MeshFilter stay at their default, with no mesh.
			CombineInstance[] combinedMeshes = new CombineInstance[combinableRenderers.Count];
			for (int i = 0; i < combinableRenderers.Count; ++i)
			{
				if (combinableRenderers[i] != null && combinableRenderers[i].gameObject)
				{
					MeshFilter filter = combinableRenderers[i].gameObject.GetComponent<MeshFilter>();
					if (filter)
					{
						combinedMeshes[i].mesh = filter.sharedMesh;
						
						//instancing will get confused if we transform all vertices!
						combinedMeshes[i].transform = filter.transform.localToWorldMatrix;
					}
					else
					{
						Debug.LogWarning("Warning: no mesh filter found on object that had a mesh renderer! Spawnable ID: " + spawnInfo.id);
					}
				}
				else
				{
					Debug.LogWarning("Couldn't find renderer or game Object for: " + masterObject.name);
				}
			}
			
			MeshRenderer curRenderer = curObj.GetComponent<MeshRenderer>();
			if(!curRenderer)
			{
				curRenderer = curObj.AddComponent<MeshRenderer>();
			}
			
			Transform curTransform = curObj.transform;
			MeshFilter curFilter = curObj.GetComponent<MeshFilter>();
			if (!curFilter)
			{
				curFilter = curObj.AddComponent<MeshFilter>();
			}
			// A fresh Mesh is assigned each time; mergeSubMeshes true yields a single submesh
			// drawn with the one material.
			curFilter.mesh = new Mesh();
			
			curFilter.mesh.CombineMeshes(combinedMeshes,true);
			curFilter.mesh.RecalculateBounds();
			
			// Add material
			curRenderer.material = curMat;

			// When reflected geometry is requested, the asset library's water-clipped variant of
			// the material replaces it if one exists.
			if (setupReflectedGeometry)
			{
				GameEventAssetLibrary lib = GameState.Instance().mAssetLibrary;
				Material clippedMaterial = lib.FindWaterClippedMaterial(curMat);
				if (clippedMaterial)
				{
					curRenderer.material = clippedMaterial;
				}
			}

			if (setupCollider)
			{
				MeshCollider curCollider = curObj.GetComponent<MeshCollider>();
				if(!curCollider)
				{
					curCollider = curObj.AddComponent<MeshCollider>();
				}
				// A single source mesh gets a convex collider; a merge of several gets a concave
				// one.
				if(combinableRenderers.Count == 1)
				{
					curCollider.convex = true;
				}
				else
				{
					curCollider.convex = false;
				}
				curCollider.sharedMesh = null;
				curCollider.sharedMesh = curFilter.mesh;
			}
			
			// Sources are only tagged here; CombineObjectMeshes destroys them after both groups
			// are merged. masterObject is never tagged because it may now hold the result.
			for(int j = combinableRenderers.Count-1; j>=0; --j)
			{
				if(combinableRenderers[j] != null && combinableRenderers[j].gameObject != masterObject)
				{
					combinableRenderers[j].gameObject.tag = WorldSpawnManager.TAG_DELETE_ME;
				}
			}
			curObj.layer = GameState.LAYER_BUILDINGS;
			curObj.tag = WorldSpawnManager.TAG_BUILDINGS;
			
			// A copy flipped on Y is added as a child for reflections, with its collider removed
			// so only the original collides.
			if (setupReflectedGeometry)
			{
				GameObject mirroredObject = GameObject.Instantiate(curObj) as GameObject;
				mirroredObject.transform.parent = curObj.transform;
				Vector3 mirroredScale = mirroredObject.transform.localScale;
				mirroredScale.y *= -1.0f;
				mirroredObject.transform.localScale = mirroredScale;
				Collider mirroredCollider = mirroredObject.GetComponent<Collider>();
				if (mirroredCollider)
				{
					GameObject.DestroyImmediate(mirroredCollider);
				}
			}
		}
	}

	/// <summary>
	/// Maps a point from aOld's local space into aNew's local space by way of world space.
	/// </summary>
	private static Vector3 Bake(Transform aOld, Transform aNew, Vector3 aPos)
	{
		var world = aOld.TransformPoint(aPos);
		return aNew.InverseTransformPoint(world);
	}

	/// <summary>
	/// Created on first use under the persistent object root and reused by every bake call.
	/// </summary>
	private static GameObject bakeHelper = null;

	//assumes bakeObject has a valid mesh attached!
	public static void BakeObjectScale(GameObject obj)
	{
		Collider col = obj.GetComponent<Collider>();
		bool reactivateCollider = false;
		if(col && col.enabled)
		{
			reactivateCollider = true;
			col.enabled = false;		//must disable collider, Unity has error with getting verts. in collider and in mesh filter when both are present.
		}
		if(!WorldDefinition.bakeHelper)
		{
			WorldDefinition.bakeHelper = new GameObject("BakeHelper");
			WorldDefinition.bakeHelper.transform.parent = GameState.Instance().persistentObjectRoot;
		}
		
		//do for all children too!
		for(int c = 0; c<obj.transform.childCount; c++)
		{
			BakeObjectScale(obj.transform.GetChild(c).gameObject);
		}

		MeshFilter mf = obj.GetComponent <MeshFilter>();
		Transform curTransform = obj.transform;

		GameObject childHelper = new GameObject(obj.name);
		childHelper.transform.position = obj.transform.position;
		childHelper.transform.rotation = obj.transform.rotation;
		// Skipped when there is no mesh filter or the scale is already exactly one; position,
		// rotation and scale are still normalised below.
		if(mf != null && curTransform.lossyScale != Vector3.one)
		{
			Mesh mesh = null;
			// In play mode mf.mesh returns a per-object copy, so the shared asset is left
			// unchanged; in edit mode the shared mesh itself is rewritten.
			if (Application.isPlaying)
			{
				mesh = mf.mesh;
			}
			else
			{
				mesh = mf.sharedMesh;
			}
			Vector3[] verts = mesh.vertices;
			for (int i=0;i<verts.Length;i++)
			{
				verts[i] = Bake(obj.transform, childHelper.transform, verts[i]);
			}
			mesh.vertices = verts;
			mesh.RecalculateBounds ();

			// A mesh collider is pointed at the rewritten mesh so collision matches the new
			// vertices.
			MeshCollider collider = obj.GetComponent<MeshCollider>();
			if(collider)
			{
				collider.sharedMesh = mesh;		
			}
		}

		if (reactivateCollider) { col.enabled = true; }
		
		if(obj.transform.parent)
		{
			WorldDefinition.bakeHelper.transform.position = obj.transform.parent.position;
			WorldDefinition.bakeHelper.transform.rotation = obj.transform.parent.rotation;
			childHelper.transform.parent = bakeHelper.transform;
			
			obj.transform.localPosition = childHelper.transform.localPosition;
			obj.transform.localRotation = childHelper.transform.localRotation;
			childHelper.transform.parent = null;
		}

		// Edit mode needs immediate destruction; play mode uses the deferred form.
		if (Application.isEditor && !Application.isPlaying)
		{
			GameObject.DestroyImmediate(childHelper);
		}
		else
		{
			GameObject.Destroy(childHelper);
		}
		
		obj.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Realigns a live instance's children with the template's child layout. Static definitions
	/// return at once because their instances never change. Slot i of liveObject.childSpawnables
	/// must line up with childrenSpawnInfos[i].
	/// </summary>
	public void ResetSpawnObject(SpawnObjectScriptBase liveObject, SpawnObjectInfo objectDefinition)
	{
		if(!objectDefinition.isDynamic)
		{
			return;		//nothing will change!
		}
		
		for(int i = 0; i<objectDefinition.childrenSpawnInfos.Count; i++)
		{
			SpawnObjectChild childInfo = objectDefinition.childrenSpawnInfos[i];
			if(childInfo.localPrefabInstance)
			{
				Transform childLocalPrefabInstance = childInfo.localPrefabInstance.transform;

				//see if our live object already has a child object
				SpawnObjectScriptBase childLiveObj = liveObject.childSpawnables[i];
				// A slot counts as valid only if it holds an object still parented directly to
				// this live instance; otherwise a replacement is fetched.
				Transform childLiveObjTransform = (childLiveObj && childLiveObj.myTransform.parent == liveObject.myTransform ? childLiveObj.myTransform : null);

				if(childLiveObj && childLiveObjTransform)
				{
					//managed to get object at this transform path, update it with new local offsets
					childLiveObjTransform.localPosition = childLocalPrefabInstance.localPosition;
					childLiveObjTransform.localRotation = childLocalPrefabInstance.localRotation;
					
					//set its ids recursively
					ResetSpawnObject(childLiveObj, childInfo.childLink);
				}
				else
				{
					//couldn't get the child, it must have been invalid, get a new one from spawn manager & initialize it 
					int index = this.GetSpawnObjectIndex(childInfo.childLink.id);
					SpawnObjectScriptBase newChild = GameState.Instance().spawnManager.GetBuildingFromBucket(index, Vector3.zero, Quaternion.identity, false);
					childLiveObjTransform = newChild.myTransform;
					childLiveObjTransform.parent = liveObject.myTransform;

					//setup buildings so they fit with their structure
					childLiveObjTransform.localPosition = childLocalPrefabInstance.localPosition;
					childLiveObjTransform.localRotation = childLocalPrefabInstance.localRotation;

					liveObject.childSpawnables[i] = newChild;
				}
			}
			else
			{
				Debug.LogWarning("Couldn't find LocalPrefabInstance for " + objectDefinition.id);
			}
		}
	}

	/// <summary>
	/// Destroys every built template, marks its definition as not constructed, and destroys the
	/// local child copies recorded for it; definitions without a template are left as they are.
	/// </summary>
	public void Cleanup()
	{
		foreach (SpawnObjectInfo info in this.ObjectDefinitions)
		{
			if (info != null && info.prefab)
			{
				UnityEngine.Object.Destroy(info.prefab);
				info.prefab = null;
				info.bFullyConstructed = false;
					
				//destroy local child instances too
				for(int i = 0; i<info.childrenSpawnInfos.Count; i++)
				{
					if(info.childrenSpawnInfos[i].localPrefabInstance)
					{
						UnityEngine.Object.Destroy(info.childrenSpawnInfos[i].localPrefabInstance);
						info.childrenSpawnInfos[i].localPrefabInstance = null;
					}
				}		
			}	
		}
	}
}
