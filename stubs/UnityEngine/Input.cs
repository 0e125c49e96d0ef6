// Stands in for the engine's Input: keys, one touch (which also drives mouse button 0, as on a
// device), the tilt of the device and the "Horizontal" axis. The host sets them with the Set...
// calls below; a key pressed, or a touch begun or ended, shows for one frame, the frame the host steps next.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		A = 97,
		D = 100,
		RightArrow = 275,
		LeftArrow = 276
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		private static readonly List<Touch> sTouches = new List<Touch>();

		static Input()
		{
			Engine.Resetting += Clear;
		}

		public static Vector3 acceleration { get; private set; }
		public static Vector3 mousePosition { get; private set; }

		public static int touchCount
		{
			get { return sTouches.Count; }
		}

		public static Touch GetTouch(int pIndex)
		{
			return sTouches[pIndex];
		}

		public static bool GetKey(KeyCode pKey)
		{
			return sHeld.Contains(pKey);
		}

		public static bool GetKeyDown(KeyCode pKey)
		{
			return sDown.Contains(pKey);
		}

		/// <summary>-1, 0 or 1 from the held left/A and right/D keys; the only axis set up.</summary>
		public static float GetAxis(string pAxisName)
		{
			if (pAxisName != "Horizontal")
				throw new ArgumentException("Input Axis " + pAxisName + " is not setup.");
			float value = 0f;
			if (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A))
				value -= 1f;
			if (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D))
				value += 1f;
			return value;
		}

		public static bool GetMouseButton(int pButton)
		{
			return pButton == 0 && sTouches.Count > 0 && sTouches[0].phase != TouchPhase.Ended;
		}

		public static bool GetMouseButtonDown(int pButton)
		{
			return pButton == 0 && sTouches.Count > 0 && sTouches[0].phase == TouchPhase.Began;
		}

		#region Host calls
		public static void SetKey(KeyCode pKey, bool pDown)
		{
			if (pDown && sHeld.Add(pKey))
				sDown.Add(pKey);
			else if (!pDown)
				sHeld.Remove(pKey);
		}

		/// <summary>Tilts the device sideways: acceleration.x, -1 (left) to 1 (right).</summary>
		public static void SetTilt(float pX)
		{
			acceleration = new Vector3(pX, acceleration.y, acceleration.z);
		}

		/// <summary>Puts a finger down at this screen point, or moves the finger that is down there.</summary>
		public static void SetTouch(float pX, float pY)
		{
			var position = new Vector2(pX, pY);
			mousePosition = position;
			if (sTouches.Count == 0 || sTouches[0].phase == TouchPhase.Ended)
			{
				sTouches.Clear();
				sTouches.Add(new Touch { fingerId = 0, position = position, phase = TouchPhase.Began });
			}
			else if (sTouches[0].position != position)
				sTouches[0] = new Touch { fingerId = 0, position = position, phase = sTouches[0].phase == TouchPhase.Began ? TouchPhase.Began : TouchPhase.Moved };
		}

		/// <summary>Lifts the finger: the touch ends in the next frame and is gone after it.</summary>
		public static void ReleaseTouch()
		{
			if (sTouches.Count > 0)
				sTouches[0] = new Touch { fingerId = 0, position = sTouches[0].position, phase = TouchPhase.Ended };
		}
		#endregion

		/// <summary>Called by Engine.Step at the end of each frame: a key pressed, or a touch begun or ended, has been seen.</summary>
		internal static void EndFrame()
		{
			sDown.Clear();
			if (sTouches.Count == 0)
				return;
			if (sTouches[0].phase == TouchPhase.Ended)
				sTouches.Clear();
			else
				sTouches[0] = new Touch { fingerId = 0, position = sTouches[0].position, phase = TouchPhase.Stationary };
		}

		private static void Clear()
		{
			sHeld.Clear();
			sDown.Clear();
			sTouches.Clear();
			acceleration = Vector3.zero;
			mousePosition = Vector3.zero;
		}
	}
}
