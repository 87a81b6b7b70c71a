/*
 * Exercises WorldDefinition, which turns SpawnObjectInfo definitions into template GameObjects
 * built from primitives in the asset library, along with the asset library lookups and XML save
 * and load. Def builds a cube definition whose children refer to other definitions by id, and
 * World installs those definitions as the game's current worldDef. The tests check child placement
 * at joints, merging static children into one mesh, error and scale handling, lookup by id,
 * loading prebuilt templates from resources, resetting live spawned objects and cleanup. They also
 * cover the material lookups and an XmlSerializer round trip of a world with its event sequences.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class WorldTests
{
	internal static SpawnObjectInfo Def(string id, string ev = "", params string[] kids)
	{
		SpawnObjectInfo d = new SpawnObjectInfo { id = id, primitiveID = "cube", GameEventName = ev };
		foreach (string k in kids) d.childrenSpawnInfos.Add(new SpawnObjectChild { id = k });
		return d;
	}

	internal static WorldDefinition World(Scene s, params SpawnObjectInfo[] defs)
	{
		s.game.worldDef = new WorldDefinition();
		s.game.worldDef.ObjectDefinitions.AddRange(defs);
		return s.game.worldDef;
	}

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	[Fact]
	public void TemplateBuildsChildrenAtTheirJoint()
	{
		Scene s = TestGame.Start();
		// An EditorOnly child is attached to the cube primitive; the template is later expected to
		// have just one child, so this object is not copied into it.
		new GameObject("gizmo") { tag = "EditorOnly" }.transform.parent = s.assets.FindGameObject("cube").transform;
		SpawnObjectInfo box = Def("box", "ev"), tower = Def("tower", "", "box");
		box.material = new MaterialRef("red", null);
		box.offset = new Vector3Serialized(1, 0, 0);
		box.scale = new Vector3Serialized(2, 3, 4);
		tower.childrenSpawnInfos[0].localPosition = new Vector3Serialized(0, 10, 0);
		tower.childrenSpawnInfos[0].localRotation = new Vector3Serialized(0, 90, 0);
		GameObject t = World(s, tower, box).ConstructSpawnObjectPrefab(tower, 0);

		Assert.Equal("Buildings", t.tag);
		Assert.Equal(V(-1000, 0, 0), t.transform.position);
		// The tower's template sits at (-1000, 0, 0) and the box's, built as its dependency, at
		// (-1000, 0, 1000).
		Assert.Equal(V(-1000, 0, 1000), box.prefab.transform.position);
		Transform child = t.transform.Find("box");
		Assert.Equal(1, t.transform.childCount);
		// The child's offset is rotated by the joint: a 90° turn about y maps (1, 0, 0) to (0, 0,
		// -1), and adding the joint (0, 10, 0) gives (0, 10, -1).
		Assert.Equal(V(0, 10, -1), child.localPosition);
		Assert.Equal("red", child.GetComponent<Renderer>().sharedMaterial.name);
		// Scale is baked into the mesh: the cube's half-extent of 0.5 times (2, 3, 4) gives a max
		// corner of (1, 1.5, 2).
		Assert.Equal(V(1, 1.5f, 2), box.prefab.GetComponent<MeshFilter>().sharedMesh.bounds.max);
		Assert.Equal(2.2f, tower.complexity, 4);
		// The box carries the event ev, and the tower is expected to be dynamic and not combined,
		// with a kinematic body that does not detect collisions.
		Assert.True(tower.isDynamic && !tower.combineChildren);
		SpawnObjectScriptBase script = t.GetComponent<SpawnObjectScriptBase>();
		Assert.True(script.bIsDynamic && script.complexity == tower.complexity && script.childSpawnables[0] == child.GetComponent<SpawnObjectScriptBase>());
		Rigidbody body = t.GetComponent<Rigidbody>();
		Assert.True(body.isKinematic && !body.detectCollisions);
	}

	[Fact]
	public void StaticChildrenMergeIntoTheTemplateMesh()
	{
		Scene s = TestGame.Start();
		SpawnObjectInfo part = Def("part"), block = Def("block", "", "part", "part");
		part.noCollision = true;
		part.scale = new Vector3Serialized(2, 2, 2);
		block.childrenSpawnInfos[0].localPosition = new Vector3Serialized(0, 5, 0);
		block.childrenSpawnInfos[1].localPosition = new Vector3Serialized(0, -5, 0);
		GameObject b = World(s, part, block).ConstructSpawnObjectPrefab(block, 1);

		Mesh merged = b.transform.Find("NonColliding").GetComponent<MeshFilter>().sharedMesh;
		// Two scaled copies at y ±5 with half-extent 1 give bounds from (-1, -6, -1) to (1, 6, 1).
		Assert.Equal(16, merged.vertices.Length);
		Assert.Equal(V(-1, -6, -1), merged.bounds.min);
		Assert.Equal(V(1, 6, 1), merged.bounds.max);
		// After merging, the definition's child list is emptied, and the only remaining child is
		// the NonColliding mesh holder, because the parts have noCollision.
		Assert.True(b.transform.childCount == 1 && block.childrenSpawnInfos.Count == 0);
		Assert.True(b.GetComponent<MeshCollider>().convex);
		Assert.True(block.combineChildren && !block.isDynamic);
		Assert.Equal(0.05f, part.complexity, 4);
		Assert.Equal(0.11f, block.complexity, 4);
		// A noCollision part gets neither a collider nor a rigidbody.
		Assert.True(part.prefab.GetComponent<Collider>() == null && part.prefab.GetComponent<Rigidbody>() == null);
	}

	[Fact]
	public void ConstructionErrorPathsAndScaleRules()
	{
		Scene s = TestGame.Start();
		SpawnObjectInfo x0 = Def("x"), x1 = Def("x", "", "y"), y = Def("y", "", "x"), flat = Def("flat"), sheet = Def("sheet"), ghost = Def("ghost");
		flat.scale = sheet.scale = new Vector3Serialized(1, 0, 1);
		sheet.noCollision = true;
		ghost.primitiveID = "nothing";
		WorldDefinition w = World(s, x0, x1, y);
		Assert.NotNull(w.ConstructSpawnObjectPrefab(x1, 1));
		// x1 refers to y, and y refers back to id x; a cycle is logged, but a template object is
		// still returned.
		Assert.Contains("Error: Failed to spawn x(cyclical dependency)", Host.log);
		// x0 shares the id x yet is left unbuilt by the failed pass, and building it directly
		// afterwards succeeds.
		Assert.Null(x0.prefab);
		Assert.NotNull(w.ConstructSpawnObjectPrefab(x0, 0));
		Assert.Null(w.ConstructSpawnObjectPrefab(ghost, 3));
		Assert.Contains(Host.log, l => l.StartsWith("Couldn't find primitive with id nothing"));
		w.ConstructSpawnObjectPrefab(flat, 4);
		w.ConstructSpawnObjectPrefab(sheet, 5);
		Assert.Contains(Host.log, l => l.StartsWith("Warning: scale for object set to invalid value: flat"));
		// A zero y scale with collision enabled logs a warning and is treated as 1, so the top
		// vertex is at 0.5; with noCollision the zero is kept and the mesh stays flat.
		Assert.Equal(0.5f, flat.prefab.GetComponent<MeshFilter>().sharedMesh.vertices.Max(v => v.y));
		Assert.All(sheet.prefab.GetComponent<MeshFilter>().sharedMesh.vertices, v => Assert.Equal(0f, v.y, 4));
	}

	[Fact]
	public void LookUpsAndResourceTemplates()
	{
		Scene s = TestGame.Start();
		SpawnObjectInfo a = Def("a"), a2 = Def("a"), b = Def("b");
		WorldDefinition w = World(s, a, a2);
		// With duplicate ids, lookup returns the first match at index 0; a missing id gives null
		// and -1.
		Assert.True(w.GetSpawnObjectInfo("a", out SpawnObjectInfo info, out int idx) && info == a && idx == 0);
		Assert.False(w.GetSpawnObjectInfo("z", out info, out idx));
		Assert.True(info == null && idx == -1 && w.GetSpawnObjectIndex("z") == -1);
		GameObject built = new GameObject("built");
		// Prebuilt templates are loaded from the resource path
		// Optimized/<world>/Prefabs/<id>_SpawnTemplate and stored on the definition.
		Host.RegisterResource("Optimized/W/Prefabs/a_SpawnTemplate", built);
		Assert.Same(built, w.ConstructSpawnObjectAsset("W", a));
		Assert.Same(built, a.prefab);
		Assert.Null(w.ConstructSpawnObjectAsset("W", b));
		Assert.Contains("Error: Could not spawn b_SpawnTemplate", Host.log);
	}

	[Fact]
	public void ResetReusesOrReplacesChildrenAndCleanupDestroys()
	{
		Scene s = TestGame.Start();
		SpawnObjectInfo tower = Def("tower", "", "box"), box = Def("box", "ev");
		tower.childrenSpawnInfos[0].localPosition = new Vector3Serialized(0, 10, 0);
		WorldDefinition w = World(s, tower, box);
		w.ConstructSpawnObjectPrefab(tower, 0);
		SpawnObjectScriptBase live = s.spawnManager.GetBuildingFromBucket(0, Vector3.zero, Quaternion.identity, false);
		SpawnObjectScriptBase kid = live.childSpawnables[0];
		kid.transform.localPosition = Vector3.zero;
		// Resetting reuses a child that is still attached and moves it back to its joint position.
		w.ResetSpawnObject(live, tower);
		Assert.Same(kid, live.childSpawnables[0]);
		Assert.Equal(V(0, 10, 0), kid.transform.localPosition);

		SpawnObjectScriptBase spare = s.spawnManager.GetBuildingFromBucket(1, Vector3.zero, Quaternion.identity, false);
		// A spare box is placed in bucket 1 so that reset has an instance to take once the
		// original child has been detached.
		s.spawnManager.RecycleBuildingIntoBucket(spare, 1, true);
		kid.transform.parent = null;
		w.ResetSpawnObject(live, tower);
		Assert.Same(spare, live.childSpawnables[0]);
		Assert.Same(live.transform, spare.transform.parent);
		Assert.Equal(V(0, 10, 0), spare.transform.localPosition);

		GameObject instance = tower.childrenSpawnInfos[0].localPrefabInstance;
		w.Cleanup();
		// Destroyed objects only compare equal to null after a step, because Unity defers Destroy
		// to the end of the frame.
		Host.Step();
		Assert.True(tower.prefab == null && box.prefab == null && instance == null);
		Assert.Null(GameObject.Find("tower_SpawnTemplate"));
	}

	[Fact]
	public void AssetLibraryLooksUpByIdAndWaterMaterialByReference()
	{
		GameEventAssetLibrary a = TestGame.Start(false).assets;
		Material red = a.FindMaterial("red"), clipped = new Material();
		a.mWaterMaterialReplacements = new[] { new MaterialReplacement { original = red, replacement = clipped } };
		Assert.Same(a.mSpawnables[0].prefab, a.FindGameObject("cube"));
		Assert.Equal(1, a.FindGameObjectIndex("empty"));
		Assert.Equal("OverrideSong", a.FindMusicClip("override").name);
		Assert.Same(red, a.FindMaterialRef("red").material);
		Assert.Same(clipped, a.FindWaterClippedMaterial(red));
		// The water replacement is matched by material reference; a different material with the
		// same name finds nothing.
		Assert.Null(a.FindWaterClippedMaterial(new Material { name = "red" }));
		// Every lookup returns null, or -1 for the index, when the id is unknown.
		Assert.True(a.FindGameObject("x") == null && a.FindGameObjectIndex("x") == -1 && a.FindAudioClip("x") == null
			&& a.FindMusicClip("x") == null && a.FindMaterial("x") == null && a.FindMaterialRef("x") == null);
	}

	[Fact]
	public void WorldFileRoundTripsWithItsEvents()
	{
		WorldDefinition w = new WorldDefinition { worldName = "Round" };
		w.ObjectDefinitions.Add(Def("tower", "seq", "box"));
		w.ObjectDefinitions[0].childrenSpawnInfos[0].eventDelay = 2;
		w.gameEvents.sequences.Add(new GameEventsCollection.Sequence { name = "seq", events = {
			new GE_Delay { delayTime = 3, delayType = GE_Delay.DelayType.PlayerTimeToPass_LessThan },
			new GE_ColorOverride { colorOverride = { mSunColor = new ColorSerialized(1, 2, 3, 4) } },
			new GE_Destroy { objectToDelete = { type = GameObjectType.Player } } } });
		XmlSerializer xml = new XmlSerializer(typeof(WorldDefinition));
		StringWriter file = new StringWriter();
		xml.Serialize(file, w);
		WorldDefinition r = (WorldDefinition)xml.Deserialize(new StringReader(file.ToString()));
		SpawnObjectInfo t = r.ObjectDefinitions[0];
		// The tuple compares world name, object id, primitive, event name, child id and child
		// event delay in one assertion after the XML round trip.
		Assert.Equal(("Round", "tower", "cube", "seq", "box", 2f), (r.worldName, t.id, t.primitiveID, t.GameEventName, t.childrenSpawnInfos[0].id, t.childrenSpawnInfos[0].eventDelay));
		var ev = r.gameEvents.FindSequence("seq");
		// Each event keeps its concrete subclass and settings after deserialization, so the casts
		// succeed and the values match what was written.
		Assert.True(((GE_Delay)ev[0]).delayType == GE_Delay.DelayType.PlayerTimeToPass_LessThan && ((GE_Delay)ev[0]).delayTime == 3);
		Assert.Equal(3, ((GE_ColorOverride)ev[1]).colorOverride.mSunColor.b);
		Assert.Equal(GameObjectType.Player, ((GE_Destroy)ev[2]).objectToDelete.type);
	}
}
