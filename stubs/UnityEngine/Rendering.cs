// Stand-in for the Unity engine (UnityEngine.dll): cameras, renderers, textures, sprites, materials, text,
// audio, the animator and Resources. Nothing is drawn or heard; sizes, pixels and states are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	/// <summary>
	/// Only the two values this code uses exist here, where Unity's ShadowCastingMode has more.
	/// </summary>
	public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2 }
	public enum TextAnchor { UpperLeft, MiddleCenter = 4 }
	public enum TextAlignment { Left, Center, Right }
	public enum TextureFormat { RGB24 = 3 }

	public static class LayerMask
	{
		/// <summary>
		/// Layer names come from this fixed table, not from project settings, and a name not in it
		/// gives -1 as in Unity.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "UserLayer8Stage" };
		public static int NameToLayer (string name) { return Array.IndexOf (names, name); }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public Color backgroundColor = new Color (0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public float depth;

		/// <summary>
		/// Always the full screen's ratio and read-only here, unlike Unity, where aspect can be set
		/// and follows the camera's viewport rectangle.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		/// <summary>
		/// Draws nothing here, where Unity renders the camera's view once on this call.
		/// </summary>
		public void Render () { }

		public static Camera main {
			get {
				foreach (GameObject g in Host.objects) {
					if (g.destroyed || !g.activeInHierarchy || g.tag != "MainCamera") continue;
					Camera c = g.GetComponent<Camera> ();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// half sizes of the view at a distance in front of the camera
		Vector2 HalfSize (float distance)
		{
			float h = orthographic ? orthographicSize : distance * (float)Math.Tan (fieldOfView * Math.PI / 360.0);
			return new Vector2 (h * aspect, h);
		}

		public Vector3 ViewportToWorldPoint (Vector3 v)
		{
			Vector2 half = HalfSize (v.z);
			Vector3 local = new Vector3 ((v.x * 2f - 1f) * half.x, (v.y * 2f - 1f) * half.y, v.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint (Vector3 p)
		{
			Vector3 local = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			Vector2 half = HalfSize (local.z);
			if (half.y == 0f) return new Vector3 (0.5f, 0.5f, local.z);
			return new Vector3 (local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
		}
		public Vector3 ScreenToWorldPoint (Vector3 s) { return ViewportToWorldPoint (new Vector3 (s.x / Screen.width, s.y / Screen.height, s.z)); }
		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			Vector3 v = WorldToViewportPoint (p);
			return new Vector3 (v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Ray ScreenPointToRay (Vector3 s)
		{
			Vector3 near = ScreenToWorldPoint (new Vector3 (s.x, s.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint (new Vector3 (s.x, s.y, nearClipPlane + 1f));
			return new Ray (near, far - near);
		}
		// whether world bounds reach into the view
		internal bool Sees (Bounds b)
		{
			Vector3 c = WorldToViewportPoint (b.center);
			Vector2 half = HalfSize (Math.Max (c.z, 1e-3f));
			float ex = Math.Max (b.extents.x, b.extents.z) / half.x * 0.5f, ey = Math.Max (b.extents.y, b.extents.z) / half.y * 0.5f;
			return c.z + b.extents.magnitude > 0f && c.x + ex >= 0f && c.x - ex <= 1f && c.y + ey >= 0f && c.y - ey <= 1f;
		}
	}

	public class AudioListener : Behaviour { }

	public class Skybox : Behaviour
	{
		public Material material = new Material (Shader.Find ("Skybox/6 Sided"));
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, which returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object> ();
		public Shader shader;
		public Material (Shader shader) { this.shader = shader; color = Color.white; }
		public Material (Material source) { shader = source.shader; properties = new Dictionary<string, object> (source.properties); }
		public Color color { get { return GetColor ("_Color"); } set { SetColor ("_Color", value); } }
		public Texture mainTexture { get { return GetTexture ("_MainTex"); } set { SetTexture ("_MainTex", value); } }
		public void SetColor (string name, Color value) { properties [name] = value; }
		public Color GetColor (string name) { object v; return properties.TryGetValue (name, out v) ? (Color)v : Color.white; }
		public void SetTexture (string name, Texture value) { properties [name] = value; }
		public Texture GetTexture (string name) { object v; return properties.TryGetValue (name, out v) ? v as Texture : null; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		int w, h;
		public Texture2D (int width, int height) { w = width; h = height; pixels = new Color[width * height]; }
		/// <summary>
		/// The format and mipmap arguments are ignored here; pixels are always kept as full
		/// colours.
		/// </summary>
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) : this (width, height) { }
		public override int width { get { return w; } set { } }
		public override int height { get { return h; } set { } }

		// a texture the project does not hold: an opaque black 100x100 placeholder
		internal static Texture2D Placeholder (string name)
		{
			Texture2D t = new Texture2D (100, 100) { name = name };
			for (int i = 0; i < t.pixels.Length; i++) t.pixels [i] = Color.black;
			return t;
		}
		public static Texture2D whiteTexture {
			get {
				Texture2D t = new Texture2D (4, 4);
				for (int i = 0; i < t.pixels.Length; i++) t.pixels [i] = Color.white;
				return t;
			}
		}

		/// <summary>
		/// Coordinates outside the texture are clamped to its edge here whatever the wrap mode,
		/// where Unity follows the texture's wrap mode.
		/// </summary>
		public Color GetPixel (int x, int y) { return pixels [Mathf.Clamp (y, 0, h - 1) * w + Mathf.Clamp (x, 0, w - 1)]; }
		public void SetPixel (int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels [y * w + x] = c; }
		public Color[] GetPixels () { return (Color[])pixels.Clone (); }
		public Color[] GetPixels (int x, int y, int bw, int bh)
		{
			Color[] r = new Color[bw * bh];
			for (int j = 0; j < bh; j++) for (int i = 0; i < bw; i++) r [j * bw + i] = GetPixel (x + i, y + j);
			return r;
		}
		public void SetPixels (Color[] colors) { Array.Copy (colors, pixels, Math.Min (colors.Length, pixels.Length)); }
		public bool Resize (int width, int height) { w = width; h = height; pixels = new Color[w * h]; return true; }
		/// <summary>
		/// Does nothing here, since GetPixel already reads the stored pixels, where Unity uploads
		/// the changed pixels to the graphics card.
		/// </summary>
		public void Apply () { }
		// nothing is drawn, so the screen reads as the clear colour of the cameras
		public void ReadPixels (Rect source, int destX, int destY)
		{
			Camera c = Camera.main;
			Color clear = c == null ? Color.black : c.backgroundColor;
			for (int j = 0; j < (int)source.height; j++) for (int i = 0; i < (int)source.width; i++) SetPixel (destX + i, destY + j, clear);
		}
		public bool LoadImage (byte[] data)
		{
			StbImageSharp.ImageResult image;
			try {
				image = StbImageSharp.ImageResult.FromMemory (data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			} catch (Exception) {
				return false;
			}
			Resize (image.Width, image.Height);
			for (int y = 0; y < h; y++) {
				for (int x = 0; x < w; x++) {
					int i = ((h - 1 - y) * w + x) * 4;
					byte[] d = image.Data;
					pixels [y * w + x] = new Color (d [i] / 255f, d [i + 1] / 255f, d [i + 2] / 255f, d [i + 3] / 255f);
				}
			}
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		/// <summary>
		/// Holds the pivot as given to Create, normalised to the rectangle, where Unity reports a
		/// sprite's pivot in pixels.
		/// </summary>
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		/// <summary>
		/// The box is centred on the origin here whatever the pivot, unlike Unity, whose sprite
		/// bounds sit offset from the pivot.
		/// </summary>
		public Bounds bounds { get { return new Bounds (Vector3.zero, new Vector3 (rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return Create (texture, rect, pivot, 100f); }
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture == null ? "" : texture.name };
		}
	}

	public class Font : Object { }

	public class Renderer : Component
	{
		bool wasVisible;
		Material myMaterial;
		public bool enabled = true;
		public int sortingOrder;
		public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;

		// a renderer's own copy of its material, made on first use
		public Material material {
			get {
				if (myMaterial == null) myMaterial = new Material (Shader.Find ("Standard"));
				if (!ownMaterial) { myMaterial = new Material (myMaterial); ownMaterial = true; }
				return myMaterial;
			}
			set { myMaterial = value; ownMaterial = true; }
		}
		bool ownMaterial;

		/// <summary>
		/// Any renderer that does not override this, MeshRenderer included, counts as a unit cube,
		/// where Unity uses the mesh's own bounds.
		/// </summary>
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		public virtual Bounds bounds {
			get {
				Vector3 s = Vector3.Scale (transform.lossyScale, LocalSize), c = Vector3.Scale (transform.lossyScale, LocalCenter);
				return Rotated (transform.position + transform.rotation * c, transform.rotation, s);
			}
		}
		// the axis-aligned box around a rotated box
		internal static Bounds Rotated (Vector3 center, Quaternion rotation, Vector3 size)
		{
			Vector3 e = Vector3.zero;
			foreach (Vector3 axis in new Vector3[] { new Vector3 (size.x, 0, 0), new Vector3 (0, size.y, 0), new Vector3 (0, 0, size.z) }) {
				Vector3 a = rotation * axis * 0.5f;
				e += new Vector3 (Math.Abs (a.x), Math.Abs (a.y), Math.Abs (a.z));
			}
			return new Bounds (center, e * 2f);
		}

		/// <summary>
		/// Only the main camera counts here; in Unity a renderer seen by any camera is visible.
		/// </summary>
		public bool isVisible { get { return VisibleTo (Camera.main); } }
		bool VisibleTo (Camera main) { return enabled && gameObject.activeInHierarchy && main != null && main.Sees (bounds); }

		// once a frame, against the main camera of the frame
		internal static void UpdateVisibility ()
		{
			Camera main = Camera.main;
			foreach (GameObject g in Host.objects.ToArray ()) {
				if (g.destroyed) continue;
				foreach (Renderer r in g.GetComponents<Renderer> ()) {
					bool now = r.VisibleTo (main);
					if (r.wasVisible && !now) g.SendMessage ("OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
					if (!r.wasVisible && now) g.SendMessage ("OnBecameVisible", null, SendMessageOptions.DontRequireReceiver);
					r.wasVisible = now;
				}
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;

		internal override Vector3 LocalSize { get { return sprite == null ? Vector3.zero : sprite.bounds.size; } }
		internal override Vector3 LocalCenter {
			get {
				if (sprite == null) return Vector3.zero;
				Vector2 p = sprite.pivot;
				Vector3 s = LocalSize;
				return new Vector3 ((0.5f - p.x) * s.x, (0.5f - p.y) * s.y, 0f);
			}
		}
	}

	public class LineRenderer : Renderer
	{
		List<Vector3> positions = new List<Vector3> ();
		public float startWidth = 1f, endWidth = 1f;
		public Color startColor = Color.white, endColor = Color.white;

		public int positionCount { get { return positions.Count; } set { SetVertexCount (value); } }
		public void SetVertexCount (int count)
		{
			while (positions.Count < count) positions.Add (Vector3.zero);
			if (positions.Count > count) positions.RemoveRange (count, positions.Count - count);
		}
		public void SetPosition (int index, Vector3 position) { positions [index] = position; }
		public void SetWidth (float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors (Color start, Color end) { startColor = start; endColor = end; }
		public override Bounds bounds {
			get {
				if (positions.Count == 0) return new Bounds (transform.position, Vector3.zero);
				Bounds b = new Bounds (positions [0], Vector3.zero);
				foreach (Vector3 p in positions) b.Encapsulate (p);
				return b;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public int fontSize;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public int fontSize;
		public Color color = Color.white;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Font font;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Nothing plays here, so isPlaying stays true until Stop even for a clip that does not
		/// loop, where Unity clears it when the clip ends.
		/// </summary>
		public void Play () { isPlaying = clip != null; }
		public void Stop () { isPlaying = false; }
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
		public float normalizedTime { get; internal set; }
	}

	// no controller asset: parameters are recorded, and the state is what Play last set, or the state that a bool
	// parameter leads to while it is true, where the scene table names one; each state's clip lasts 1 s
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> ();
		string state = string.Empty;
		float entered;
		// host: what the controller asset would hold, the state each bool parameter leads to
		public Dictionary<string, string> boolStates = new Dictionary<string, string> ();

		public static int StringToHash (string name)
		{
			unchecked {
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
		public void Play (string stateName) { Play (stateName, -1); }
		public void Play (string stateName, int layer) { state = stateName; entered = Time.time; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer)
		{
			string full = state.Contains (".") ? state : "Base Layer." + state;
			return new AnimatorStateInfo { fullPathHash = StringToHash (full), normalizedTime = Time.time - entered };
		}
		public void SetBool (string name, bool value)
		{
			string to;
			if (value != GetBool (name) && boolStates.TryGetValue (name, out to)) Play (value ? to : string.Empty);
			parameters [name] = value;
		}
		public bool GetBool (string name) { object v; return parameters.TryGetValue (name, out v) && (bool)v; }
		public void SetFloat (string name, float value) { parameters [name] = value; }
		/// <summary>
		/// The trigger stays true here because no transition consumes it, unlike Unity, which
		/// resets a trigger once a transition uses it.
		/// </summary>
		public void SetTrigger (string name) { parameters [name] = true; }
	}

	public static class Resources
	{
		/// <summary>
		/// An untyped load always gives null here, since Object matches no case below, where Unity
		/// returns whatever asset is at the path.
		/// </summary>
		public static Object Load (string path) { return Load (path, typeof (Object)); }
		public static Object Load (string path, Type type)
		{
			if (type == typeof (GameObject)) return Host.BuildPrefab == null ? null : Host.Asset (Host.BuildPrefab (path));
			// Any path gives a new empty font or clip here, unlike Unity, which returns null for
			// an asset it cannot find.
			if (type == typeof (Font)) return new Font { name = path };
			if (type == typeof (AudioClip)) return new AudioClip { name = path };
			if (type == typeof (Sprite)) {
				Texture2D t = Texture (path);
				return Sprite.Create (t, new Rect (0, 0, t.width, t.height), Vector2.one * 0.5f);
			}
			if (typeof (Texture).IsAssignableFrom (type)) return Texture (path);
			return null;
		}
		public static T Load<T> (string path) where T : Object { return Load (path, typeof (T)) as T; }
		// no sprite sheet is held, so none is found
		public static T[] LoadAll<T> (string path) where T : Object { return new T[0]; }

		// each load of a texture the project does not hold gives its own blank placeholder
		static Texture2D Texture (string path) { return Texture2D.Placeholder (path); }
	}
}
