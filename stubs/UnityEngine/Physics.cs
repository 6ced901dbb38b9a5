// Stand-in for the Unity engine (UnityEngine.dll): plain 2D and 3D physics. Bodies integrate velocity, gravity
// and impulses; colliders have world bounds; overlaps that start or stop, where one side has a body, send the
// trigger and collision messages to both sides. No collision response, but a solid touch stops a body's approach
// and a kinematic body is moved by its script only. Raycasts test those bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum CollisionDetectionMode2D { Discrete, Continuous }

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public CollisionDetectionMode2D collisionDetectionMode;

		public void AddForce (Vector2 force) { AddForce (force, ForceMode2D.Force); }
		/// <summary>
		/// Forces change a kinematic body's velocity here too, whereas Unity ignores forces on a
		/// kinematic body.
		/// </summary>
		public void AddForce (Vector2 force, ForceMode2D mode)
		{
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}

		/// <summary>
		/// A kinematic body stays still here even with a velocity, whereas a kinematic Rigidbody2D
		/// in Unity still moves by its velocity and is only spared gravity and forces.
		/// </summary>
		internal void Step (float dt)
		{
			// a kinematic body is under the script's control: its velocity does not move it
			if (isKinematic) return;
			velocity += new Vector2 (0f, Physics2D.gravity.y * gravityScale * dt);
			transform.position += (Vector3)(velocity * dt);
			if (angularVelocity != 0f) transform.Rotate (new Vector3 (0f, 0f, angularVelocity * dt), Space.World);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Rigidbody2D attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D b = t.GetComponent<Rigidbody2D> ();
					if (b != null) return b;
				}
				return null;
			}
		}
		internal virtual Vector2 LocalSize { get { return Vector2.one; } }
		internal SpriteRenderer Sprite { get { SpriteRenderer r = GetComponent<SpriteRenderer> (); return r != null && r.sprite != null ? r : null; } }
		public virtual Bounds bounds {
			get {
				Vector2 s = LocalSize;
				return Renderer.Rotated (transform.TransformPoint (offset), transform.rotation, Vector3.Scale (transform.lossyScale, new Vector3 (s.x, s.y, 0f)));
			}
		}
		/// <summary>
		/// Tests the axis-aligned world bounds, so for a rotated box the corners of that bounding
		/// box count as inside, unlike Unity, which tests the collider's own shape.
		/// </summary>
		public virtual bool OverlapPoint (Vector2 p)
		{
			Bounds b = bounds;
			return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
		}
		internal override void OnAdded () { Physics2D.Register (this); }
	}

	public class BoxCollider2D : Collider2D
	{
		Vector2? mySize;
		// the sprite's size when not set
		public Vector2 size {
			get { return mySize ?? (Sprite != null ? (Vector2)Sprite.sprite.bounds.size : Vector2.one); }
			set { mySize = value; }
		}
		internal override Vector2 LocalSize { get { return size; } }
	}

	public class CircleCollider2D : Collider2D
	{
		float? myRadius;
		public float radius {
			get { return myRadius ?? (Sprite != null ? Math.Max (Sprite.sprite.bounds.extents.x, Sprite.sprite.bounds.extents.y) : 0.5f); }
			set { myRadius = value; }
		}
		internal override Vector2 LocalSize { get { return Vector2.one * radius * 2f; } }
		public override bool OverlapPoint (Vector2 p)
		{
			Vector3 s = transform.lossyScale;
			return Vector2.Distance (p, transform.TransformPoint (offset)) <= radius * Math.Max (Math.Abs (s.x), Math.Abs (s.y));
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> paths = new List<Vector2[]> ();
		public int pathCount { get { return paths.Count; } set { while (paths.Count < value) paths.Add (new Vector2[0]); if (paths.Count > value) paths.RemoveRange (value, paths.Count - value); } }
		public void SetPath (int index, Vector2[] points) { if (index >= paths.Count) pathCount = index + 1; paths [index] = (Vector2[])points.Clone (); }

		List<Vector2> WorldPoints ()
		{
			List<Vector2> r = new List<Vector2> ();
			foreach (Vector2[] path in paths) foreach (Vector2 p in path) r.Add (transform.TransformPoint (p + offset));
			return r;
		}
		public override Bounds bounds {
			get {
				List<Vector2> pts = WorldPoints ();
				if (pts.Count == 0) return new Bounds (transform.position, Vector3.zero);
				Bounds b = new Bounds (pts [0], Vector3.zero);
				foreach (Vector2 p in pts) b.Encapsulate (p);
				return b;
			}
		}
		public override bool OverlapPoint (Vector2 p)
		{
			bool inside = false;
			foreach (Vector2[] path in paths) {
				for (int i = 0, j = path.Length - 1; i < path.Length; j = i++) {
					Vector2 a = transform.TransformPoint (path [i] + offset), b = transform.TransformPoint (path [j] + offset);
					if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
				}
			}
			return inside;
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2 (0f, -9.81f);
		static List<Collider2D> colliders = new List<Collider2D> ();
		static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>> ();

		internal static void Register (Collider2D c) { colliders.Add (c); }
		internal static void Reset () { colliders.Clear (); touching.Clear (); Physics.Reset (); }

		static List<Collider2D> Live ()
		{
			colliders.RemoveAll (c => c.destroyed || c.gameObject.destroyed);
			return colliders.FindAll (c => c.enabled && c.gameObject.activeInHierarchy);
		}

		// a point query: the colliders under the point (the direction is not followed)
		public static RaycastHit2D[] RaycastAll (Vector2 origin, Vector2 direction) { return RaycastAll (origin, direction, Mathf.Infinity); }
		/// <summary>
		/// The distance is ignored along with the direction, while Unity keeps only hits within the
		/// ray's length.
		/// </summary>
		public static RaycastHit2D[] RaycastAll (Vector2 origin, Vector2 direction, float distance)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D> ();
			foreach (Collider2D c in Live ()) if (c.OverlapPoint (origin)) hits.Add (new RaycastHit2D { collider = c, point = origin });
			return hits.ToArray ();
		}

		internal static void Simulate ()
		{
			Physics.StepBodies<Rigidbody2D> (b => b.Step (Time.fixedDeltaTime));
			// depth does not count in 2D
			HashSet<Tuple<Collider2D, Collider2D>> now = Physics.Overlaps (Live (), c => c.attachedRigidbody,
				c => { Bounds b = c.bounds; b.extents = new Vector3 (b.extents.x, b.extents.y, 1f); b.center.z = 0f; return b; });
			foreach (Tuple<Collider2D, Collider2D> p in now) {
				if (touching.Contains (p)) {
					// Only trigger pairs get a Stay message; Unity also sends OnCollisionStay2D
					// for solid contacts, which this stub never does.
					if (p.Item1.isTrigger || p.Item2.isTrigger) Both (p, "OnTriggerStay2D", false);
				} else {
					if (!p.Item1.isTrigger && !p.Item2.isTrigger) { Stop (p.Item1, p.Item2); Stop (p.Item2, p.Item1); }
					Both (p, p.Item1.isTrigger || p.Item2.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", true);
				}
			}
			foreach (Tuple<Collider2D, Collider2D> p in touching) {
				if (!now.Contains (p) && !p.Item1.destroyed && !p.Item2.destroyed) {
					Both (p, p.Item1.isTrigger || p.Item2.isTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D", false);
				}
			}
			touching = now;
		}

		// a solid touch stops a moving body's approach along the contact normal (no bounce), before the message
		static void Stop (Collider2D self, Collider2D other)
		{
			Rigidbody2D body = self.attachedRigidbody;
			if (body == null || body.isKinematic) return;
			Bounds a = self.bounds, b = other.bounds;
			Vector3 lo = Vector3.Max (a.min, b.min), hi = Vector3.Min (a.max, b.max);
			if (hi.x - lo.x < hi.y - lo.y) {
				if (body.velocity.x * (a.center.x - b.center.x) < 0f) body.velocity = new Vector2 (0f, body.velocity.y);
			} else if (body.velocity.y * (a.center.y - b.center.y) < 0f) body.velocity = new Vector2 (body.velocity.x, 0f);
		}

		static void Both (Tuple<Collider2D, Collider2D> p, string message, bool enter)
		{
			Send (p.Item1, p.Item2, message);
			Send (p.Item2, p.Item1, message);
		}

		static void Send (Collider2D self, Collider2D other, string message)
		{
			if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy) return;
			object arg = other;
			if (message.StartsWith ("OnCollision")) {
				Bounds a = self.bounds, b = other.bounds;
				Vector3 lo = Vector3.Max (a.min, b.min), hi = Vector3.Min (a.max, b.max);
				// One contact at the centre of the overlap of the two bounding boxes, where Unity
				// reports the actual contact points.
				arg = new Collision2D {
					collider = other,
					contacts = new ContactPoint2D[] { new ContactPoint2D { point = (lo + hi) * 0.5f } }
				};
			}
			self.gameObject.SendMessage (message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage (message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;

		float Scale (ForceMode mode)
		{
			return mode == ForceMode.Impulse ? 1f / mass : mode == ForceMode.VelocityChange ? 1f
				: mode == ForceMode.Acceleration ? Time.fixedDeltaTime : Time.fixedDeltaTime / mass;
		}
		public void AddForce (Vector3 force) { AddForce (force, ForceMode.Force); }
		public void AddForce (Vector3 force, ForceMode mode) { if (!isKinematic) velocity += force * Scale (mode); }
		public void AddForceAtPosition (Vector3 force, Vector3 position) { AddForceAtPosition (force, position, ForceMode.Force); }
		public void AddForceAtPosition (Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce (force, mode);
			AddTorque (Vector3.Cross (position - transform.position, force), mode);
		}
		public void AddTorque (Vector3 torque) { AddTorque (torque, ForceMode.Force); }
		public void AddTorque (Vector3 torque, ForceMode mode) { if (!isKinematic) angularVelocity += torque * Scale (mode); }

		internal void Step (float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f) transform.rotation = Quaternion.AngleAxis (w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public Vector3 center;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody b = t.GetComponent<Rigidbody> ();
					if (b != null) return b;
				}
				return null;
			}
		}
		internal virtual Vector3 LocalSize {
			get {
				Renderer r = GetComponent<Renderer> ();
				return r == null ? Vector3.one : r.LocalSize;
			}
		}
		public Bounds bounds {
			get { return Renderer.Rotated (transform.TransformPoint (center), transform.rotation, Vector3.Scale (transform.lossyScale, LocalSize)); }
		}
		internal override void OnAdded () { Physics.Register (this); }
	}

	public class BoxCollider : Collider
	{
		Vector3? mySize;
		public Vector3 size { get { return mySize ?? base.LocalSize; } set { mySize = value; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		/// <summary>
		/// Overlaps and raycasts use the cube around this sphere, where Unity tests the sphere
		/// itself.
		/// </summary>
		public float radius = 0.5f;
		internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override Vector3 LocalSize {
			get {
				Vector3 s = Vector3.one * radius * 2f;
				s [direction] = Math.Max (height, radius * 2f);
				return s;
			}
		}
	}

	/// <summary>
	/// No mesh is read here: bounds come from the object's renderer or a unit cube, where Unity
	/// uses the assigned mesh.
	/// </summary>
	public class MeshCollider : Collider
	{
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0f, -9.81f, 0f);
		static List<Collider> colliders = new List<Collider> ();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>> ();

		internal static void Register (Collider c) { colliders.Add (c); }
		internal static void Reset () { colliders.Clear (); touching.Clear (); }

		static List<Collider> Live ()
		{
			colliders.RemoveAll (c => c.destroyed || c.gameObject.destroyed);
			return colliders.FindAll (c => c.enabled && c.gameObject.activeInHierarchy);
		}

		public static RaycastHit[] RaycastAll (Ray ray) { return RaycastAll (ray, Mathf.Infinity); }
		public static RaycastHit[] RaycastAll (Ray ray, float maxDistance)
		{
			List<RaycastHit> hits = new List<RaycastHit> ();
			foreach (Collider c in Live ()) {
				float d;
				if (c.bounds.IntersectRay (ray, out d) && d <= maxDistance) hits.Add (new RaycastHit { collider = c, point = ray.GetPoint (d) });
			}
			return hits.ToArray ();
		}

		// each body on an active object takes its step
		internal static void StepBodies<B> (Action<B> step) where B : Component
		{
			foreach (GameObject g in Host.objects.ToArray ()) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				B b = g.GetComponent<B> ();
				if (b != null) step (b);
			}
		}

		// the pairs whose bounds overlap, where one side has a body and the two are not on the same one;
		// each collider's body and bounds are worked out once a step
		internal static HashSet<Tuple<C, C>> Overlaps<C, B> (List<C> live, Func<C, B> body, Func<C, Bounds> box) where B : Object
		{
			HashSet<Tuple<C, C>> now = new HashSet<Tuple<C, C>> ();
			B[] bodies = live.ConvertAll (c => body (c)).ToArray ();
			Bounds[] boxes = live.ConvertAll (c => box (c)).ToArray ();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					if ((bodies [i] == null && bodies [j] == null) || bodies [i] == bodies [j]) continue;
					if (boxes [i].Intersects (boxes [j])) now.Add (Tuple.Create (live [i], live [j]));
				}
			}
			return now;
		}

		internal static void Simulate ()
		{
			StepBodies<Rigidbody> (b => b.Step (Time.fixedDeltaTime));
			HashSet<Tuple<Collider, Collider>> now = Overlaps (Live (), c => c.attachedRigidbody, c => c.bounds);
			foreach (Tuple<Collider, Collider> p in now) if (!touching.Contains (p)) Both (p, "Enter");
			foreach (Tuple<Collider, Collider> p in touching) if (!now.Contains (p) && !p.Item1.destroyed && !p.Item2.destroyed) Both (p, "Exit");
			touching = now;
		}

		static void Both (Tuple<Collider, Collider> p, string phase)
		{
			// Pairs with no trigger send nothing, and no Stay phase is produced: Unity would also
			// send OnCollisionEnter, OnCollisionExit, OnCollisionStay and OnTriggerStay, which
			// this stub never does.
			if (!p.Item1.isTrigger && !p.Item2.isTrigger) return;
			Send (p.Item1, p.Item2, "OnTrigger" + phase);
			Send (p.Item2, p.Item1, "OnTrigger" + phase);
		}

		static void Send (Collider self, Collider other, string message)
		{
			if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy) return;
			self.gameObject.SendMessage (message, other, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) body.gameObject.SendMessage (message, other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
