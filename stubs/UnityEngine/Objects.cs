// Stand-in of the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool bDestroyed;
		[NonSerialized] string strName = "";

		public string name
		{
			get { return this is Component c && c.go != null ? c.go.name : strName; }
			set { if (this is Component c && c.go != null) c.go.name = value; else strName = value ?? ""; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool bANull = a is null || a.bDestroyed, bBNull = b is null || b.bDestroyed;
			if (bANull || bBNull) return bANull && bBNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object other ? this == other : (o == null && bDestroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		/// <summary>
		/// The id comes from RuntimeHelpers.GetHashCode, which two live objects can share, unlike
		/// Unity's instance ids, which differ for every object.
		/// </summary>
		public int GetInstanceID() { return GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }

		public static Object Instantiate(Object original, Transform parent)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				return copy;
			}
			var map = new Dictionary<object, object>();
			GameObject clone = Cloner.CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			Cloner.CopyFields(map);
			if (parent != null) clone.transform.SetParent(parent, false);
			if (clone.activeInHierarchy) EngineHost.Activate(clone);
			return (Object)map[original];
		}

		public static void Destroy(Object obj) { if (obj != null) EngineHost.DestroyNow(obj); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var result = new List<Object>();
			foreach (GameObject go in EngineHost.AllObjects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) result.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) result.Add(c);
			}
			return result.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool bActiveSelf = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string strName) : this(strName, new Type[0]) { }
		public GameObject(string strName, params Type[] componentTypes)
		{
			name = strName;
			Transform tr = componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			tr.go = this;
			components.Add(tr);
			EngineHost.Register(this);
			foreach (Type t in componentTypes) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return bActiveSelf; } }
		public bool activeInHierarchy { get { return !bDestroyed && bActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		// The old property: reads the object's own flag, as the scripts expect.
		public bool active { get { return bActiveSelf; } set { SetActive(value); } }

		public void SetActive(bool bValue)
		{
			if (bActiveSelf == bValue || bDestroyed) return;
			bool bWas = activeInHierarchy;
			bActiveSelf = bValue;
			bool bNow = activeInHierarchy;
			if (bNow && !bWas) EngineHost.Activate(this);
			else if (bWas && !bNow) EngineHost.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (transform is RectTransform) return transform;
				var rt = new RectTransform();
				rt.TakeOver(transform);
				components[0] = rt;
				return rt;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy) EngineHost.ActivateComponent(c);
			return c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) EngineHost.Register(mb);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.bDestroyed); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.bDestroyed).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool bIncludeInactive) { return GetComponentsInChildren<T>(bIncludeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool bIncludeInactive)
		{
			var result = new List<T>();
			foreach (GameObject go in transform.SelfAndDescendants())
				if (bIncludeInactive || go.activeInHierarchy) result.AddRange(go.GetComponents<T>());
			return result.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform tr = transform; tr != null; tr = tr.parent)
			{
				if (!tr.gameObject.activeInHierarchy) continue;
				T c = tr.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string strMethod, object value)
		{
			if (!activeInHierarchy) return;
			bool bFound = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.bDestroyed) bFound |= EngineHost.CallMessage(mb, strMethod, value);
			if (!bFound)
				Debug.LogError("SendMessage " + strMethod + " has no receiver on " + name);
		}
		// Active objects only, by name or by a "parent/child" path ("/root/child" anchors at a root).
		public static GameObject Find(string strName)
		{
			string[] parts = strName.Split('/');
			bool bRooted = strName.StartsWith("/");
			foreach (GameObject go in EngineHost.AllObjects)
			{
				if (!go.activeInHierarchy) continue;
				Transform tr = go.transform;
				int i = parts.Length - 1;
				for (; i >= 0 && parts[i] != ""; i--)
				{
					if (tr == null || tr.name != parts[i]) break;
					tr = tr.parent;
				}
				if ((i < 0 || parts[i] == "") && (!bRooted || tr == null)) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string strTag) { return FindGameObjectsWithTag(strTag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined matches nothing in this stub, so the result is an empty array
		/// and FindGameObjectWithTag gives null. Unity instead throws a UnityException when the tag
		/// is missing from the project's tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string strTag)
		{
			return EngineHost.AllObjects.Where(go => go.activeInHierarchy && go.tag == strTag).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool bIncludeInactive) { return go.GetComponentInChildren<T>(bIncludeInactive); }
		public void SendMessage(string strMethod, object value) { go.SendMessage(strMethod, value); }
	}

	public class Behaviour : Component
	{
		bool bEnabled = true;
		public bool enabled
		{
			get { return bEnabled; }
			set
			{
				if (bEnabled == value) return;
				bEnabled = value;
				if (this is MonoBehaviour mb && go != null && go.activeInHierarchy && !bDestroyed)
					EngineHost.EnableChanged(mb);
			}
		}
		public bool isActiveAndEnabled { get { return bEnabled && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool bAwoken, bStarted, bOnEnableSent;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { EngineHost.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, c => c.routine == routine); }

		public void Invoke(string strMethod, float fTime) { EngineHost.AddInvoke(this, strMethod, fTime); }
	}

	// Instantiate's deep copy: the hierarchy, then each component's serialized fields, with
	// references into the copied hierarchy pointed at the copies.
	static class Cloner
	{
		internal static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			var clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			clone.tag = source.tag;
			clone.layer = source.layer;
			clone.bActiveSelf = source.bActiveSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component c in source.components.Skip(1))
			{
				if (c.bDestroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childClone = CloneTree(child.gameObject, map);
				childClone.transform.parentTr = clone.transform;
				clone.transform.children.Add(childClone.transform);
			}
			return clone;
		}

		internal static void CopyFields(Dictionary<object, object> map)
		{
			foreach (var pair in map.ToArray())
				if (pair.Key is Component source) CopyObjectFields(source, pair.Value, typeof(Object), map);
		}

		static void CopyObjectFields(object source, object target, Type stop, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				bool bEngine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!bEngine && ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !IsSerialized(f.FieldType))) continue;
					f.SetValue(target, MapValue(f.GetValue(source), map));
				}
			}
		}

		// The field types Unity keeps for a script: simple values, engine structs and objects,
		// [Serializable] classes of the scripts, and arrays or lists of these.
		static bool IsSerialized(Type t)
		{
			// The recursion accepts arrays or Lists whose elements are themselves arrays or Lists,
			// such as int[][] or List<List<int>>. Unity's serializer does not keep such fields, so
			// Instantiate copies them here but not in Unity.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerialized(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Assembly == typeof(Object).Assembly)
				|| (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System"));
		}

		static object MapValue(object value, Dictionary<object, object> map)
		{
			// A null field of a [Serializable] script class stays null in the copy. Unity's
			// serializer keeps such fields inline without null, so its clone gets a new default
			// instance instead.
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(MapValue(item, map));
				return copy;
			}
			if (IsSerialized(type) && !type.IsArray)
			{
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
					? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyObjectFields(value, copy, typeof(object), map);
				return copy;
			}
			return value;
		}
	}
}
