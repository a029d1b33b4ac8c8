// Stand-in for Unity's uGUI: UnityEngine.UI components, UnityEngine.EventSystems pointer events, UnityEngine.Events UnityEvent/UnityAction.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => m_Calls.Add(call);
		public void RemoveListener(UnityAction call) => m_Calls.RemoveAll(c => c == call);
		public void RemoveAllListeners() => m_Calls.Clear();
		public void Invoke() { foreach (UnityAction c in m_Calls.ToArray()) c(); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
		public void RemoveListener(UnityAction<T0> call) => m_Calls.RemoveAll(c => c == call);
		public void RemoveAllListeners() => m_Calls.Clear();
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in m_Calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class PointerEventData
	{
		public GameObject pointerEnter, pointerPress, pointerDrag;
		public Vector2 position;
		public Camera pressEventCamera { get; set; }
	}
}

namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public bool interactable = true, blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		public Color color { get => m_Color; set => m_Color = value; }
		public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		public string text { get => m_Text; set => m_Text = value; }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
	}

	public class Selectable : MonoBehaviour
	{
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		/// <summary>
		/// Unity's version also returns false under a CanvasGroup whose interactable is off; this
		/// stub never reads CanvasGroup.
		/// </summary>
		public bool IsInteractable() => m_Interactable && isActiveAndEnabled;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
		public void OnPointerClick(PointerEventData eventData)
		{
			// Any click counts here because PointerEventData carries no button; Unity's Button
			// ignores clicks that are not the left button.
			if (IsInteractable()) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; } = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		ToggleGroup m_Group;

		// Scenes are not written: a toggle without a group joins the nearest ToggleGroup above it.
		void Awake()
		{
			if (m_Group == null) group = transform.parent != null ? transform.parent.GetComponentInParent<ToggleGroup>() : null;
		}
		public ToggleGroup group
		{
			get => m_Group;
			set
			{
				m_Group?.m_Toggles.Remove(this);
				m_Group = value;
				m_Group?.m_Toggles.Add(this);
			}
		}
		public bool isOn
		{
			get => m_IsOn;
			set
			{
				if (m_IsOn == value) return;
				if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.m_Toggles.Any(t => t != this && t.m_IsOn)) return;
				m_IsOn = value;
				if (value && m_Group != null)
					foreach (Toggle t in m_Group.m_Toggles.ToArray()) if (t != this) t.SetOff();
				onValueChanged.Invoke(value);
			}
		}
		void SetOff()
		{
			if (!m_IsOn) return;
			m_IsOn = false;
			onValueChanged.Invoke(false);
		}
		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsInteractable()) isOn = !isOn;
		}
	}

	public class ToggleGroup : MonoBehaviour
	{
		internal List<Toggle> m_Toggles = new List<Toggle>();
		public bool allowSwitchOff;
		public IEnumerable<Toggle> ActiveToggles() => m_Toggles.Where(t => t.isOn);
		public bool AnyTogglesOn() => m_Toggles.Any(t => t.isOn);

		void Start()
		{
			if (!allowSwitchOff && !AnyTogglesOn() && m_Toggles.Count > 0) m_Toggles[0].isOn = true;
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged { get; } = new SliderEvent();
		[SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;

		public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
		// Typed double: the game assigns a double experience value to it directly.
		public double value { get => m_Value; set => Set((float)value); }
		public float normalizedValue
		{
			get => m_MaxValue == m_MinValue ? 0f : (m_Value - m_MinValue) / (m_MaxValue - m_MinValue);
			set => Set(Mathf.LerpUnclamped(m_MinValue, m_MaxValue, value));
		}
		void Set(float v)
		{
			v = Mathf.Clamp(v, m_MinValue, m_MaxValue);
			if (v == m_Value) return;
			m_Value = v;
			onValueChanged.Invoke(v);
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
	}
}
