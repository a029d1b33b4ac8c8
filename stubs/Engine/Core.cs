// Stand-in for Unity's UnityEngine core objects: Object, GameObject, Component, Transform/RectTransform, MonoBehaviour, Camera, Sprite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public class Object
	{
		internal bool m_Destroyed;
		string m_Name;
		public virtual string name { get => m_Name; set => m_Name = value; }

		public override string ToString() => name + " (" + GetType().Name + ")";
		public override bool Equals(object o) => o is Object b ? this == b : o == null && !this;
		public override int GetHashCode() => base.GetHashCode();
		public static implicit operator bool(Object o) => (object)o != null && !o.m_Destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, true);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
		{
			T t = (T)Clone(original, parent, false);
			Transform tr = (t as GameObject)?.transform ?? (t as Component)?.transform;
			if (tr != null) { tr.position = position; tr.rotation = rotation; }
			return t;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (!obj) return;
			if (t > 0f) PlayerLoop.Post(() => Destroy(obj), t);
			else PlayerLoop.s_ToDestroy.Add(obj);
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject root in PlayerLoop.s_Roots.ToArray())
			{
				T c = root.GetComponentInChildren<T>();
				if (c != null) return c;
			}
			return null;
		}

		// Instantiate: copy the hierarchy, new components by constructor, then their serialized fields with references re-pointed into the copy.
		static Object Clone(Object original, Transform parent, bool worldStays)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool was = PlayerLoop.s_Building;
			PlayerLoop.s_Building = true;
			GameObject copy;
			try { copy = CloneTree(src, map); }
			finally { PlayerLoop.s_Building = was; }
			foreach (var kv in map)
				if (kv.Key is Component) Serializer.CopyFields(kv.Key, kv.Value, map);
			copy.name = src.name + "(Clone)";
			if (!was)
			{
				PlayerLoop.EnterScene(copy);
				if (parent != null) copy.transform.SetParent(parent, worldStays);
				if (copy.activeInHierarchy) PlayerLoop.ActiveChanged(copy, true);
			}
			else if (parent != null) copy.transform.SetParent(parent, worldStays);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { m_Active = src.m_Active, tag = src.tag, layer = src.layer };
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform ch in src.transform.m_Children)
				CloneTree(ch.gameObject, map).transform.Attach(go.transform);
			return go;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_Scene;
		string m_Tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// Every new GameObject gets a RectTransform here; in Unity a plain GameObject gets a
			// plain Transform.
			Attach(new RectTransform());
			if (!PlayerLoop.s_Building) PlayerLoop.EnterScene(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform => (Transform)m_Components[0];
		public GameObject gameObject => this;
		public string tag { get => m_Tag; set => m_Tag = value; }
		public bool CompareTag(string t) => m_Tag == t;
		public bool activeSelf => m_Active;
		public bool activeInHierarchy => m_Active && (transform.m_Parent == null || transform.m_Parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (m_Scene && was != activeInHierarchy) PlayerLoop.ActiveChanged(this, !was);
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			if (typeof(Transform).IsAssignableFrom(t)) return transform;
			Component c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			if (m_Scene && c is MonoBehaviour mb)
			{
				PlayerLoop.Register(mb);
				if (activeInHierarchy) PlayerLoop.Awaken(mb);
			}
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type t) => m_Components.FirstOrDefault(c => !c.m_Destroyed && t.IsInstanceOfType(c));
		public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool includeInactive)
		{
			list.AddRange(GetComponents<T>());
			foreach (Transform ch in transform.m_Children)
				if (includeInactive || ch.gameObject.m_Active) ch.gameObject.Collect(list, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.m_Parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		// Active objects by name, or by path from a root when the name holds '/'.
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				GameObject go = PlayerLoop.Find(name.TrimStart('/'));
				return go != null && go.activeInHierarchy ? go : null;
			}
			foreach (GameObject root in PlayerLoop.s_Roots.ToArray())
			{
				GameObject go = FindActive(root, name);
				if (go != null) return go;
			}
			return null;
		}
		static GameObject FindActive(GameObject go, string name)
		{
			if (!go.m_Active || go.m_Destroyed) return null;
			if (go.name == name) return go;
			foreach (Transform ch in go.transform.m_Children)
			{
				GameObject r = FindActive(ch.gameObject, name);
				if (r != null) return r;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.transform;
		public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public bool CompareTag(string t) => m_GameObject.CompareTag(t);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type t) => m_GameObject.GetComponent(t);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Vector3 m_LocalEuler;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		public Transform parent { get => m_Parent; set => SetParent(value); }
		public Transform root => m_Parent == null ? this : m_Parent.root;
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Vector3 position
		{
			// World position is the sum of local positions up the chain, ignoring parent rotation
			// and scale, unlike Unity.
			get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
			set => m_LocalPosition = m_Parent == null ? value : value - m_Parent.position;
		}
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
		public Vector3 localEulerAngles { get => m_LocalEuler; set => m_LocalEuler = Quaternion.Euler(value).eulerAngles; }
		public Vector3 eulerAngles
		{
			// World angles add parent and local Euler angles here, while Unity composes the
			// rotations.
			get => m_Parent == null ? m_LocalEuler : Quaternion.Euler(m_Parent.eulerAngles + m_LocalEuler).eulerAngles;
			set => localEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles;
		}
		public Quaternion localRotation { get => Quaternion.Euler(m_LocalEuler); set => localEulerAngles = value.eulerAngles; }
		public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }
		/// <summary>
		/// Only subtracts the position; Unity's also undoes rotation and scale.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 p) => p - position;

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == m_Parent) return;
			for (Transform t = p; t != null; t = t.m_Parent) if (t == this) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 wp = position;
			Detach();
			if (p != null) Attach(p);
			else if (gameObject.m_Scene) PlayerLoop.s_Roots.Add(gameObject);
			if (worldPositionStays) position = wp;
			if (gameObject.m_Scene && wasActive != gameObject.activeInHierarchy) PlayerLoop.ActiveChanged(gameObject, !wasActive);
		}
		internal void Attach(Transform p)
		{
			m_Parent = p;
			p.m_Children.Add(this);
		}
		internal void Detach()
		{
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			else PlayerLoop.s_Roots.Remove(gameObject);
			m_Parent = null;
		}
		List<Transform> Siblings => m_Parent != null ? m_Parent.m_Children : null;
		public int GetSiblingIndex() => Siblings?.IndexOf(this) ?? PlayerLoop.s_Roots.IndexOf(gameObject);
		public void SetSiblingIndex(int index)
		{
			List<Transform> s = Siblings;
			// A root object keeps its place here, while Unity reorders roots in the scene.
			if (s == null) return;
			s.Remove(this);
			s.Insert(Math.Clamp(index, 0, s.Count), this);
		}
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		// A child by relative path ("a/b"), inactive ones included.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.m_Children.FirstOrDefault(c => c.name == part && !c.m_Destroyed);
				if (t == null) return null;
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get => localPosition;
			// anchoredPosition is just the local x and y here; in Unity it is measured from the
			// anchors, so it need not equal the local position.
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && gameObject.m_Scene) PlayerLoop.EnabledChanged(mb);
			}
		}
		public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnabled;

		public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine c) { if (c != null) c.m_Done = true; }
		public void StopCoroutine(IEnumerator routine) => PlayerLoop.StopCoroutines(this, routine);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
	}

	// Art is not shipped: a sprite is a named blank placeholder.
	public class Sprite : Object
	{
		internal Sprite(string name) { this.name = name; }
	}

	// Placeholder camera: maps viewport and screen points onto a world plane centred on the screen, in pixels.
	public class Camera : Behaviour
	{
		static Camera s_Main;
		public static Camera main
		{
			get
			{
				if (!s_Main)
				{
					bool was = PlayerLoop.s_Building;
					PlayerLoop.s_Building = true;
					// With no camera this makes and returns one tagged MainCamera; Unity's
					// Camera.main gives null when no enabled camera has that tag.
					s_Main = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
					PlayerLoop.s_Building = was;
				}
				return s_Main;
			}
		}
		internal static void ResetMain() => s_Main = null;
		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
		public Vector3 ViewportToWorldPoint(Vector3 v) => new Vector3((v.x - 0.5f) * Screen.width, (v.y - 0.5f) * Screen.height, v.z);
		public Vector3 WorldToScreenPoint(Vector3 w) => new Vector3(w.x + Screen.width / 2f, w.y + Screen.height / 2f, w.z);
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z);
	}

	public class Canvas : Behaviour
	{
	}

	// Copies serialized field values (public or [SerializeField]) between components of a cloned hierarchy.
	static class Serializer
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] Fields(Type type)
		{
			if (s_Fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
						&& !typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						list.Add(f);
			return s_Fields[type] = list.ToArray();
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
				if (TryCopy(f.GetValue(src), map, depth, out object v)) f.SetValue(dst, v);
		}

		static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object r)
		{
			r = v;
			if (v == null || v is string || v is ValueType) return true;
			if (v is Object o) { r = map.TryGetValue(o, out Object m) ? m : o; return true; }
			if (depth > 8) return false;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), map, depth + 1, out object e)) n.SetValue(e, i);
				r = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) n.Add(TryCopy(x, map, depth + 1, out object e) ? e : null);
				r = n;
				return true;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.GetConstructor(Type.EmptyTypes) == null) return false;
			r = Activator.CreateInstance(t);
			CopyFields(v, r, map, depth + 1);
			return true;
		}
	}
}
