// Stand-in for the Unity engine (UnityEngine.dll): objects, game objects, components, transforms and scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;
		string myName = string.Empty;

		public virtual string name { get { return myName; } set { myName = value; } }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			if (IsNull (a) || IsNull (b)) return IsNull (a) && IsNull (b);
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return destroyed ? "null" : string.Format ("{0} ({1})", name, GetType ().FullName); }

		public static void Destroy (Object o) { Destroy (o, 0f); }
		public static void Destroy (Object o, float t)
		{
			if (IsNull (o)) return;
			Host.destroys.Add (new KeyValuePair<Object, float> (o, Time.time + t));
		}

		public static Object Instantiate (Object original) { return Host.Clone (original, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Host.Clone (original, null);
			Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}
		public static T Instantiate<T> (T original) where T : Object { return (T)Host.Clone (original, null); }

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			List<T> r = new List<T> ();
			foreach (GameObject g in Host.objects.ToArray ()) {
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (g is T) r.Add (g as T);
				else foreach (Component c in g.components) if (c is T) r.Add (c as T);
			}
			return r.ToArray ();
		}
		public static T FindObjectOfType<T> () where T : Object
		{
			T[] all = FindObjectsOfType<T> ();
			return all.Length > 0 ? all [0] : null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal Transform myTransform;
		bool active = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name)
		{
			this.name = name;
			myTransform = new Transform ();
			myTransform.Attach (this);
			components.Add (myTransform);
			Host.objects.Add (this);
		}

		public Transform transform { get { return myTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (myTransform.parent == null || myTransform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Only the flag changes here: Unity also calls OnEnable or OnDisable on the object's
		/// scripts when its active state changes, which this stub does not do.
		/// </summary>
		public void SetActive (bool value) { active = value; }

		public static GameObject Find (string path)
		{
			string[] parts = path.Trim ('/').Split ('/');
			foreach (GameObject g in Host.objects) {
				if (g.destroyed || !g.activeInHierarchy || g.name != parts [parts.Length - 1]) continue;
				Transform t = g.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--) {
					t = t.parent;
					match = t != null && t.name == parts [i];
				}
				if (match) return g;
			}
			return null;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes (typeof (RequireComponent), true)) {
				foreach (Type need in new Type[] { rc.m_Type0, rc.m_Type1 }) {
					if (need != null && GetComponent (need) == null) AddComponent (need);
				}
			}
			if (type == typeof (RectTransform)) {
				if (myTransform is RectTransform) return myTransform;
				RectTransform rt = new RectTransform ();
				rt.Attach (this);
				myTransform.ReplaceBy (rt);
				components [components.IndexOf (myTransform)] = rt;
				myTransform = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance (type);
			c.Attach (this);
			components.Add (c);
			c.OnAdded ();
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public Component GetComponent (Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType (c)) return c;
			return null;
		}
		public T[] GetComponents<T> ()
		{
			List<T> r = new List<T> ();
			foreach (Component c in components) if (!c.destroyed && c is T) r.Add ((T)(object)c);
			return r.ToArray ();
		}
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			List<T> r = new List<T> ();
			Collect (this, includeInactive, r);
			return r.ToArray ();
		}
		static void Collect<T> (GameObject g, bool includeInactive, List<T> r)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			r.AddRange (g.GetComponents<T> ());
			foreach (Transform c in g.transform.children.ToArray ()) Collect (c.gameObject, includeInactive, r);
		}

		public void SendMessage (string method) { SendMessage (method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string method, object value) { SendMessage (method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string method, SendMessageOptions options) { SendMessage (method, null, options); }
		public void SendMessage (string method, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray ()) {
					if (c is MonoBehaviour && !c.destroyed) received |= Host.Send (c, method, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError (string.Format ("SendMessage {0} has no receiver!", method));
			}
		}
		/// <summary>
		/// The options argument is ignored: every object in the hierarchy gets the message with
		/// DontRequireReceiver, so no error is logged when nothing receives it, whereas Unity logs
		/// one when RequireReceiver is passed.
		/// </summary>
		public void BroadcastMessage (string method, object value, SendMessageOptions options)
		{
			SendMessage (method, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform c in transform.children.ToArray ()) c.gameObject.BroadcastMessage (method, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class Component : Object
	{
		GameObject owner;
		internal void Attach (GameObject g) { owner = g; }
		internal virtual void OnAdded () { }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public Component GetComponent (Type type) { return owner.GetComponent (type); }
		public void SendMessage (string method) { owner.SendMessage (method); }
		public void SendMessage (string method, object value) { owner.SendMessage (method, value); }
		public void SendMessage (string method, SendMessageOptions options) { owner.SendMessage (method, options); }
		public void SendMessage (string method, object value, SendMessageOptions options) { owner.SendMessage (method, value, options); }
		public void BroadcastMessage (string method, object value, SendMessageOptions options) { owner.BroadcastMessage (method, value, options); }

		// Instantiate copies an engine component's settings; a script keeps its public fields only (as Unity serializes them)
		internal virtual void CopyFrom (Component source)
		{
			Type stop = typeof (Component);
			bool script = this is MonoBehaviour && GetType ().Assembly != stop.Assembly;
			for (Type t = GetType (); t != stop && t != null; t = t.BaseType) {
				if (script && t.Assembly == stop.Assembly) break;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (script && !f.IsPublic) continue;
					object v = f.GetValue (source);
					if (v is Events.UnityEventBase) v = Activator.CreateInstance (v.GetType ());
					else if (v is Array) v = ((Array)v).Clone ();
					else if ((v is IList || v is IDictionary) && v.GetType ().IsGenericType) v = Activator.CreateInstance (v.GetType (), v);
					f.SetValue (this, v);
				}
			}
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub: setting it calls no OnEnable or OnDisable, while setting
		/// Unity's enabled property does.
		/// </summary>
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal object waitingFor;
		internal bool done;
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine (this, routine); }
		public void StopCoroutine (IEnumerator routine)
		{
			foreach (Coroutine c in Host.coroutines) if (c.owner == this && c.stack.Contains (routine)) c.done = true;
		}
		public void StopCoroutine (Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines ()
		{
			foreach (Coroutine c in Host.coroutines) if (c.owner == this) c.done = true;
		}
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform> ();
		Transform myParent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void ReplaceBy (Transform t)
		{
			t.localPosition = localPosition; t.localRotation = localRotation; t.localScale = localScale;
			t.myParent = myParent;
			t.children = children;
			if (myParent != null) myParent.children [myParent.children.IndexOf (this)] = t;
			foreach (Transform c in children) c.myParent = t;
		}

		public Transform parent { get { return myParent; } set { SetParent (value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children [i]; }
		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }

		public void SetParent (Transform p) { SetParent (p, true); }
		public void SetParent (Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (myParent != null) myParent.children.Remove (this);
			myParent = p;
			if (p != null) p.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
			}
		}
		static float Div (float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				Transform found = null;
				foreach (Transform c in t.children) if (!c.destroyed && c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}

		public Vector3 lossyScale { get { return myParent == null ? localScale : Vector3.Scale (myParent.lossyScale, localScale); } }
		public Quaternion rotation {
			get { return myParent == null ? localRotation : myParent.rotation * localRotation; }
			set { localRotation = myParent == null ? value : Quaternion.Inverse (myParent.rotation) * value; }
		}
		public Vector3 position {
			get { return myParent == null ? localPosition : myParent.TransformPoint (localPosition); }
			set { localPosition = myParent == null ? value : myParent.InverseTransformPoint (value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (Div (v.x, s.x), Div (v.y, s.y), Div (v.z, s.z));
		}

		public void Rotate (Vector3 eulers, Space space)
		{
			Quaternion q = Quaternion.Euler (eulers);
			if (space == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt (Transform target) { LookAt (target.position, Vector3.up); }
		public void LookAt (Transform target, Vector3 worldUp) { LookAt (target.position, worldUp); }
		public void LookAt (Vector3 target) { LookAt (target, Vector3.up); }
		public void LookAt (Vector3 target, Vector3 worldUp)
		{
			if (target != position) rotation = Quaternion.LookRotation (target - position, worldUp);
		}

		internal override void CopyFrom (Component source)
		{
			Transform s = (Transform)source;
			localPosition = s.localPosition; localRotation = s.localRotation; localScale = s.localScale;
		}
	}
}
