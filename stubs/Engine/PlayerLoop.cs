// Stand-in for Unity's player loop: frames, life cycle by reflection, coroutines, destroy, app callbacks, and the host's typed input (click, drag, keys, show).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_ResumeAt;
		internal int m_Frame;
		internal bool m_Done;
	}

	public static class PlayerLoop
	{
		internal static bool s_Building;
		internal static List<GameObject> s_Roots = new List<GameObject>();
		internal static List<Object> s_ToDestroy = new List<Object>();
		internal static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_KeysPending = new HashSet<KeyCode>();
		static List<MonoBehaviour> s_All = new List<MonoBehaviour>();
		static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<(float due, int frame, Action act)> s_Posted = new List<(float, int, Action)>();

		// ---- life cycle hooks found by reflection (private ones too, most derived first)
		internal sealed class Hooks
		{
			public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, Pause, Focus, Quit;
		}
		static readonly Dictionary<Type, Hooks> s_Hooks = new Dictionary<Type, Hooks>();
		static Hooks HooksOf(Type t)
		{
			if (s_Hooks.TryGetValue(t, out Hooks h)) return h;
			Type[] none = Type.EmptyTypes, b = { typeof(bool) };
			return s_Hooks[t] = new Hooks
			{
				Awake = Method(t, "Awake", none), OnEnable = Method(t, "OnEnable", none), Start = Method(t, "Start", none),
				Update = Method(t, "Update", none), FixedUpdate = Method(t, "FixedUpdate", none), LateUpdate = Method(t, "LateUpdate", none),
				OnDisable = Method(t, "OnDisable", none), OnDestroy = Method(t, "OnDestroy", none),
				Pause = Method(t, "OnApplicationPause", b), Focus = Method(t, "OnApplicationFocus", b), Quit = Method(t, "OnApplicationQuit", none),
			};
		}
		static MethodInfo Method(Type t, string name, Type[] args)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
				if (m != null) return m;
			}
			return null;
		}
		static void Call(MonoBehaviour mb, MethodInfo m, params object[] args)
		{
			if (m == null) return;
			try
			{
				// Any hook that returns an IEnumerator runs as a coroutine here. Unity does this
				// for Start but not for Awake, OnEnable or the update hooks.
				if (m.Invoke(mb, args) is IEnumerator e) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
		static Hooks HooksOf(MonoBehaviour mb) => HooksOf(mb.GetType());

		internal static void EnterScene(GameObject go)
		{
			if (go.transform.m_Parent == null) s_Roots.Add(go);
			Mark(go);
			static void Mark(GameObject g)
			{
				g.m_Scene = true;
				foreach (Component c in g.m_Components) if (c is MonoBehaviour mb) Register(mb);
				foreach (Transform ch in g.transform.m_Children) Mark(ch.gameObject);
			}
		}
		internal static void Register(MonoBehaviour mb) => s_All.Add(mb);

		internal static void Awaken(MonoBehaviour mb)
		{
			if (mb.m_Awoken) return;
			mb.m_Awoken = true;
			Call(mb, HooksOf(mb).Awake);
			if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
		}
		static void Enable(MonoBehaviour mb)
		{
			if (mb.m_OnEnabled) return;
			mb.m_OnEnabled = true;
			Call(mb, HooksOf(mb).OnEnable);
		}
		static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_OnEnabled) return;
			mb.m_OnEnabled = false;
			Call(mb, HooksOf(mb).OnDisable);
		}
		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.enabled) Disable(mb);
			else if (mb.gameObject.activeInHierarchy)
			{
				if (!mb.m_Awoken) Awaken(mb);
				else Enable(mb);
			}
		}
		// Awake/OnEnable (or OnDisable and coroutine stop) for every object under go whose own flag is on.
		internal static void ActiveChanged(GameObject go, bool nowActive) => Walk(go, nowActive, true);
		static void Walk(GameObject go, bool nowActive, bool top)
		{
			if (go.m_Destroyed || !top && !go.m_Active) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
				if (nowActive != go.activeInHierarchy) return;
				if (!nowActive) { Disable(mb); StopCoroutines(mb, null); }
				else if (!mb.m_Awoken) Awaken(mb);
				else if (mb.enabled) Enable(mb);
			}
			foreach (Transform ch in go.transform.m_Children.ToArray()) Walk(ch.gameObject, nowActive, false);
		}

		// ---- destroy
		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject go)
			{
				Kill(go);
				go.transform.Detach();
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				KillComponent(c);
				c.gameObject.m_Components.Remove(c);
			}
			else o.m_Destroyed = true;
		}
		static void Kill(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) KillComponent(c);
			foreach (Transform ch in go.transform.m_Children.ToArray()) Kill(ch.gameObject);
			go.m_Destroyed = true;
		}
		static void KillComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb && c.gameObject.m_Scene)
			{
				Disable(mb);
				StopCoroutines(mb, null);
				if (mb.m_Awoken) Call(mb, HooksOf(mb).OnDestroy);
			}
			c.m_Destroyed = true;
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner };
			c.m_Stack.Push(routine);
			Advance(c);
			if (!c.m_Done) s_Coroutines.Add(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in s_Coroutines)
				if (c.m_Owner == (object)owner && (routine == null || c.m_Stack.LastOrDefault() == routine)) c.m_Done = true;
		}
		static void Advance(Coroutine c)
		{
			c.m_Frame = Time.frameCount;
			while (c.m_Stack.Count > 0 && !c.m_Done)
			{
				IEnumerator top = c.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); break; }
				if (!more) { c.m_Stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
				c.m_Wait = cur;
				if (cur is WaitForSeconds w) c.m_ResumeAt = Time.time + w.m_Seconds;
				return;
			}
			c.m_Done = true;
		}
		static bool Ready(Coroutine c)
		{
			if (Time.frameCount <= c.m_Frame) return false;
			if (c.m_Wait is WaitForSeconds) return Time.time >= c.m_ResumeAt - 1e-4f;
			if (c.m_Wait is Coroutine k) return k.m_Done;
			// Any other yielded value, WaitForEndOfFrame included, resumes in the next frame's
			// coroutine pass. Unity resumes WaitForEndOfFrame at the end of the same frame, after
			// rendering.
			return true;
		}

		// Runs act on a later frame, once delay seconds of game time have passed.
		internal static void Post(Action act, float delay = 0f) => s_Posted.Add((Time.time + delay, Time.frameCount, act));

		// ---- the public loop API (host and tests)
		public static void Reset()
		{
			foreach (GameObject root in s_Roots.ToArray()) Mark(root);
			static void Mark(GameObject g)
			{
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
				foreach (Transform ch in g.transform.m_Children) Mark(ch.gameObject);
				g.m_Destroyed = true;
			}
			s_Roots.Clear();
			s_All.Clear();
			s_ToDestroy.Clear();
			s_Coroutines.Clear();
			s_Posted.Clear();
			s_KeysDown.Clear();
			s_KeysPending.Clear();
			DG.Tweening.DOTween.KillAll();
			Time.Reset();
			Camera.ResetMain();
			Resources.Clear();
			PlayerPrefs.Load();
		}

		public static void Step(float dt)
		{
			Time.Advance(dt);
			s_KeysDown = s_KeysPending;
			s_KeysPending = new HashSet<KeyCode>();
			foreach (var p in s_Posted.ToArray())
				if (p.frame < Time.frameCount && p.due <= Time.time + 1e-4f)
				{
					s_Posted.Remove(p);
					try { p.act(); } catch (Exception e) { Debug.LogException(e); }
				}
			MonoBehaviour[] all = s_All.ToArray();
			StartPending(all);
			// FixedUpdate runs exactly once per Step, whatever dt is. Unity runs it zero or more
			// times per frame on a fixed timestep.
			Tick(all, h => h.FixedUpdate);
			Tick(all, h => h.Update);
			DG.Tweening.DOTween.Tick(Time.deltaTime);
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (!c.m_Owner || !c.m_Owner.gameObject.activeInHierarchy) c.m_Done = true;
				else if (Ready(c)) Advance(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
			Tick(all, h => h.LateUpdate);
			while (s_ToDestroy.Count > 0)
			{
				Object[] list = s_ToDestroy.ToArray();
				s_ToDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			s_All.RemoveAll(mb => mb.m_Destroyed);
			s_KeysDown.Clear();
		}
		// Start runs before a script's first Update, and before the frame's input reaches it.
		static void StartPending(MonoBehaviour[] all)
		{
			foreach (MonoBehaviour mb in all)
				if (!mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled)
				{
					mb.m_Started = true;
					Call(mb, HooksOf(mb).Start);
				}
		}
		static void Tick(MonoBehaviour[] all, Func<Hooks, MethodInfo> pick)
		{
			foreach (MonoBehaviour mb in all)
			{
				MethodInfo m = pick(HooksOf(mb));
				if (m != null && mb.m_Started && mb.isActiveAndEnabled) Call(mb, m);
			}
		}
		public static void RunSeconds(float s, float dt = 0.1f)
		{
			for (float t = 0; t < s - 1e-4f; t += dt) Step(dt);
		}
		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Step(0.1f);
		}

		public static void Pause(bool on) => SendApp(h => h.Pause, on);
		public static void Focus(bool on) => SendApp(h => h.Focus, on);
		public static void Quit()
		{
			SendApp(h => h.Quit);
			PlayerPrefs.Save();
			foreach (GameObject root in s_Roots.ToArray()) DestroyNow(root);
			s_All.Clear();
			s_Coroutines.Clear();
			DG.Tweening.DOTween.KillAll();
		}
		static void SendApp(Func<Hooks, MethodInfo> pick, params object[] args)
		{
			foreach (MonoBehaviour mb in s_All.ToArray())
				if (mb.isActiveAndEnabled) Call(mb, pick(HooksOf(mb)), args);
		}

		public static void PressKey(KeyCode k) => s_KeysPending.Add(k);

		// PATH: names from the root joined by '/'; "name#n" picks the n-th same-named sibling (from 0).
		// A path no root starts is looked up from the UI canvas (the paths Show prints).
		public static GameObject Find(string path)
		{
			GameObject go = Find(path, s_Roots);
			Canvas canvas = go == null ? Object.FindObjectOfType<Canvas>() : null;
			return canvas != null ? Find(path, canvas.transform.m_Children.Select(t => t.gameObject)) : go;
		}
		static GameObject Find(string path, IEnumerable<GameObject> level)
		{
			GameObject cur = null;
			foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
			{
				int hash = part.LastIndexOf('#');
				int n = 0;
				string name = part;
				if (hash > 0 && int.TryParse(part.Substring(hash + 1), out n)) name = part.Substring(0, hash);
				else n = 0;
				cur = level.Where(g => !g.m_Destroyed && g.name == name).Skip(n).FirstOrDefault();
				if (cur == null) return null;
				level = cur.transform.m_Children.Select(t => t.gameObject);
			}
			return cur;
		}

		static PointerEventData Pointer(GameObject go) => new PointerEventData
		{
			pointerEnter = go, pointerPress = go, pressEventCamera = Camera.main,
			position = Camera.main.WorldToScreenPoint(go.transform.position),
		};
		// The handlers of the first object from go upwards that has any (enabled ones).
		static List<T> Handlers<T>(GameObject go, out GameObject at) where T : class
		{
			for (Transform t = go.transform; t != null; t = t.m_Parent)
			{
				var list = t.gameObject.GetComponents<T>().Where(h => (h as Behaviour)?.isActiveAndEnabled ?? true).ToList();
				if (list.Count > 0) { at = t.gameObject; return list; }
			}
			at = null;
			return new List<T>();
		}

		// Clicks the object: its (or its nearest parent's) IPointerClickHandlers; a Button acts only when interactable.
		public static bool Click(string path)
		{
			StartPending(s_All.ToArray());
			// No raycast is made, so the click still reaches an object that is covered by another
			// or has raycasting turned off. Unity's EventSystem would send it to whatever the
			// pointer hits first.
			GameObject go = Find(path);
			if (go == null || !go.activeInHierarchy) return false;
			bool done = false;
			foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(go, out _))
			{
				if (h is Selectable s && !s.IsInteractable()) continue;
				h.OnPointerClick(Pointer(go));
				done = true;
			}
			return done;
		}

		// Begin-drag, drag and end-drag on the object (or nearest parent) that handles drags, pointer over target at the end.
		public static bool Drag(string path, string target)
		{
			StartPending(s_All.ToArray());
			GameObject go = Find(path);
			if (go == null || !go.activeInHierarchy) return false;
			GameObject to = target == null ? null : Find(target);
			Handlers<IDragHandler>(go, out GameObject at);
			if (at == null) return false;
			PointerEventData data = Pointer(go);
			data.pointerDrag = at;
			foreach (IBeginDragHandler h in at.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
			if (to != null)
			{
				data.pointerEnter = to;
				data.position = Camera.main.WorldToScreenPoint(to.transform.position);
				Input.mousePosition = data.position;
			}
			foreach (IDragHandler h in at.GetComponents<IDragHandler>()) h.OnDrag(data);
			// Only one OnDrag is sent, with the pointer already at the target, and no IDropHandler
			// is called. Unity sends OnDrag for each frame of the move and OnDrop to the object
			// under the pointer on release.
			foreach (IEndDragHandler h in at.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
			return true;
		}

		// The active hierarchy under path (default: the UI canvas's children, or every root), one line per object.
		public static string Show(string path = null)
		{
			var sb = new StringBuilder();
			IEnumerable<GameObject> tops;
			if (path != null)
			{
				GameObject go = Find(path);
				if (go == null) return "not found";
				tops = new[] { go };
			}
			else
			{
				Canvas canvas = Object.FindObjectOfType<Canvas>();
				tops = canvas != null ? canvas.transform.m_Children.Select(t => t.gameObject) : s_Roots;
			}
			foreach (GameObject go in tops.ToArray()) Print(sb, go, 0);
			return sb.ToString().TrimEnd();
		}
		static void Print(StringBuilder sb, GameObject go, int depth)
		{
			if (!go.m_Active || go.m_Destroyed) return;
			sb.Append(' ', depth * 2).Append(go.name);
			foreach (Component c in go.m_Components)
			{
				switch (c)
				{
					case Text t: sb.Append(" \"").Append((t.text ?? "").Replace("\n", "\\n")).Append('"'); break;
					case Button b: sb.Append(b.interactable ? " [btn]" : " [btn off]"); break;
					case Toggle tg: sb.Append(tg.isOn ? " [on]" : " [off]"); break;
					case Slider s: sb.Append($" [{s.value:0.##} of {s.minValue:0.##}..{s.maxValue:0.##}]"); break;
					case Image i when i.sprite != null: sb.Append(" <").Append(i.sprite.name).Append('>'); break;
					case Spine.Unity.SkeletonGraphic g when g.AnimationState.current != null: sb.Append(" ~").Append(g.AnimationState.current.animationName); break;
					case Transform: break;
					default: if (c.GetType().Assembly != typeof(PlayerLoop).Assembly) sb.Append(" :").Append(c.GetType().Name); break;
				}
			}
			sb.Append('\n');
			foreach (Transform ch in go.transform.m_Children) Print(sb, ch.gameObject, depth + 1);
		}
	}
}
