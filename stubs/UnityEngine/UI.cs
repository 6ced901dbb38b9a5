// Stand-in for the Unity engine (UnityEngine.dll, UnityEngine.UI.dll): rect transforms, the canvas, UI
// components, events and the event-trigger pointer callbacks, and scene management. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchorMin = Vector2.one * 0.5f;
		public Vector2 anchorMax = Vector2.one * 0.5f;
		public Vector2 pivot = Vector2.one * 0.5f;
		public Vector2 sizeDelta = new Vector2 (100f, 100f);
		public Vector2 anchoredPosition;

		public Vector3 anchoredPosition3D {
			get { return new Vector3 (anchoredPosition.x, anchoredPosition.y, localPosition.z); }
			set { anchoredPosition = new Vector2 (value.x, value.y); localPosition = new Vector3 (localPosition.x, localPosition.y, value.z); }
		}

		// the rectangle in screen pixels: a canvas fills the screen, a child sits in its parent's rectangle
		public Rect ScreenRect ()
		{
			RectTransform p = parent as RectTransform;
			if (GetComponent<Canvas> () != null || p == null) return new Rect (0, 0, Screen.width, Screen.height);
			Rect r = p.ScreenRect ();
			Vector2 size = new Vector2 ((anchorMax.x - anchorMin.x) * r.width + sizeDelta.x, (anchorMax.y - anchorMin.y) * r.height + sizeDelta.y);
			float px = r.x + (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x) * r.width + anchoredPosition.x;
			float py = r.y + (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y) * r.height + anchoredPosition.y;
			return new Rect (px - pivot.x * size.x, py - pivot.y * size.y, size.x, size.y);
		}

		internal override void CopyFrom (Component source)
		{
			base.CopyFrom (source);
			RectTransform s = (RectTransform)source;
			anchorMin = s.anchorMin; anchorMax = s.anchorMax; pivot = s.pivot; sizeDelta = s.sizeDelta; anchoredPosition = s.anchoredPosition;
		}
	}

	public class Canvas : Behaviour
	{
		/// <summary>
		/// Does nothing here, since no layout is computed, where Unity brings every canvas's layout
		/// up to date on this call.
		/// </summary>
		public static void ForceUpdateCanvases () { }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> listeners = new List<UnityAction> ();
		public void AddListener (UnityAction call) { listeners.Add (call); }
		public void Invoke () { foreach (UnityAction a in listeners.ToArray ()) a (); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>> ();
		public void AddListener (UnityAction<T0> call) { listeners.Add (call); }
		public void Invoke (T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray ()) a (arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
	}

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent ();
		}

		public List<Entry> triggers = new List<Entry> ();

		// entries and their listeners are added at run time, so a copy has none
		internal override void CopyFrom (Component source) { }

		public void Fire (EventTriggerType type, PointerEventData data)
		{
			foreach (Entry e in triggers.ToArray ()) if (e.eventID == type) e.callback.Invoke (data);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public int fontSize = 14;
		public Font font;
		public TextAnchor alignment;
	}

	public class Image : Graphic { }

	public class Selectable : Behaviour
	{
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;
		}
		public class DropdownEvent : UnityEvent<int> { }

		int myValue;
		public List<OptionData> options = new List<OptionData> ();
		public DropdownEvent onValueChanged = new DropdownEvent ();

		// clamps to the options, and tells the listeners when it changes
		public int value {
			get { return myValue; }
			set {
				int v = Mathf.Clamp (value, 0, Math.Max (options.Count - 1, 0));
				if (v == myValue) return;
				myValue = v;
				onValueChanged.Invoke (v);
			}
		}
		public void ClearOptions () { options.Clear (); myValue = 0; }
		public void AddOptions (List<OptionData> items) { options.AddRange (items); }
	}

	public class ScrollRect : Behaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public MovementType movementType = MovementType.Elastic;
		/// <summary>
		/// Only stored here: setting it moves no content, unlike Unity's ScrollRect.
		/// </summary>
		public Vector2 normalizedPosition;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		// the switch happens at the end of the frame
		public static void LoadScene (string sceneName) { Host.RequestScene (sceneName); }
		public static Scene GetActiveScene () { return new Scene { name = Host.ActiveScene }; }
	}
}
