// Stand-in for Unity 4's plain rendering, camera, animation, sound and collider parts. Nothing is drawn:
// each part keeps what it is given, and animation and sound time runs in the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	internal interface IEngineTick { void Tick(float dt); }

	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new Shader in this stub, unlike Unity, which returns null for a
		/// shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		internal static void WriteBlankPng(string path, int width, int height)
		{
			// A blank placeholder image: a PNG header block with the size, no pixel data.
			using (var w = new BinaryWriter(File.Create(path))) {
				w.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
				w.Write(new byte[] { 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' });
				var size = new byte[8];
				System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(size, width);
				System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(size.AsSpan(4), height);
				w.Write(size);
			}
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; color = Color.white; }
		public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; foreach (var kv in source.properties) properties[kv.Key] = kv.Value; name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
		public Color GetColor(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? (Color)v : Color.white; }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? (float)v : 0; }
		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? (Texture)v : null; }
		public void SetTextureScale(string propertyName, Vector2 scale) { properties[propertyName + "_Scale"] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return properties.TryGetValue(propertyName + "_Scale", out object v) ? (Vector2)v : Vector2.one; }
	}

	public class Renderer : Component
	{
		private bool isEnabled = true;
		private Material shared;
		private bool instanced;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		/// <summary>The renderer's own copy of its material, made on first read.</summary>
		public Material material {
			get {
				if (!instanced) {
					shared = shared == null ? new Material(Shader.Find("Diffuse")) : new Material(shared);
					instanced = true;
				}
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit;
		public int particleCount { get; private set; }
		/// <summary>
		/// Each call adds exactly 10 to the count, and the count never goes down. Unity emits a
		/// random number of particles between minEmission and maxEmission.
		/// </summary>
		public void Emit() { particleCount += 10; }
	}

	public class Mesh : Object
	{
		/// <summary>
		/// A new Mesh here is a unit quad with four vertices and four UVs, while a new Mesh in
		/// Unity has no vertices.
		/// </summary>
		public Vector2[] uv = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		public Vector3[] vertices = { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
	}

	public class MeshFilter : Component
	{
		/// <summary>
		/// Every MeshFilter starts with a mesh in this stub, whereas Unity's starts with none until
		/// one is assigned.
		/// </summary>
		private Mesh shared = new Mesh();
		private bool instanced;
		public Mesh sharedMesh { get { return shared; } set { shared = value; instanced = false; } }
		public Mesh mesh {
			get {
				if (!instanced) {
					shared = new Mesh { uv = (Vector2[])shared.uv.Clone(), vertices = (Vector3[])shared.vertices.Clone() };
					instanced = true;
				}
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;

		/// <summary>
		/// The ratio comes from Screen alone, and there is no setter. Unity's aspect follows the
		/// camera's pixel rect and can be set.
		/// </summary>
		public float aspect { get { return Screen.height == 0 ? 1 : (float)Screen.width / Screen.height; } }

		private float HalfHeightAt(float distance)
		{
			return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeightAt(local.z);
			if (h == 0) h = 1e-6f;
			return new Vector3((local.x / (h * aspect) * 0.5f + 0.5f) * Screen.width, (local.y / h * 0.5f + 0.5f) * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeightAt(position.z);
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * h * aspect, (position.y / Screen.height * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.rotation * Vector3.forward : near - transform.position;
			return new Ray(near, dir);
		}
	}

	public class AudioListener : Behaviour { }

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour, IEngineTick
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float time;
		public bool isPlaying { get; private set; }
		public void Play() { if (clip == null) return; time = 0; isPlaying = true; }
		public void Stop() { isPlaying = false; time = 0; }
		void IEngineTick.Tick(float dt)
		{
			if (!isPlaying) return;
			time += dt;
			if (!loop && time >= clip.length) Stop();
		}
	}

	/// <summary>A blank placeholder clip: one second long, looping unless told otherwise.</summary>
	public class AnimationClip : Object
	{
		public float length = 1;
		public WrapMode wrapMode = WrapMode.Loop;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float weight;
		public float speed = 1;
		public float time;
		public int layer;
		public WrapMode wrapMode = WrapMode.Default;
		public float length { get { return clip.length; } }
	}

	/// <summary>Legacy animation with named states; a state nobody set up is a blank one-second clip.</summary>
	public class Animation : Behaviour, IEnumerable, IEngineTick
	{
		private readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip;

		public AnimationState this[string name] {
			get {
				foreach (AnimationState s in states) if (s.name == name) return s;
				var state = new AnimationState { name = name, clip = new AnimationClip { name = name } };
				states.Add(state);
				return state;
			}
		}

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }

		public bool Play()
		{
			string first = clip != null ? clip.name : states.Count > 0 ? states[0].name : null;
			return first != null && Play(first);
		}

		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			foreach (AnimationState s in states)
				if (s != target && s.layer == target.layer) { s.enabled = false; s.time = 0; s.weight = 0; }
			target.enabled = true;
			target.time = 0;
			target.weight = 1;
			// The indexer creates any missing state, so this returns true even for a name that was
			// never set up. Unity returns false when there is no such animation.
			return true;
		}

		public void Stop(string name) { AnimationState s = this[name]; s.enabled = false; s.time = 0; }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		void IEngineTick.Tick(float dt)
		{
			foreach (AnimationState s in states.ToArray()) {
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode;
				if (mode == WrapMode.Loop) { if (s.length > 0) s.time %= s.length; }
				else if (s.time >= s.length || s.time < 0) { s.enabled = false; s.time = 0; }
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds {
			get {
				// Only the center goes through the full transform. The size is scaled but not
				// rotated, so a rotated box gets the unrotated extents, while Unity's bounds grow
				// to enclose the rotated box.
				Vector3 c = transform.TransformPoint(center);
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(c, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Transform transform { get { return collider?.transform; } }
		public Vector3 point { get; set; }
		public float distance { get; set; }
	}

	public static class Physics
	{
		/// <summary>Against the axis-aligned boxes of active BoxColliders; the nearest hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (GameObject go in World.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				foreach (BoxCollider box in go.GetComponents<BoxCollider>()) {
					if (!box.enabled || !Slab(ray, box.bounds, out float d) || d >= best) continue;
					best = d;
					hit = new RaycastHit { collider = box, distance = d, point = ray.GetPoint(d) };
				}
			}
			return hit.collider != null;
		}

		private static bool Slab(Ray ray, Bounds b, out float dist)
		{
			float tmin = 0, tmax = float.MaxValue;
			Vector3 lo = b.min, hi = b.max;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-8f) {
					if (o < lo[i] || o > hi[i]) { dist = 0; return false; }
					continue;
				}
				float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			// tmin starts at 0, so a ray that starts inside a box hits it at distance 0. Unity's
			// Raycast does not report colliders that contain the ray origin.
			dist = tmin;
			return tmin <= tmax;
		}
	}
}
