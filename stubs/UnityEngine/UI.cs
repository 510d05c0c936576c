// Stand-in for Unity's UI (UnityEngine, UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): canvases, graphics, buttons, toggles, scroll views, events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public int sortingOrder;
		public float scaleFactor = 1;
		public string sortingLayerName = "Default";
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent
	{
		// the calls the scene holds, copied with the object; AddListener's calls are not
		public List<UnityAction> persistentCalls = new List<UnityAction>();
		[NonSerialized] List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke()
		{
			foreach (UnityAction a in persistentCalls.ToArray()) a();
			foreach (UnityAction a in calls.ToArray()) a();
		}
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		public List<UnityAction<T0>> persistentCalls = new List<UnityAction<T0>>();
		[NonSerialized] List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg)
		{
			foreach (UnityAction<T0> a in persistentCalls.ToArray()) a(arg);
			foreach (UnityAction<T0> a in calls.ToArray()) a(arg);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public int pointerId { get; set; }
		public GameObject pointerPress { get; set; }
	}

	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		static EventSystem active;
		public static EventSystem current { get { return active; } set { active = value; } }
		/// <summary>For the host: the UI object under the pointer, if any.</summary>
		[NonSerialized] public GameObject pointerOver;
		void OnEnable() { if (active == null) active = this; }
		void OnDisable() { if (active == this) active = null; }
		/// <summary>
		/// Both overloads only check pointerOver, and the pointerId is ignored; Unity's EventSystem
		/// answers from its raycast for that pointer.
		/// </summary>
		public bool IsPointerOverGameObject() { return pointerOver != null; }
		public bool IsPointerOverGameObject(int pointerId) { return pointerOver != null; }
	}
}

namespace UnityEngine.UI
{
	public class GraphicRaycaster : UIBehaviour { }

	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
		public ScaleMode uiScaleMode;
		public ScreenMatchMode screenMatchMode;
		public Vector2 referenceResolution = new Vector2(800, 600);
		public float matchWidthOrHeight;
		public float scaleFactor = 1;
	}

	[RequireComponent(typeof(RectTransform))]
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		/// <summary>
		/// Sets color's alpha at once and ignores duration and ignoreTimeScale; Unity's
		/// CrossFadeAlpha instead tweens the CanvasRenderer's alpha over the duration and leaves
		/// color as it is.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = color; c.a = alpha; color = c; }
		/// <summary>
		/// Empty in this stub; in Unity it marks layout, vertices and material for a rebuild.
		/// </summary>
		public void SetAllDirty() { }
	}

	public class MaskableGraphic : Graphic { public bool maskable = true; }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool resizeTextForBestFit, supportRichText = true;
		public float lineSpacing = 1;
		/// <summary>
		/// A rough size of half the font size per character, and below it fontSize times 1.2 per
		/// line; Unity measures the text with the font's glyphs.
		/// </summary>
		public float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
		public float preferredHeight { get { return fontSize * 1.2f * (text.Split('\n').Length); } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		/// <summary>
		/// Reads and writes sprite itself; in Unity overrideSprite is a separate slot that, while
		/// set, is drawn in place of sprite without changing it.
		/// </summary>
		public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1;
		public bool preserveAspect, fillClockwise = true;
		public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = sprite.rect.size; }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		public bool IsInteractable() { return interactable && enabled; }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;
		[SerializeField] bool m_IsOn = true;
		public bool isOn
		{
			get { return m_IsOn; }
			set { if (m_IsOn == value) return; m_IsOn = value; if (graphic != null) graphic.enabled = value; onValueChanged.Invoke(value); }
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true, inertia = true;
		public Vector2 velocity;
		public float scrollSensitivity = 1;
		// 0 at the bottom (or left) of the content, 1 at its top (or right)
		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
		}
		float Hidden(int axis)
		{
			Rect view = (viewport != null ? viewport : (RectTransform)transform).rect, c = content.rect;
			return axis == 0 ? c.width - view.width : c.height - view.height;
		}
		public float verticalNormalizedPosition
		{
			get { float h = Hidden(1); return h <= 0 ? 0 : 1 - content.anchoredPosition.y / h; }
			set { float h = Hidden(1); Vector2 a = content.anchoredPosition; a.y = Math.Max(h, 0) * (1 - value); content.anchoredPosition = a; }
		}
		public float horizontalNormalizedPosition
		{
			get { float h = Hidden(0); return h <= 0 ? 0 : -content.anchoredPosition.x / h; }
			set { float h = Hidden(0); Vector2 a = content.anchoredPosition; a.x = -Math.Max(h, 0) * value; content.anchoredPosition = a; }
		}
	}

	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }

	public class AspectRatioFitter : UIBehaviour
	{
		public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
		public AspectMode aspectMode;
		public float aspectRatio = 1;
	}

	public class LayoutElement : UIBehaviour { public float minHeight, minWidth, preferredHeight, preferredWidth; }
}
