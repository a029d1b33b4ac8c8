// Stand-in for Unity's Resources: prefabs are built from the prefab list (Resources/Prefabs/*.txt), missing art is a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, string[]> s_Lines;
		static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string), Object> s_Assets = new Dictionary<(Type, string), Object>();
		static Dictionary<string, Type> s_Types;

		internal static void Clear()
		{
			s_Lines = null;
			s_Prefabs.Clear();
			s_Assets.Clear();
		}

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		// The prefab of that list line (a template outside the scene); a sprite or data asset no line has is a named placeholder.
		public static Object Load(string path, Type type)
		{
			// Only the name after the last slash picks the asset, so folders are ignored and two
			// paths ending in the same name give the same object; Unity resolves the whole path
			// under a Resources folder.
			string name = path.Substring(path.LastIndexOf('/') + 1);
			GameObject prefab = Prefab(name);
			if (prefab != null)
			{
				if (type.IsInstanceOfType(prefab)) return prefab;
				if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			}
			// Where Unity returns null for a name it has no asset for, this stub returns null only
			// for types other than Sprite and ScriptableObject; for those two it makes one
			// placeholder per type and name and returns that same object on later calls.
			if (type != typeof(Sprite) && !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			if (!s_Assets.TryGetValue((type, name), out Object asset))
			{
				asset = type == typeof(Sprite) ? new Sprite(name) : ScriptableObject.CreateInstance(type);
				asset.name = name;
				s_Assets[(type, name)] = asset;
			}
			return asset;
		}

		static GameObject Prefab(string name)
		{
			if (s_Prefabs.TryGetValue(name, out GameObject go)) return go;
			if (s_Lines == null)
			{
				s_Lines = new Dictionary<string, string[]>();
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Prefabs");
				if (Directory.Exists(dir))
					foreach (string file in Directory.GetFiles(dir, "*.txt").OrderBy(f => f))
						foreach (string line in File.ReadAllLines(file))
						{
							string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
							if (tokens.Length > 0 && !tokens[0].StartsWith("#")) s_Lines[tokens[0]] = tokens;
						}
			}
			if (!s_Lines.TryGetValue(name, out string[] spec)) return null;
			return s_Prefabs[name] = Build(spec);
		}

		// <PrefabName> <RootComponentType|-> [field=N | @Tag | child/path[:Type,...][@Tag] | !child/path (starts inactive)]...
		static GameObject Build(string[] spec)
		{
			bool was = PlayerLoop.s_Building;
			PlayerLoop.s_Building = true;
			try
			{
				var root = new GameObject(spec[0]);
				var counts = new Dictionary<string, int>();
				var inactive = new List<string>();
				if (spec.Length > 1 && spec[1] != "-") AddType(root, spec[1]);
				foreach (string opt in spec.Skip(2))
				{
					Match m = Regex.Match(opt, @"^(\w+)=(\d+)$");
					if (m.Success) { counts[m.Groups[1].Value] = int.Parse(m.Groups[2].Value); continue; }
					if (opt.StartsWith("@")) { root.tag = opt.Substring(1); continue; }
					if (opt.StartsWith("!")) { inactive.Add(opt.Substring(1)); continue; }
					string path = opt, types = null, tag = null;
					int at = path.IndexOf('@');
					if (at >= 0) { tag = path.Substring(at + 1); path = path.Substring(0, at); }
					int colon = path.IndexOf(':');
					if (colon >= 0) { types = path.Substring(colon + 1); path = path.Substring(0, colon); }
					GameObject child = root;
					foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
						child = child.transform.Find(part)?.gameObject ?? NewChild(child, part);
					if (types != null) foreach (string t in types.Split(',', StringSplitOptions.RemoveEmptyEntries)) AddType(child, t);
					if (tag != null) child.tag = tag;
				}
				foreach (Component c in root.GetComponentsInChildren<Component>(true)) Fill(c, counts, 0);
				foreach (string path in inactive)
				{
					Transform t = root.transform.Find(path);
					if (t == null) Debug.LogError("Prefab list: " + spec[0] + " has no child " + path);
					else t.gameObject.m_Active = false;
				}
				return root;
			}
			finally { PlayerLoop.s_Building = was; }
		}

		static GameObject NewChild(GameObject parent, string name)
		{
			var go = new GameObject(name);
			go.transform.Attach(parent.transform);
			return go;
		}

		static void AddType(GameObject go, string name)
		{
			Type t = FindType(name);
			if (t == null) Debug.LogError("Prefab list: unknown component type " + name);
			else if (go.GetComponent(t) == null) go.AddComponent(t);
		}

		static Type FindType(string name)
		{
			if (s_Types == null || !s_Types.ContainsKey(name)) LoadTypes();
			return s_Types.TryGetValue(name, out Type r) ? r : null;
		}
		static void LoadTypes()
		{
			s_Types = new Dictionary<string, Type>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
					if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition) s_Types.TryAdd(t.Name, t);
			}
		}

		// The one concrete component type for a field's type (itself, or the only component implementing/deriving it).
		static Type Concrete(Type t)
		{
			if (!t.IsAbstract && !t.IsInterface) return t;
			if (s_Types == null) LoadTypes();
			Type[] all = s_Types.Values.Where(t.IsAssignableFrom).Take(2).ToArray();
			return all.Length == 1 ? all[0] : null;
		}

		// Null Component/GameObject/Sprite fields (and empty lists/arrays of them) get a child named after the field.
		static void Fill(Component c, Dictionary<string, int> counts, int depth)
		{
			// Unlike a Unity prefab, whose unset references stay null, empty reference fields here
			// get objects made for them; nesting stops after five levels of made components.
			if (depth > 4) return;
			foreach (FieldInfo f in Serializer.Fields(c.GetType()))
			{
				Type ft = f.FieldType;
				Type elem = ft.IsArray ? ft.GetElementType()
					: ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
				Type et = elem ?? ft;
				if (et != typeof(GameObject) && et != typeof(Sprite) && !typeof(Component).IsAssignableFrom(et) && !et.IsInterface) continue;
				if (et == typeof(Sprite) && f.DeclaringType.Assembly == typeof(Resources).Assembly) continue; // an Image shows no sprite until one is set
				object cur = f.GetValue(c);
				if (elem == null)
				{
					if (cur is Object o ? (bool)o : cur != null) continue;
					object v = Make(c.gameObject, f.Name, et, counts, depth);
					if (v != null) f.SetValue(c, v);
					continue;
				}
				if (cur is ICollection col && col.Count > 0) continue;
				int n = counts.TryGetValue(f.Name, out int k) ? k : 1;
				object[] items = Enumerable.Range(0, n).Select(i => Make(c.gameObject, f.Name + i, et, counts, depth)).ToArray();
				if (items.Any(i => i == null)) continue;
				if (ft.IsArray)
				{
					Array arr = Array.CreateInstance(et, n);
					for (int i = 0; i < n; i++) arr.SetValue(items[i], i);
					f.SetValue(c, arr);
				}
				else
				{
					IList list = (IList)(cur ?? Activator.CreateInstance(ft));
					foreach (object i in items) list.Add(i);
					f.SetValue(c, list);
				}
			}
		}

		// As a prefab's reference: the object of that name anywhere under the owner, the nearest first.
		static GameObject FindDescendant(Transform owner, string name)
		{
			for (List<Transform> level = owner.m_Children; level.Count > 0; level = level.SelectMany(t => t.m_Children).ToList())
			{
				Transform hit = level.FirstOrDefault(t => t.name == name);
				if (hit != null) return hit.gameObject;
			}
			return null;
		}

		static object Make(GameObject owner, string name, Type fieldType, Dictionary<string, int> counts, int depth)
		{
			if (fieldType == typeof(Sprite)) return new Sprite(name);
			GameObject go = FindDescendant(owner.transform, name);
			if (fieldType == typeof(GameObject)) return go ?? NewChild(owner, name);
			Component comp = go?.GetComponent(fieldType);
			if (comp != null) return comp;
			// A game-script field whose type an ancestor already has is a back-reference: point it there.
			if (fieldType.Assembly != typeof(Resources).Assembly)
				for (Transform t = owner.transform; t != null; t = t.parent)
					if ((comp = t.gameObject.GetComponent(fieldType)) != null) return comp;
			Type concrete = Concrete(fieldType);
			if (concrete == null) return null;
			go = go ?? NewChild(owner, name);
			comp = go.AddComponent(concrete);
			Fill(comp, counts, depth + 1);
			return comp;
		}
	}
}
