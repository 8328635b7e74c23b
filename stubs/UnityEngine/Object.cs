// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Transform): a plain
// object model that keeps the scene's objects, their components and children; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		/// <summary>
		/// Reading the name of a destroyed object still works in this stub, unlike Unity, which
		/// throws MissingReferenceException.
		/// </summary>
		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && this == null; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (t <= 0f) Engine.pendingDestroy.Add(obj);
			else Engine.Schedule(Time.time + t, () => Destroy(obj));
		}
		public static void DestroyImmediate(Object obj)
		{
			if (obj == null) return;
			// A Transform given here is removed like any other component in this stub, unlike
			// Unity, which refuses to destroy a Transform and logs an error.
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			// A child object makes its root persist in this stub, while Unity applies
			// DontDestroyOnLoad only to root objects and warns for others.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			// Only GameObjects and components can be copied in this stub: any other Object gives
			// InvalidCastException and a null original gives NullReferenceException, where Unity
			// clones other assets and throws ArgumentException for null.
			GameObject src = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = src.CopyTree(null, map);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) ((Component)pair.Value).CopyState(from, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			copy.Register();
			return original is Component ? map[original] : copy;
		}

		internal static void Remap(Component to, Component from, Dictionary<Object, Object> map)
		{
			// Every instance field is copied, private and non-serialized ones included, and other
			// reference values such as lists are shared with the original, whereas Unity copies
			// only serialized fields and gives the copy its own lists.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(from);
					if (v is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped)) v = mapped;
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						Array b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
							if (b.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) b.SetValue(m, i);
						v = b;
					}
					f.SetValue(to, v);
				}
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.Scene)
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) found.Add(go);
				else found.AddRange(go.components.Where(c => type.IsInstanceOfType(c)));
			}
			// As in Unity, the array is of the type asked for, so "as T[]" works.
			if (!typeof(Object).IsAssignableFrom(type)) return found.ToArray();
			var typed = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(typed);
			return typed;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad, isAsset, registered;
		bool _active = true;
		/// <summary>
		/// Any string is accepted in this stub, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// There is no range check in this stub, while Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform();
			t.gameObject = this;
			components.Add(t);
			Register();
		}

		internal void Register()
		{
			foreach (GameObject go in SelfAndDescendants())
				if (!go.registered) { go.registered = true; Engine.Scene.Add(go); }
			foreach (GameObject go in SelfAndDescendants().ToList()) go.Wake();
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform child in transform.children.ToList())
				foreach (GameObject go in child.gameObject.SelfAndDescendants()) yield return go;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool active
		{
			get { return _active; }
			set
			{
				if (_active == value) return;
				bool was = activeInHierarchy;
				_active = value;
				Changed(was);
			}
		}
		public bool activeInHierarchy { get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActiveRecursively(bool state)
		{
			var was = SelfAndDescendants().ToDictionary(g => g, g => g.activeInHierarchy);
			foreach (GameObject go in was.Keys) go._active = state;
			foreach (var pair in was) pair.Key.Notify(pair.Value);
		}

		internal void Changed(bool wasActive)
		{
			var was = SelfAndDescendants().ToDictionary(g => g, g => g == this ? wasActive : g.activeInHierarchyIf(this, wasActive));
			foreach (var pair in was) pair.Key.Notify(pair.Value);
		}
		bool activeInHierarchyIf(GameObject changed, bool changedWas)
		{
			if (!_active) return false;
			for (Transform p = transform.parent; p != null; p = p.parent)
			{
				if (p.gameObject == changed) return changedWas;
				if (!p.gameObject._active) return false;
			}
			return true;
		}

		void Notify(bool wasActive)
		{
			bool now = activeInHierarchy;
			if (now == wasActive || isAsset || !registered) return;
			if (now) Wake();
			else
				foreach (Component c in components.ToList())
					if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); if (mb.enabled) mb.Call("OnDisable"); }
		}

		internal void Wake()
		{
			if (!activeInHierarchy || isAsset || !registered) return;
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour mb) mb.Wake();
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) mb.Wake();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal void RemoveComponent(Component c)
		{
			if (!components.Remove(c)) return;
			if (c is MonoBehaviour mb && mb.awoken) { if (mb.enabled && activeInHierarchy) mb.Call("OnDisable"); mb.Call("OnDestroy"); }
			c.destroyed = true;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return SelfAndDescendants().Where(g => includeInactive || g.activeInHierarchy)
				.SelectMany(g => g.components.Where(c => type.IsInstanceOfType(c))).ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		}
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour mb && !mb.destroyed) received |= mb.Call(methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in Engine.Scene.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy))
				{
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(parent == null ? name + "(Clone)" : name, false);
			copy._active = _active;
			copy.tag = tag;
			copy.layer = layer;
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.CopyFrom(transform);
			foreach (Component c in components.Skip(1))
			{
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				if (c is Behaviour b) ((Behaviour)cc).enabledField = b.enabledField;
				copy.components.Add(cc);
				map[c] = cc;
			}
			if (parent != null) copy.transform.SetParentRaw(parent);
			foreach (Transform child in transform.children) child.gameObject.CopyTree(copy.transform, map);
			return copy;
		}
		GameObject(string name, bool register)
		{
			this.name = name;
			var t = new Transform();
			t.gameObject = this;
			components.Add(t);
		}

		internal void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
			bool wasActive = activeInHierarchy;
			foreach (Component c in components.ToList())
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (wasActive && mb.enabled) mb.Call("OnDisable");
					mb.StopAllCoroutines();
					mb.CancelInvoke();
					mb.Call("OnDestroy");
				}
			foreach (Component c in components) c.destroyed = true;
			destroyed = true;
			if (transform.parent != null) transform.parent.children.Remove(transform);
			Engine.Scene.Remove(this);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return gameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// Called by the frame loop each frame for components of active objects (animation, agents).
		internal virtual void EngineUpdate() { }
		// Instantiate: copies the original's fields, pointing references inside the copied tree at the copies.
		internal virtual void CopyState(Component from, Dictionary<Object, Object> map) { Remap(this, from, map); }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) mb.Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				// World position and rotation are kept but localScale is not, so the object's
				// world scale changes under a scaled parent, unlike Unity, which keeps world scale
				// too.
				Vector3 p = position; Quaternion r = rotation;
				bool was = gameObject.activeInHierarchy;
				SetParentRaw(value);
				position = p; rotation = r;
				gameObject.Changed(was);
			}
		}
		internal void SetParentRaw(Transform value)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = value;
			if (value != null) value.children.Add(this);
		}
		internal void CopyFrom(Transform t) { localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale; }

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		/// <summary>
		/// The step is added to localPosition and so is multiplied by the parent's scale, while
		/// Unity moves the object by the rotated vector in world units.
		/// </summary>
		public void Translate(Vector3 t) { localPosition += localRotation * t; }
		public void Translate(Vector3 t, Space space) { if (space == Space.World) position += t; else Translate(t); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void Rotate(Vector3 euler, Space space) { if (space == Space.World) rotation = Quaternion.Euler(euler) * rotation; else Rotate(euler); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
		}
	}

	public enum Space { World, Self }
}
