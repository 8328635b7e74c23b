// Stand-in for the Unity engine (Input, Touch, keys, the on-screen keyboard): a test sets the
// touches, keys and typed text that a person would give.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum KeyCode { None, Escape, Menu, Return }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static string inputString = "";
		public static DeviceOrientation deviceOrientation = DeviceOrientation.LandscapeLeft;
		public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		internal static void Reset() { touches = new Touch[0]; inputString = ""; keysUp.Clear(); TouchScreenKeyboard.typed = null; }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public class TouchScreenKeyboard
	{
		// What the person types; a test sets it: the next opened keyboard shows it, and the person
		// presses Done a frame later (active false, done true), as on a device.
		public static string typed;
		public string text;
		public bool active = true;
		public bool done;

		public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
		{
			var k = new TouchScreenKeyboard { text = typed ?? text };
			if (typed != null) Engine.Schedule(Time.time + Engine.FrameTime, () => { k.done = true; k.active = false; });
			return k;
		}
	}
}
