// Plain stand-in for Unity's UI, event system and events, there so the game's scripts run here; written from Unity's documented behaviour.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {
	public class RectTransform : Transform {
		[SerializeField] Vector2 m_Size;
		[SerializeField] Vector2 m_OffsetMax;
		/// <summary>
		/// The rect is always centred on the object's position, as with a pivot of (0.5, 0.5);
		/// Unity's rect follows the real pivot and anchors.
		/// </summary>
		public Rect rect { get { return new Rect(-m_Size.x / 2, -m_Size.y / 2, m_Size.x, m_Size.y); } }
		public Vector2 sizeDelta { get { return m_Size; } set { m_Size = value; } }
		// As a stretched RectTransform's: moving the upper-right corner changes the size.
		public Vector2 offsetMax { get { return m_OffsetMax; } set { m_Size += value - m_OffsetMax; m_OffsetMax = value; } }

		// The canvas is the screen, one unit a pixel, with the world origin at the screen's centre.
		internal Rect screenRect {
			get {
				Vector3 p = position, s = lossyScale;
				Rect r = rect;
				float x = p.x + Screen.width / 2f, y = p.y + Screen.height / 2f;
				float x0 = x + r.xMin * s.x, x1 = x + r.xMax * s.x, y0 = y + r.yMin * s.y, y1 = y + r.yMax * s.y;
				return new Rect(Mathf.Min(x0, x1), Mathf.Min(y0, y1), Mathf.Abs(x1 - x0), Mathf.Abs(y1 - y0));
			}
		}
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable] public class UnityEvent {
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		/// <summary>
		/// Only listeners added in code are called; Unity also calls the persistent ones set up in
		/// the editor.
		/// </summary>
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}

	[Serializable] public abstract class UnityEvent<T0> {
		[NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public interface IEventSystemHandler {}
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData {
		/// <summary>
		/// The event system is ignored here; Unity's event data keeps it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) {}
	}

	public class PointerEventData : BaseEventData {
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) {}
		public Vector2 position { get; set; }
	}

	public struct RaycastResult {
		public GameObject gameObject { get; set; }
	}

	public class EventSystem : UIBehaviour {
		static EventSystem s_Current;
		const int pixelDragThreshold = 10;
		[NonSerialized] Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

		class Finger {
			public PointerEventData data;
			public Vector2 pressPosition;
			public GameObject drag;
			public Button click;
			public bool dragging;
		}

		public static EventSystem current {
			// Found by a scene search on first use and kept while it lives; Unity sets it from the
			// event systems as they are enabled.
			get { return s_Current ? s_Current : (s_Current = FindObjectOfType<EventSystem>()); }
		}

		// Topmost first: later in hierarchy order is drawn later, so on top.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
			List<RaycastResult> hits = new List<RaycastResult>();
			// Every active graphic whose screen rect holds the point is a hit; Unity's graphic
			// raycaster also honours raycastTarget and needs a Canvas with a GraphicRaycaster.
			foreach (GameObject root in EngineLoop.sceneObjects.ToArray())
				if (!root.destroyed && root.transform.parent == null)
					EngineLoop.Walk(root, go => {
						RectTransform rt = go.transform as RectTransform;
						if (rt != null)
							foreach (Component c in go.components)
								if (c is Graphic g && !g.destroyed && g.isActiveAndEnabled && rt.screenRect.Contains(eventData.position))
									hits.Add(new RaycastResult { gameObject = go });
					});
			hits.Reverse();
			raycastResults.AddRange(hits);
		}

		GameObject FirstHit(Vector2 position) {
			List<RaycastResult> hits = new List<RaycastResult>();
			RaycastAll(new PointerEventData(this) { position = position }, hits);
			return hits.Count > 0 ? hits[0].gameObject : null;
		}

		// The nearest object from go upward with an active and enabled T, as Unity's event handler lookup.
		static GameObject Handler<T>(GameObject go) {
			for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
				if (Handlers<T>(t.gameObject).Count > 0)
					return t.gameObject;
			return null;
		}

		static List<T> Handlers<T>(GameObject go) {
			List<T> found = new List<T>();
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
					found.Add(h);
			return found;
		}

		static Button ClickTarget(GameObject hit) {
			GameObject go = Handler<Button>(hit);
			return go == null ? null : Handlers<Button>(go)[0];
		}

		// As Unity's touch input module.
		void Update() {
			if (current != this)
				return;
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.GetTouch(i);
				Finger f;
				if (touch.phase == TouchPhase.Began) {
					f = fingers[touch.fingerId] = new Finger { data = new PointerEventData(this) { position = touch.position }, pressPosition = touch.position };
					GameObject pressed = FirstHit(touch.position);
					f.click = ClickTarget(pressed);
					f.drag = Handler<IDragHandler>(pressed);
					continue;
				}
				if (!fingers.TryGetValue(touch.fingerId, out f))
					continue;
				f.data.position = touch.position;
				if (touch.phase == TouchPhase.Moved && f.drag) {
					if (!f.dragging && (touch.position - f.pressPosition).magnitude >= pixelDragThreshold) {
						f.dragging = true;
						f.click = null;
						foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(f.drag))
							h.OnBeginDrag(f.data);
					}
					if (f.dragging)
						foreach (IDragHandler h in Handlers<IDragHandler>(f.drag))
							h.OnDrag(f.data);
				} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					fingers.Remove(touch.fingerId);
					if (f.dragging) {
						if (f.drag)
							foreach (IEndDragHandler h in Handlers<IEndDragHandler>(f.drag))
								h.OnEndDrag(f.data);
					} else if (f.click && ClickTarget(FirstHit(touch.position)) == f.click && f.click.interactable && f.click.IsActive())
						f.click.onClick.Invoke();
				}
			}
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : UIBehaviour {
		[SerializeField] Color m_Color = Color.white;
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Text : Graphic {
		[SerializeField] string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value; } }
	}

	public class Image : Graphic {
		[SerializeField] Sprite m_Sprite;
		[NonSerialized] Sprite m_OverrideSprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Sprite overrideSprite { get { return m_OverrideSprite ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; } }
	}

	public class Selectable : UIBehaviour {
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}

	public class Button : Selectable {
		[Serializable] public class ButtonClickedEvent : UnityEvent {}
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	// Horizontal scrolling only; the viewport is the scroll rect's own RectTransform.
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> {}
		[SerializeField] RectTransform m_Content;
		const float decelerationRate = 0.135f;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		[NonSerialized] Vector2 m_Velocity;
		[NonSerialized] bool m_Dragging, m_HasPrev;
		[NonSerialized] float m_ContentStartX, m_PointerStartX;
		[NonSerialized] Vector3 m_PrevPosition;

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public Vector2 velocity { get { return m_Velocity; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } }

		Rect view { get { RectTransform rt = transform as RectTransform; return rt != null ? rt.rect : new Rect(); } }
		float contentWidth { get { return m_Content.rect.width; } }
		float ContentLeft(float x) { return x + m_Content.rect.xMin; }
		// The content's x that shows the given normalized position.
		float ContentX(float value) {
			float free = contentWidth - view.width;
			return view.xMin - (free > 0 ? value * free : 0) - m_Content.rect.xMin;
		}

		public float horizontalNormalizedPosition {
			get {
				if (!m_Content)
					return 0;
				float free = contentWidth - view.width, left = ContentLeft(m_Content.localPosition.x);
				return free <= 0 ? (view.xMin > left ? 1 : 0) : (view.xMin - left) / free;
			}
			set { if (m_Content) SetContentX(ContentX(value)); }
		}

		void SetContentX(float x) {
			Vector3 p = m_Content.localPosition;
			p.x = x;
			m_Content.localPosition = p;
		}

		// Keeps the normalized position within 0..1; answers whether it had to.
		bool Clamp(ref float x) {
			float a = ContentX(0), b = ContentX(1), c = Mathf.Clamp(x, Mathf.Min(a, b), Mathf.Max(a, b));
			bool clamped = c != x;
			x = c;
			return clamped;
		}

		public void OnBeginDrag(PointerEventData eventData) {
			if (!IsActive() || !m_Content)
				return;
			m_Dragging = true;
			m_PointerStartX = eventData.position.x;
			m_ContentStartX = m_Content.localPosition.x;
		}

		public void OnDrag(PointerEventData eventData) {
			if (!m_Dragging || !IsActive() || !m_Content)
				return;
			float x = m_ContentStartX + eventData.position.x - m_PointerStartX;
			// The content is hard-clamped at its ends, as with Unity's Clamped movement type; a
			// Unity ScrollRect defaults to Elastic, which lets it overshoot and spring back.
			Clamp(ref x);
			SetContentX(x);
		}

		public void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }

		void Start() {
			if (m_Content)
				Remember();
		}

		void Remember() {
			m_PrevPosition = m_Content.localPosition;
			m_HasPrev = true;
		}

		void LateUpdate() {
			if (!m_Content)
				return;
			if (!m_HasPrev)
				Remember();
			float dt = Time.deltaTime;
			if (!m_Dragging && m_Velocity != Vector2.zero) {
				m_Velocity *= Mathf.Pow(decelerationRate, dt);
				if (m_Velocity.magnitude < 1)
					m_Velocity = Vector2.zero;
				float x = m_Content.localPosition.x + m_Velocity.x * dt;
				if (Clamp(ref x))
					m_Velocity = Vector2.zero;
				SetContentX(x);
			}
			if (m_Dragging && dt > 0)
				m_Velocity = Vector2.Lerp(m_Velocity, new Vector2((m_Content.localPosition.x - m_PrevPosition.x) / dt, 0), dt * 10);
			if (m_Content.localPosition != m_PrevPosition) {
				m_OnValueChanged.Invoke(new Vector2(horizontalNormalizedPosition, 0));
				Remember();
			}
		}
	}

	public abstract class BaseMeshEffect : UIBehaviour {
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public struct UIVertex {
		public Vector3 position;
		public Color32 color;
	}

	// The vertices and triangle indices of a UI mesh, as the UI renderer fills them.
	public class VertexHelper {
		List<UIVertex> verts = new List<UIVertex>();
		List<int> indices = new List<int>();
		public int currentVertCount { get { return verts.Count; } }
		/// <summary>
		/// The uv0 argument is dropped; Unity's VertexHelper keeps it with the vertex.
		/// </summary>
		public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { verts.Add(new UIVertex { position = position, color = color }); }
		public void AddTriangle(int idx0, int idx1, int idx2) { indices.Add(idx0); indices.Add(idx1); indices.Add(idx2); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = verts[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { verts[i] = vertex; }
		public void GetUIVertexStream(List<UIVertex> stream) {
			stream.Clear();
			foreach (int i in indices)
				stream.Add(verts[i]);
		}
	}
}
