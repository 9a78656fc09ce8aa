// Stand-in for Unity's UI (UnityEngine.UI), UnityEvents (UnityEngine.Events) and the event
// system's pointer and drag interfaces (UnityEngine.EventSystems). Nothing is drawn: the host
// prints the active Texts, and a tap is an onClick.Invoke().
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Listener lists are copied before each Invoke, so listeners added or removed during a call
	/// take effect from the next call. Toggle and Slider raise onValueChanged only when the value
	/// changes (a Slider set to 5 with maxValue 1 stores 1), while InputField raises it on every
	/// set.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public Material material;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public Image image;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		public bool isOn {
			get { return on; }
			set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue;
		public float maxValue = 1f;
		float current;
		public float value {
			get { return current; }
			set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == current) return; current = v; onValueChanged.Invoke(v); }
		}
	}

	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string> { }
		public SubmitEvent onValueChanged = new SubmitEvent();
		public Text textComponent;
		string current = string.Empty;
		public string text {
			get { return current; }
			set { current = value ?? string.Empty; if (textComponent != null) textComponent.text = current; onValueChanged.Invoke(current); }
		}
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content;
		public float verticalNormalizedPosition = 1f;
		public float horizontalNormalizedPosition;
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems
{
	using UnityEngine.Events;

	public class EventSystem : Behaviour { }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerDrag;
		public GameObject pointerEnter;
		public Vector2 position;
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop }

	/// <summary>
	/// Implements none of the pointer handler interfaces, unlike Unity's EventTrigger, so its
	/// entries run only when a callback is invoked directly.
	/// </summary>
	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string current = string.Empty;
		internal static string pending;

		/// <summary>The host names the builder of each scene (the stand-in for the scene files).</summary>
		public static void Register(string sceneName, Action builder) { builders[sceneName] = builder; }

		/// <summary>As in Unity, the scene changes at the start of the next frame.</summary>
		public static void LoadScene(string sceneName) { pending = sceneName; }
		public static Scene GetActiveScene() { return new Scene { name = current }; }

		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			Engine.ClearScene();
			current = name;
			// An unregistered name throws KeyNotFoundException on the next Step, where Unity logs
			// an error and keeps the current scene.
			builders[name]();
		}
	}
}
