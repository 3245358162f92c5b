// Stand-in for the Lean Touch asset (touch input): LeanTouch turns the mouse's left button into one
// finger and raises the finger events; only the members the scripts call are here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
	/// <summary>The one finger: always index 0, never over the UI.</summary>
	public class LeanFinger
	{
		public int Index;
		public bool IsOverGui;
		public Vector2 ScreenPosition;
	}

	public class LeanTouch : MonoBehaviour
	{
		/// <summary>The fingers down: the finger is here from its press until after the events of its release.</summary>
		public static List<LeanFinger> Fingers = new List<LeanFinger>();
		public static event Action<LeanFinger> OnFingerDown;
		public static event Action<LeanFinger> OnFingerDrag;
		public static event Action<LeanFinger> OnFingerUp;
		public static event Action<LeanFinger> OnFingerTap;

		// A release is a tap when the press was shorter than this and never moved farther (pixels).
		const float TapTime = 0.5f;
		const float TapDistance = 5f;

		LeanFinger finger;
		Vector2 start;
		float age;
		bool moved;

		void Update()
		{
			Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			if (finger == null && Input.GetMouseButtonDown(0))
			{
				finger = new LeanFinger { Index = 0, IsOverGui = false, ScreenPosition = pos };
				start = pos;
				age = 0f;
				moved = false;
				Fingers.Add(finger);
				Raise(OnFingerDown, finger);
			}
			else if (finger != null && Input.GetMouseButton(0))
			{
				age += Time.deltaTime;
				if (pos != finger.ScreenPosition)
				{
					finger.ScreenPosition = pos;
					moved |= Vector2.Distance(pos, start) > TapDistance;
					Raise(OnFingerDrag, finger);
				}
			}
			if (finger != null && (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0)))
			{
				LeanFinger f = finger;
				f.ScreenPosition = pos;
				moved |= Vector2.Distance(pos, start) > TapDistance;
				Raise(OnFingerUp, f);
				if (!moved && age < TapTime) Raise(OnFingerTap, f);
				Fingers.Remove(f);
				finger = null;
			}
		}

		// Handlers of destroyed objects are skipped (an object destroyed without OnDisable, as by the
		// host's Engine.Reset, stays subscribed).
		static void Raise(Action<LeanFinger> handlers, LeanFinger f)
		{
			if (handlers == null) return;
			foreach (Action<LeanFinger> h in handlers.GetInvocationList())
			{
				UnityEngine.Object o = h.Target as UnityEngine.Object;
				if (ReferenceEquals(o, null) || o != null) h(f);
			}
		}

		void OnEnable()
		{
			// Only one LeanTouch runs at a time: a finger left by an earlier one is gone.
			Fingers.Clear();
		}

		void OnDisable()
		{
			if (finger != null)
			{
				Fingers.Remove(finger);
				finger = null;
			}
		}
	}
}
