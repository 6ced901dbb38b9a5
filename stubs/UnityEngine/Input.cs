// Stand-in for the Unity engine (UnityEngine.dll): input and GUI events, fed by the host program each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7,
		mouseDown = 0, mouseUp = 1, mouseDrag = 3
	}

	public class Event
	{
		public EventType type;
		public Event (EventType type) { this.type = type; }
		public static Event current { get; set; }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get; set; }
		public Vector3 gravity { get; set; }
	}

	public static class Input
	{
		static bool fire1Down, fire1Held, fire1Up;
		static HashSet<KeyCode> keysUp = new HashSet<KeyCode> (), keysDown = new HashSet<KeyCode> ();
		internal static EventType eventType = EventType.Repaint;

		public static Vector3 mousePosition { get; set; }
		public static bool mousePresent { get; set; }
		public static Touch[] touches { get; set; }
		// a device at rest, unless the host or a test sets it
		public static Gyroscope gyro { get; set; }
		public static Vector3 acceleration { get; set; }

		static Input ()
		{
			mousePresent = true;
			touches = new Touch[0];
			gyro = new Gyroscope { attitude = Quaternion.identity, gravity = new Vector3 (0, -1, 0) };
			acceleration = new Vector3 (0, 0, -1);
		}

		// host: the pointer this frame; down/up are the edges of Fire1 (the left button or a touch)
		public static void SetPointer (Vector3 position, bool down, bool held, bool up)
		{
			mousePosition = position;
			fire1Down = down;
			fire1Held = held || down;
			fire1Up = up;
			eventType = down ? EventType.MouseDown : up ? EventType.MouseUp : held ? EventType.MouseDrag : EventType.Repaint;
		}
		// host: an idle frame keeps a held pointer held, with no event
		public static void SetIdle () { SetPointer (mousePosition, false, fire1Held, false); eventType = EventType.Repaint; }
		public static void SetKey (KeyCode key, bool down) { (down ? keysDown : keysUp).Add (key); }

		internal static void EndFrame ()
		{
			keysUp.Clear ();
			keysDown.Clear ();
		}

		public static bool GetButtonDown (string name) { return name == "Fire1" && fire1Down; }
		public static bool GetButton (string name) { return name == "Fire1" && fire1Held; }
		public static bool GetButtonUp (string name) { return name == "Fire1" && fire1Up; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && fire1Down; }
		public static bool GetKeyUp (KeyCode key) { return keysUp.Contains (key); }
	}
}
