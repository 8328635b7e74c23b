// Stand-in for the Unity engine's Android bridge (AndroidJavaClass/AndroidJavaObject): there is no
// Java VM here; calls on a plug-in object are kept so a test can see what the game asked of it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public readonly string className;
		public readonly List<(string method, object[] args)> calls = new List<(string, object[])>();
		public AndroidJavaObject(string className) { this.className = className; }
		public void Call(string method, params object[] args) { calls.Add((method, args)); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T CallStatic<T>(string method, params object[] args) where T : AndroidJavaObject
		{
			calls.Add((method, args));
			return (T)new AndroidJavaObject(className);
		}
	}
}
