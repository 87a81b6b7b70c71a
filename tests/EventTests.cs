/*
 * Checks the game events and their editors by building a world in which object class i runs event
 * sequence s<i>, spawning an object of that class through the spawn manager, and stepping the Host
 * frame loop to watch the effect on the scene. Setup must run before Get, because Get reads the
 * spawn manager from the scene that Setup stores in s. The last few tests need no world: they
 * reset the Host and drive an event GUI, the XML parser, the performance tester or NotifyOnDestroy
 * directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests
{
	/// <summary>
	/// Draws every listed event's editor on each GUI pass, so that Host.TypeGUI and Host.ClickGUI
	/// can reach the event fields.
	/// </summary>
	class EventGUI : MonoBehaviour { public GameEventBase[] events; void OnGUI() { foreach (GameEventBase e in events) e.OnGUI(); } }
	/// <summary>
	/// Counts Awake calls across all instances, so a test can count how many copies were created
	/// after it resets n.
	/// </summary>
	class Counted : MonoBehaviour { public static int n; void Awake() { n++; } }

	Scene s;

	// Class i runs sequence "s<i>".
	void Setup(params GameEventBase[][] sequences)
	{
		s = TestGame.Start();
		WorldDefinition w = WorldTests.World(s);
		// The definition index, the number given to ConstructSpawnObjectPrefab and the classIdx
		// later passed to Get are all the same i.
		for (int i = 0; i < sequences.Length; i++)
		{
			w.ObjectDefinitions.Add(WorldTests.Def("d" + i, "s" + i));
			w.gameEvents.sequences.Add(new GameEventsCollection.Sequence { name = "s" + i, events = sequences[i].ToList() });
			w.ConstructSpawnObjectPrefab(w.ObjectDefinitions[i], i);
		}
	}

	SpawnObjectScriptBase Get(int classIdx, Vector3 at = default)
	{
		return s.spawnManager.GetBuildingFromBucket(classIdx, at, Quaternion.identity, false);
	}

	SpawnObjectScriptBase Spawn(Vector3 at, params GameEventBase[] events)
	{
		// Builds a world with a single class, so Get(0) spawns the object that runs these events.
		Setup(events);
		return Get(0, at);
	}

	[Fact]
	public void TextShowsTwoSkyMessagesOnTheSource()
	{
		SpawnObjectScriptBase o = Spawn(new Vector3(50, 0, 0), new GE_3DText { text = "Hi", subtext = "there" });
		TextMesh[] texts = o.GetComponentsInChildren<TextMesh>();
		// A text event with a subtext makes two TextMesh children, and both sit at the source's
		// position.
		Assert.Equal(new[] { "Hi", "there" }, texts.Select(t => t.text));
		Assert.All(texts, t => Assert.Equal(new Vector3(50, 0, 0), t.transform.position));
	}

	[Theory]
	[InlineData(40f, 1f)]
	[InlineData(100f, 0.5f)]
	[InlineData(200f, 0f)]
	public void CameraShakesByDistanceToThePlayer(float distance, float reach)
	{
		Spawn(new Vector3(distance, 0, 0), new GE_CameraShake { numShakes = 4, initialDistance = 10, positionExtents = new Vector3Serialized(1, 1, 1) });
		Transform cam = s.mainCamera.transform;
		Vector3 start = cam.localPosition;
		float moved = 0f;
		for (int i = 0; i < 60; i++)
		{
			Host.Step();
			moved = Mathf.Max(moved, (cam.localPosition - start).magnitude);
		}
		// The peak offset over 60 frames must lie in [reach, 1.75 × reach]. At distance 200 reach
		// is 0, so the camera must not move at all, and at 100 it moves half as far as at 40.
		Assert.InRange(moved, reach, reach * 1.75f);
		// After its 4 shakes the camera must be back at its exact start position.
		Assert.Equal(start, cam.localPosition);
	}

	[Fact]
	public void ColorOverrideBlendsInHoldsAndBlendsOut()
	{
		Spawn(Vector3.zero, new GE_ColorOverride { colorOverride = { mOverrideSunColor = true, mSunColor = new ColorSerialized(255, 0, 0, 255), mBlendInTime = 1, mDuration = 1, mBlendOutTime = 1 } });
		float[] greens = new[] { 0.5f, 0f, 0.5f, 1f };
		for (int i = 0; i < greens.Length; i++)
		{
			// Checks are made at 0.5, 1.5, 2.5 and 3.5 s. Green is 0.5 halfway through blend-in, 0
			// (the red override's value) during the hold, 0.5 halfway through blend-out and 1 once
			// the override has ended, compared to 2 decimals.
			Host.Run(i == 0 ? 0.5f : 1f);
			Assert.Equal(greens[i], s.sun.sun.color.g, 2);
		}
	}

	[Theory]
	[InlineData(GE_Delay.DelayType.Seconds, 1f, 0f, 0f)]
	[InlineData(GE_Delay.DelayType.PlayerDistance_X_LessThan, 50f, 100f, 60f)]
	[InlineData(GE_Delay.DelayType.PlayerTimeToPass_LessThan, 2f, 2000f, 1000f)]
	public void DelayHoldsTheNextEvent(GE_Delay.DelayType type, float delay, float objectX, float playerX)
	{
		SpawnObjectScriptBase o = Spawn(new Vector3(objectX, 0, 0), new GE_Delay { delayType = type, delayTime = delay }, new GE_3DText { text = "go" });
		// No case may release the text within 0.6 s. The player is then moved, for example to
		// x=60, which is 40 from an object at 100 and under the limit of 50. A Seconds delay of 1
		// passes after the 1.2 s total.
		Host.Run(0.6f);
		Assert.Null(o.GetComponentInChildren<TextMesh>());
		s.player.transform.position = new Vector3(playerX, 0, 0);
		Host.Run(0.6f);
		Assert.NotNull(o.GetComponentInChildren<TextMesh>());
	}

	static GE_Destroy Kill(GameObjectType type, string name = "")
	{
		return new GE_Destroy { objectToDelete = { type = type, name = name } };
	}

	[Fact]
	public void DestroyRecyclesSpawnedObjectsAndDestroysPlainOnes()
	{
		Setup(new GameEventBase[] { Kill(GameObjectType.EventSource) }, new GameEventBase[] { Kill(GameObjectType.NamedObject, "Target") },
			new GameEventBase[] { Kill(GameObjectType.NamedObject, "Nobody") });
		SpawnObjectScriptBase first = Get(0);
		// Destroying the event source recycles it: it is flagged as recycled and deactivated, and
		// the next Get of class 0 hands back the same instance.
		Assert.True(first.recycled && !first.gameObject.activeSelf);
		Assert.Same(first, Get(0));
		// Target must exist before class 1 spawns, so that its event can find the object by name.
		new GameObject("Target");
		Get(1);
		Assert.Null(GameObject.Find("Target"));
		Get(2);
		// Class 2 names an object that does not exist, so the event only logs this message.
		Assert.Contains("GE_Destroy passed null object", Host.log);
	}

	[Fact]
	public void DropFallsWithGravityToHeightZero()
	{
		SpawnObjectScriptBase o = Spawn(new Vector3(0, 20, 0), new GE_DropObject(), new GE_3DText { text = "landed" });
		Host.Run(1f);
		// Falling from y=20 for one second under gravity near 9.8 gives about 20 − 4.9 ≈ 15.1,
		// which is inside the range. The text event waits until the drop is over.
		Assert.InRange(o.transform.position.y, 14.7f, 15.2f);
		Assert.Null(o.GetComponentInChildren<TextMesh>());
		Host.Run(2f);
		// Three seconds of free fall would go far below 0, so the object must stop at height 0
		// (slightly below is allowed) before the text appears.
		Assert.InRange(o.transform.position.y, -0.5f, 0f);
		Assert.NotNull(o.GetComponentInChildren<TextMesh>());
	}

	[Fact]
	public void EventEditorsShowAndSetTheirFields()
	{
		Host.Reset();
		GE_3DText text = new GE_3DText { text = "Hi" };
		GE_CameraShake shake = new GE_CameraShake();
		GE_ColorOverride color = new GE_ColorOverride();
		GE_Delay delay = new GE_Delay();
		GE_Destroy kill = new GE_Destroy();
		new GameObject("gui").AddComponent<EventGUI>().events = new GameEventBase[] { text, shake, color, delay, kill, new GE_DropObject() };
		Host.TypeGUI("Text:", "Yo");
		Host.TypeGUI("maximum range:", "99");
		// "many" does not parse as a number, so numShakes keeps its value of 1. Later, "soon"
		// likewise leaves the blend-in time at 0.5.
		Host.TypeGUI("Number of shakes", "many");
		Host.ClickGUI("Override Screen Color:");
		Host.ClickGUI("PlayerDistance_X_LessThan");
		Host.ClickGUI("NamedObject");
		// Typed and clicked GUI input takes effect only when a frame runs.
		Host.Step();
		Assert.True(text.text == "Yo" && shake.rangeMax == 99 && shake.numShakes == 1 && color.colorOverride.mOverrideScreenColor
			&& delay.delayType == GE_Delay.DelayType.PlayerDistance_X_LessThan && kill.objectToDelete.type == GameObjectType.NamedObject);
		foreach (string shown in new[] { "Text Parameters", "<Yo>", "Shake Movement Extents X:", "Player Distance Less Than:", "Object To Delete: Name:", "GE_DropObject", "Screen Color: R:" })
			Assert.Contains(shown, Host.guiLog);
		Host.TypeGUI("Screen Color: A:", "128");
		Host.TypeGUI("Blend in time:", "soon");
		Host.Step();
		Assert.Equal(128, color.colorOverride.mScreenColor.a);
		Assert.Equal(0.5f, color.colorOverride.mBlendInTime);
	}

	[Fact]
	public void XmlNodePathsFollowTheParsedTree()
	{
		// Path steps are separated by '>'. Each step is a name followed by the index among the
		// siblings with that name, '@' marks an attribute and '_text' marks text content. A path
		// through a missing element gives null.
		XMLNode root = XMLParser.Parse("<news v=\"2\"><item><title>A</title></item><item><title>B</title></item></news>");
		Assert.Equal("B", root.GetValue("news>0>item>1>title>0>_text"));
		Assert.Equal("2", root.GetValue("news>0>@v"));
		Assert.Equal(2, root.GetNodeList("news>0>item").Count);
		Assert.Same(root.GetNodeList("news>0>item")[0], root.GetNode("news>0>item>0"));
		Assert.Null(root.GetValue("news>0>missing>0>_text"));
	}

	[Fact]
	public void PerformanceButtonsToggleFogAndAddBuildings()
	{
		Host.Reset();
		GameObject building = new GameObject("building");
		building.AddComponent<Counted>();
		new GameObject("tester").AddComponent<PerformanceTester>().buildingPrefabs = new[] { building };
		Host.ClickGUI("Toggle Fog");
		// Each click is applied on the next Step, so fog turns on here and off after the second
		// click.
		Host.Step();
		Assert.True(RenderSettings.fog);
		Host.ClickGUI("Toggle Fog");
		Host.Step();
		Assert.False(RenderSettings.fog);
		// The Awake counter is reset just before the click, so only the 100 new building copies
		// are counted.
		Counted.n = 0;
		Host.ClickGUI("Add 100 Buildings");
		Host.Step();
		Assert.Equal(100, Counted.n);
	}

	[Fact]
	public void NotifyOnDestroyWarnsWithTheParentName()
	{
		Host.Reset();
		GameObject kid = new GameObject("Kid");
		// The parent is set through the setter so the warning can name it. Destroy only queues the
		// removal, so the Step is what runs NotifyOnDestroy.
		kid.transform.parent = new GameObject("Parent").transform;
		kid.AddComponent<NotifyOnDestroy>();
		GameObject.Destroy(kid);
		Host.Step();
		Assert.Contains("Warning: Object destroyed: Kid parent: Parent", Host.log);
	}
}
