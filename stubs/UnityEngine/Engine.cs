// Stand-in for the rest of the Unity engine API that the game calls: time, logging, application,
// resources, input, immediate-mode GUI, audio, and rendering and physics kept as plain data.
// Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 with no setter in this stub; in Unity 0.02 is only the default and scripts
		/// can change it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true in this stub; in Unity it is false in non-development player builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Write(message, ""); }
		public static void LogWarning(object message) { Write(message, "Warning: "); }
		public static void LogError(object message) { Write(message, "Error: "); }

		static void Write(object message, string prefix)
		{
			string line = prefix + message;
			Host.log.Add(line);
			Console.WriteLine(line);
		}
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		/// <summary>
		/// Only sets Host.quitRequested, which ends Host.Run's loop; Unity's Quit shuts the player
		/// down.
		/// </summary>
		public static void Quit() { Host.quitRequested = true; }

		// No browser here: the URL is printed.
		public static void OpenURL(string url)
		{
			Host.openedURLs.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public static class Resources
	{
		// An object the host registered, else a text file under Resources/ next to the assemblies.
		public static Object Load(string path)
		{
			Object found;
			if (Host.resources.TryGetValue(path, out found)) return found;
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			// Any file named path plus some extension comes back as a TextAsset holding its text,
			// and is cached under path, unlike Unity, which loads each asset as its own type.
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				TextAsset asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
				Host.resources[path] = asset;
				return asset;
			}
			return null;
		}
	}

	public class SerializeField : Attribute { }

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds, resumeAt;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum KeyCode
	{
		/// <summary>
		/// Numbered from 0 in the order listed, unlike Unity, whose values follow character codes
		/// (Space is 32, A is 97), so casting between ints and keys gives other keys here.
		/// </summary>
		None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Host.heldKeys.Contains(key); }
	}

	// Immediate-mode GUI: what is drawn goes to Host.guiLog; the host's queued clicks and typed
	// text are answered during the next OnGUI pass.
	public class GUI
	{
		/// <summary>
		/// position is ignored, and the button is handled like a GUILayout button.
		/// </summary>
		public static bool Button(Rect position, string text) { return GUILayout.Button(text); }
	}

	public static class GUILayout
	{
		public static void Label(string text)
		{
			Host.guiLog.Add(text);
			Host.lastLabel = text;
		}

		public static bool Button(string text)
		{
			Host.guiLog.Add("[" + text + "]");
			return Host.clicks.Remove(text);
		}

		public static bool Toggle(bool value, string text)
		{
			Host.guiLog.Add((value ? "[x] " : "[ ] ") + text);
			return Host.clicks.Remove(text) ? !value : value;
		}

		public static string TextField(string text)
		{
			string typed;
			if (Host.lastLabel != null && Host.typed.TryGetValue(Host.lastLabel, out typed))
			{
				Host.typed.Remove(Host.lastLabel);
				text = typed;
			}
			Host.lastLabel = null;
			Host.guiLog.Add("<" + text + ">");
			return text;
		}

		/// <summary>
		/// Both do nothing in this stub, whereas Unity opens and closes a horizontal layout group.
		/// </summary>
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color ambientLight = Color.black;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float startTime;

		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public int priority = 128;
		public bool ignoreListenerVolume;

		// A non-looping clip stops once its length has passed.
		public bool isPlaying
		{
			get { return playing && (loop || clip == null || Time.time - startTime < clip.length); }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		/// <summary>
		/// volumeScale is ignored and no sound plays; the clip is only added to Host.oneShots.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { Host.oneShots.Add(clip); }
	}

	public class Material : Object
	{
		public Material() { }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public int width, height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Bounds bounds;
		internal MeshFilter owner;

		// Merges the instances' vertices, each through its matrix.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
		{
			// Only vertices are merged and mergeSubMeshes is ignored, whereas Unity also combines
			// triangles, normals and the other vertex data.
			List<Vector3> all = new List<Vector3>();
			foreach (CombineInstance instance in combine)
				if (instance.mesh)
					foreach (Vector3 v in instance.mesh.vertices) all.Add(instance.transform.MultiplyPoint(v));
			vertices = all.ToArray();
		}

		public void RecalculateBounds()
		{
			Bounds b = new Bounds();
			for (int i = 0; i < vertices.Length; i++)
			{
				Vector3 v = vertices[i];
				b.min = i == 0 ? v : new Vector3(Math.Min(b.min.x, v.x), Math.Min(b.min.y, v.y), Math.Min(b.min.z, v.z));
				b.max = i == 0 ? v : new Vector3(Math.Max(b.max.x, v.x), Math.Max(b.max.y, v.y), Math.Max(b.max.z, v.z));
			}
			bounds = b;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class MeshFilter : Component
	{
		Mesh shared;

		public Mesh sharedMesh { get { return shared; } set { shared = value; } }

		// As in Unity, reading mesh gives this filter its own copy of a mesh it doesn't own yet.
		public Mesh mesh
		{
			get
			{
				if (shared && shared.owner != this)
					shared = new Mesh { name = shared.name, vertices = (Vector3[])shared.vertices.Clone(), bounds = shared.bounds, owner = this };
				return shared;
			}
			set { shared = value; if (value) value.owner = this; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Gives the shared material itself, unlike Unity, whose material getter gives this
		/// renderer its own copy on first use.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class MeshCollider : Collider
	{
		public bool convex;
		public Mesh sharedMesh;
	}

	// Its velocity comes from how far its transform moved in the last frame.
	public class CharacterController : Collider
	{
		Vector3 lastPosition;
		bool tracked;

		public Vector3 velocity { get; private set; }

		internal void Track(float dt)
		{
			Vector3 now = transform.position;
			velocity = tracked && dt > 0f ? (now - lastPosition) / dt : Vector3.zero;
			lastPosition = now;
			tracked = true;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool detectCollisions = true;
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.Objects())
				{
					Camera c = go.GetComponent<Camera>();
					if (c && c.enabled && go.activeInHierarchy && go.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}
}
