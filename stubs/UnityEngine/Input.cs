// Stand-in for UnityEngine.Input: keys, axes, mouse and touches, fed by the host through the setters.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Dictionary<string, bool> keys = new Dictionary<string, bool>();
		static readonly Dictionary<string, int> keyChangeFrame = new Dictionary<string, int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static List<string> joysticks = new List<string>();

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get; private set; }

		public static void SetKey(KeyCode key, bool down)
		{
			SetKey(KeyName(key), down);
		}

		public static void SetKey(string name, bool down)
		{
			name = name.ToLowerInvariant();
			if (GetKey(name) == down)
				return;
			keys[name] = down;
			keyChangeFrame[name] = Time.frameCount + 1;
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		public static void SetMousePosition(Vector3 position)
		{
			mousePosition = position;
		}

		public static void SetMouseButton(int button, bool down)
		{
			SetKey(KeyName(KeyCode.Mouse0 + button), down);
		}

		public static void SetTouchCount(int count)
		{
			touchCount = count;
		}

		static string KeyName(KeyCode key)
		{
			if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
				return ((int)(key - KeyCode.Alpha0)).ToString();
			switch (key)
			{
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.Return: return "return";
				case KeyCode.LeftShift: return "left shift";
				case KeyCode.RightShift: return "right shift";
				case KeyCode.LeftControl: return "left ctrl";
				case KeyCode.RightControl: return "right ctrl";
				case KeyCode.Mouse0: return "mouse 0";
				case KeyCode.Mouse1: return "mouse 1";
				case KeyCode.Mouse2: return "mouse 2";
			}
			return key.ToString().ToLowerInvariant();
		}

		static bool Changed(string name)
		{
			int frame;
			return keyChangeFrame.TryGetValue(name, out frame) && frame == Time.frameCount;
		}

		public static bool GetKey(string name)
		{
			bool down;
			return keys.TryGetValue(name.ToLowerInvariant(), out down) && down;
		}

		public static bool GetKey(KeyCode key)
		{
			return GetKey(KeyName(key));
		}

		public static bool GetKeyDown(string name)
		{
			return GetKey(name) && Changed(name.ToLowerInvariant());
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return GetKeyDown(KeyName(key));
		}

		public static bool GetKeyUp(string name)
		{
			return !GetKey(name) && Changed(name.ToLowerInvariant());
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return GetKeyUp(KeyName(key));
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			return Mathf.Sign(GetAxis(axisName)) * Mathf.Ceil(Mathf.Abs(GetAxis(axisName)));
		}

		public static string[] GetJoystickNames()
		{
			return joysticks.ToArray();
		}

		public static void SetJoystickNames(params string[] names)
		{
			joysticks = new List<string>(names);
		}

		public static bool GetMouseButton(int button)
		{
			return GetKey(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return GetKeyUp(KeyCode.Mouse0 + button);
		}

		internal static void Clear()
		{
			keys.Clear();
			keyChangeFrame.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
			touchCount = 0;
			joysticks = new List<string>();
		}
	}
}
