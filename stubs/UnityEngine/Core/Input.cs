// Stand-in for Unity's UnityEngine.Input: no device; the host feeds keys, axes, mouse, touches and tilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static readonly Dictionary<string, KeyCode> s_Buttons = new Dictionary<string, KeyCode> { { "Fire1", KeyCode.Mouse0 }, { "Jump", KeyCode.Space }, { "Cancel", KeyCode.Escape }, { "Submit", KeyCode.Return } };
		internal static readonly List<Touch> s_Touches = new List<Touch>();

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }
		public static DeviceOrientation deviceOrientation { get; set; }
		public static bool touchSupported { get { return true; } }
		public static bool multiTouchEnabled { get; set; } = true;
		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool anyKey { get { return s_Held.Count > 0; } }
		public static bool anyKeyDown { get { return s_Down.Count > 0; } }

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(Parse(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// Only the four buttons mapped in s_Buttons exist, and any other name gives false, while
		/// Unity throws for a button that is not set up.
		/// </summary>
		public static bool GetButton(string name) { return s_Buttons.TryGetValue(name, out KeyCode k) && GetKey(k); }
		public static bool GetButtonDown(string name) { return s_Buttons.TryGetValue(name, out KeyCode k) && GetKeyDown(k); }
		public static bool GetButtonUp(string name) { return s_Buttons.TryGetValue(name, out KeyCode k) && GetKeyUp(k); }
		/// <summary>
		/// An axis that was never set gives 0 here, while Unity throws for an axis that is not set
		/// up.
		/// </summary>
		public static float GetAxis(string name) { return s_Axes.TryGetValue(name, out float v) ? v : 0f; }
		/// <summary>
		/// Snaps to -1, 0 or 1, so 0.4 gives 1, while Unity returns analog axes unsnapped.
		/// </summary>
		public static float GetAxisRaw(string name) { float v = GetAxis(name); return v > 0 ? 1 : v < 0 ? -1 : 0; }

		static KeyCode Parse(string name)
		{
			string n = name.Replace(" ", "");
			if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
			if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
			// An unknown key name maps to KeyCode.None and so reads as not pressed, while Unity
			// throws.
			return Enum.TryParse(n, true, out KeyCode k) ? k : KeyCode.None;
		}

		// The host's part: what the devices would report.
		internal static void Press(KeyCode key) { if (s_Held.Add(key)) s_Down.Add(key); }
		internal static void Release(KeyCode key) { if (s_Held.Remove(key)) s_Up.Add(key); }
		internal static void SetAxis(string name, float value) { s_Axes[name] = value; }
		internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }
		internal static void Reset() { s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Axes.Clear(); s_Touches.Clear(); mousePosition = Vector3.zero; acceleration = Vector3.zero; }
	}
}
