// Stand-in for Unity's Input (Unity 4): state that the host and the tests set; Down/Up last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static Vector3 acceleration { get; private set; }
		/// <summary>
		/// The flag is stored, but touches set here never drive the mouse state, unlike in Unity.
		/// </summary>
		public static bool simulateMouseWithTouches { get; set; } = true;

		public static bool GetMouseButton(int button)
		{
			return mouseHeld[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mouseDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return mouseUp[button];
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return up.Contains(key);
		}

		/// <summary>
		/// Returns the set value at once, with none of the sensitivity and gravity smoothing that
		/// Unity's GetAxis applies. An unset name gives 0, where Unity reports an error for an axis
		/// that is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool anyKey
		{
			get { return held.Count > 0 || mouseHeld[0] || mouseHeld[1] || mouseHeld[2]; }
		}

		public static int touchCount
		{
			get { return touchList.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])touchList.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		public static void SetMousePosition(Vector3 position)
		{
			mousePosition = position;
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			if (mouseHeld[button] != pressed)
			{
				mouseHeld[button] = pressed;
				if (pressed)
				{
					mouseDown[button] = true;
				}
				else
				{
					mouseUp[button] = true;
				}
			}
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed ? held.Add(key) : held.Remove(key))
			{
				(pressed ? down : up).Add(key);
			}
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		public static void SetTouches(params Touch[] current)
		{
			touchList = current == null ? new Touch[0] : (Touch[])current.Clone();
		}

		public static void SetAcceleration(Vector3 value)
		{
			acceleration = value;
		}

		public static void Reset()
		{
			held.Clear();
			axes.Clear();
			for (int i = 0; i < 3; i++)
			{
				mouseHeld[i] = false;
			}
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
			simulateMouseWithTouches = true;
			EndFrame();
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			for (int i = 0; i < 3; i++)
			{
				mouseDown[i] = false;
				mouseUp[i] = false;
			}
		}
	}
}
