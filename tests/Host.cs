// Shared set-up: a fresh engine, fresh static state of the game and the stand-ins, saves in a new folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host
{
	static List<Action> restore;

	// The game keeps its state in statics: the first call notes every static field's first value
	// (of the game and the SDK stand-ins), each call puts them back.
	static void ResetStatics()
	{
		if (restore == null)
		{
			restore = new List<Action>();
			foreach (Type t in typeof(GameData).Assembly.GetTypes().Concat(typeof(Muneris).Assembly.GetTypes()))
			{
				if (t.ContainsGenericParameters || t.Namespace == "UnityEngine") continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral) restore.Add(Restorer(f, f.GetValue(null)));
			}
		}
		foreach (Action a in restore) a();
	}

	static Action Restorer(FieldInfo f, object first)
	{
		if (first is IList list && !(first is Array))
		{
			object[] items = list.Cast<object>().ToArray();
			return () => { var l = (IList)(f.IsInitOnly ? f.GetValue(null) : Activator.CreateInstance(first.GetType())); l.Clear(); foreach (object i in items) l.Add(i); if (!f.IsInitOnly) f.SetValue(null, l); };
		}
		if (first is IDictionary dict)
		{
			var entries = new List<DictionaryEntry>();
			for (IDictionaryEnumerator e = dict.GetEnumerator(); e.MoveNext();) entries.Add(e.Entry);
			return () => { var d = (IDictionary)(f.IsInitOnly ? f.GetValue(null) : Activator.CreateInstance(first.GetType())); d.Clear(); foreach (DictionaryEntry e in entries) d.Add(e.Key, e.Value); if (!f.IsInitOnly) f.SetValue(null, d); };
		}
		if (f.IsInitOnly) return () => { };
		return () => f.SetValue(null, first is Array a ? a.Clone() : first);
	}

	// Empties the scene and puts the statics back; returns the folder the saves go to.
	public static string Fresh(string saves = null)
	{
		Engine.Reset();
		ResetStatics();
		Application.persistentDataPath = saves ?? Directory.CreateTempSubdirectory("game-test").FullName;
		return Application.persistentDataPath;
	}

	// The boot scene as the example builds it, run until the title screen's level is loaded.
	public static Initialization Boot(string saves = null)
	{
		Fresh(saves);
		Initialization init = Program.BuildBootScene();
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "TitleScreen"));
		return init;
	}

	// A finger down and up on a button, as FingerManager sends them to what it hits.
	public static void Tap(Component button)
	{
		var touch = new FingerTouch(button.transform.position, Vector2.zero);
		button.SendMessage("FingerBegin", touch, SendMessageOptions.DontRequireReceiver);
		button.SendMessage("FingerEnd", touch, SendMessageOptions.DontRequireReceiver);
	}

	public static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	// A child object under parent, with the components given.
	public static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		foreach (System.Type c in components) go.AddComponent(c);
		return go;
	}

	// A prefab: an object out of the scene, handed to Resources under path when one is given.
	public static GameObject Prefab(string path, string name, params System.Type[] components)
	{
		var go = new GameObject(name);
		go.active = false;
		foreach (System.Type c in components) go.AddComponent(c);
		Resources.Add(path ?? "prefab-" + name, go);
		go.active = true;
		return go;
	}
}
