// Shared set-up: a fresh engine, fresh static state of the game and the stand-ins, saves in a new folder.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host
{
	// Empties the scene and re-runs every static initializer of the game and the SDK stand-ins,
	// since the game keeps its state in statics; returns the folder the saves go to.
	public static string Fresh()
	{
		Engine.Reset();
		foreach (System.Type t in typeof(GameData).Assembly.GetTypes().Concat(typeof(Muneris).Assembly.GetTypes()))
			if (t.TypeInitializer != null && !t.ContainsGenericParameters && t.Namespace != "UnityEngine")
				t.TypeInitializer.Invoke(null, null);
		Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test").FullName;
		return Application.persistentDataPath;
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
