/*
 * Manages UI panels keyed by enum values. UIMgr turns an ID into its member name, loads the prefab
 * with that name from Resources under the root canvas (or creates a bare placeholder), and keeps
 * every open panel in one list. AbstractPanel receives the init, open and close calls in that
 * order. It also tracks its event handlers and dependent panels, so closing it unregisters and
 * closes them as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
	public enum EngineUI
	{
		MaskPanel = 2000,
	}

	public enum BackKeyCodeResult
	{
		PASS,
		PROCESS_AND_BLOCK,
	}

	/// <summary>
	/// The UI root object ("UIRoot") with its camera and canvas; panels live under the canvas.
	/// </summary>
	public class UIRoot : MonoBehaviour
	{
		public Camera uiCamera;
		public Canvas rootCanvas;
	}

	/// <summary>
	/// Opens panels by ID (UIID, CreditUI, EngineUI): the prefab named after the ID goes under UIRoot/Canvas.
	/// </summary>
	public class UIMgr : TMonoSingleton<UIMgr>
	{
		private UIRoot m_UIRoot;
		private List<AbstractPanel> m_OpenPanels = new List<AbstractPanel>();

		public UIRoot uiRoot
		{
			get
			{
				// Reuses a scene object named UIRoot if there is one, otherwise builds it with a
				// camera and a canvas as children. The result is cached after the first call.
				if (m_UIRoot == null)
				{
					GameObject go = GameObject.Find("UIRoot");
					if (go == null)
					{
						go = new GameObject("UIRoot");
						var root = go.AddComponent<UIRoot>();
						root.uiCamera = new GameObject("UICamera").AddComponent<Camera>();
						root.uiCamera.transform.SetParent(go.transform);
						root.rootCanvas = new GameObject("Canvas").AddComponent<Canvas>();
						root.rootCanvas.transform.SetParent(go.transform);
					}
					m_UIRoot = go.GetComponent<UIRoot>();
				}
				return m_UIRoot;
			}
		}

		public AbstractPanel OpenPanel<T>(T id, params object[] args)
		{
			return Open(id, false, null, args);
		}

		public AbstractPanel OpenTopPanel<T>(T id, Action<AbstractPanel> listener = null, params object[] args)
		{
			return Open(id, true, listener, args);
		}

		public void ClosePanelAsUIID<T>(T id)
		{
			AbstractPanel panel = FindPanel(id);
			if (panel != null)
			{
				ClosePanel(panel);
			}
		}

		public AbstractPanel FindPanel<T>(T id)
		{
			string name = PanelName(id);
			return m_OpenPanels.Find(p => p != null && p.panelName == name);
		}

		private static string PanelName<T>(T id)
		{
			// Only the member name is compared, so IDs from different enums with the same member
			// name map to the same panel. A value with no member falls back to its number as text.
			return Enum.GetName(id.GetType(), id) ?? id.ToString();
		}

		private AbstractPanel Open<T>(T id, bool top, Action<AbstractPanel> listener, object[] args)
		{
			string name = PanelName(id);
			AbstractPanel panel = FindPanel(id);
			if (panel == null)
			{
				GameObject prefab = Resources.Load<GameObject>(name);
				GameObject go;
				if (prefab != null)
				{
					go = Instantiate(prefab, uiRoot.rootCanvas.transform);
				}
				else
				{
					Log.w("No prefab for panel {0}, a placeholder opens", name);
					go = new GameObject();
					go.transform.SetParent(uiRoot.rootCanvas.transform);
				}
				go.name = name;
				panel = go.GetComponent<AbstractPanel>();
				if (panel == null)
				{
					panel = go.AddComponent<PlaceholderPanel>();
				}
				panel.panelName = name;
				m_OpenPanels.Add(panel);
				panel.InitPanel();
			}
			// Reopening a panel that is already open skips loading and InitPanel but still raises
			// it and calls OpenPanel with the new args. isTop follows the latest call.
			panel.isTop = top;
			// Normal panels first, then top panels, each in opening order.
			m_OpenPanels.Remove(panel);
			m_OpenPanels.Add(panel);
			// Moving every panel to the end in list order puts normal panels below top panels in
			// draw order. For example, the list [A, T1, B] with T1 as a top panel ends up drawn as
			// A, B, T1.
			foreach (var p in m_OpenPanels.FindAll(x => !x.isTop))
			{
				p.transform.SetAsLastSibling();
			}
			foreach (var p in m_OpenPanels.FindAll(x => x.isTop))
			{
				p.transform.SetAsLastSibling();
			}
			panel.OpenPanel(args ?? new object[0]);
			listener?.Invoke(panel);
			return panel;
		}

		public void ClosePanel(AbstractPanel panel)
		{
			// Removing the panel from the list first makes a second close of the same panel return
			// early, which also keeps its dependent panels from being closed twice.
			if (panel == null || !m_OpenPanels.Remove(panel))
			{
				return;
			}
			panel.ClosePanel();
			Destroy(panel.gameObject);
		}

		private void Update()
		{
			// The back key goes to the panels from the top down until one blocks it.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				// Walks the list from the most recently opened or reopened panel backwards. A
				// panel that returns PASS lets the key reach the next one down.
				for (int i = m_OpenPanels.Count - 1; i >= 0; i--)
				{
					if (m_OpenPanels[i].OnBackKeyDown() == BackKeyCodeResult.PROCESS_AND_BLOCK)
					{
						break;
					}
				}
			}
		}
	}

	public class AbstractPanel : MonoBehaviour
	{
		internal string panelName;
		internal bool isTop;
		private object[] m_OpenArgs;
		private List<AbstractPanel> m_DependPanels = new List<AbstractPanel>();
		private List<KeyValuePair<object, Run>> m_Events = new List<KeyValuePair<object, Run>>();

		/// <summary>Args of the last open.</summary>
		public object[] openArgs => m_OpenArgs;

		internal void InitPanel()
		{
			OnUIInit();
		}

		internal void OpenPanel(object[] args)
		{
			m_OpenArgs = args;
			OnPanelOpen(args);
			OnOpen();
		}

		internal void ClosePanel()
		{
			// OnClose runs while the panel's events are still registered. After it, the handlers
			// are removed and the dependent panels are closed through UIMgr, so they leave its
			// list and are destroyed.
			OnClose();
			foreach (var e in m_Events)
			{
				TSingleton<EventSystem>.S.UnRegister(e.Key, e.Value);
			}
			m_Events.Clear();
			foreach (var p in m_DependPanels)
			{
				TMonoSingleton<UIMgr>.S.ClosePanel(p);
			}
			m_DependPanels.Clear();
		}

		protected virtual void OnUIInit()
		{
		}

		protected virtual void OnPanelOpen(params object[] args)
		{
		}

		protected virtual void OnOpen()
		{
		}

		protected virtual void OnClose()
		{
		}

		public virtual BackKeyCodeResult OnBackKeyDown()
		{
			return BackKeyCodeResult.PASS;
		}

		public void CloseSelfPanel()
		{
			TMonoSingleton<UIMgr>.S.ClosePanel(this);
		}

		/// <summary>Opens a panel that closes together with this one.</summary>
		public void OpenDependPanel<T>(T id, int order = -1, params object[] args)
		{
			AbstractPanel panel = TMonoSingleton<UIMgr>.S.OpenPanel(id, args);
			// OpenPanel returns an already open panel as it is, so each dependent panel is
			// recorded only once.
			if (panel != null && panel != this && !m_DependPanels.Contains(panel))
			{
				m_DependPanels.Add(panel);
			}
		}

		/// <summary>Registers an event handler that is unregistered when the panel closes.</summary>
		public void RegisterEvent<T>(T key, Run fun)
		{
			if (TSingleton<EventSystem>.S.Register(key, fun))
			{
				// Only handlers that EventSystem accepted are recorded, so a null or duplicate
				// handler is not unregistered for this panel when it closes.
				m_Events.Add(new KeyValuePair<object, Run>(key, fun));
			}
		}
	}

	/// <summary>
	/// Stands for a panel whose prefab has no panel script; it keeps its open args.
	/// </summary>
	public class PlaceholderPanel : AbstractPanel
	{
	}

	public class AbstractAnimPanel : AbstractPanel
	{
		private const float HIDE_TIME = 0.2f;
		private bool m_Hiding;

		/// <summary>Shrinks the panel, then calls OnPanelHideComplete.</summary>
		public void HideSelfWithAnim()
		{
			if (!m_Hiding)
			{
				m_Hiding = true;
				StartCoroutine(HideAnim());
			}
		}

		private IEnumerator HideAnim()
		{
			Vector3 scale = transform.localScale;
			// Scale falls linearly from the starting scale toward zero on unscaled time, so the
			// animation also runs while the game is paused. Halfway through, at 0.1 seconds, the
			// panel is half size.
			for (float t = 0; t < HIDE_TIME; t += Time.unscaledDeltaTime)
			{
				transform.localScale = scale * (1 - t / HIDE_TIME);
				yield return null;
			}
			// The original scale is restored before the callback, so a panel that is hidden and
			// later shown again appears at full size.
			transform.localScale = scale;
			m_Hiding = false;
			OnPanelHideComplete();
		}

		protected virtual void OnPanelHideComplete()
		{
		}
	}
}
