// Stand-in for the Unity engine (UnityEngine.UI): graphics, text, images, slider, scroll rect and layout group.
// Written from the calls in src/. Nothing is drawn; the scroll rect and layout group compute their values for real.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<Vector3> _positions = new List<Vector3>();

        public int currentVertCount { get { return _positions.Count; } }

        public void Clear()
        {
            _positions.Clear();
        }
    }

    public class Graphic : MonoBehaviour
    {
        private Color _color = Color.white;
        private Material _material;

        public Color color
        {
            get { return _color; }
            set
            {
                _color = value;
                SetVerticesDirty();
            }
        }

        public virtual Material material
        {
            get { return _material; }
            set
            {
                _material = value;
                SetMaterialDirty();
            }
        }

        public virtual void SetMaterialDirty()
        {
        }

        public virtual void SetVerticesDirty()
        {
        }

        // The engine would call it to rebuild the mesh; nothing is drawn here.
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }

    public class Text : Graphic
    {
        private string _text = string.Empty;

        public virtual string text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                SetVerticesDirty();
            }
        }

        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMaxSize { get; set; } = 40;
        public int resizeTextMinSize { get; set; } = 10;
        public bool supportRichText { get; set; } = true;

        // What a layout group gives it: about half the font size a character.
        public float preferredWidth
        {
            get { return text.Length * fontSize * 0.5f; }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Slider : MonoBehaviour
    {
        private float _value;

        // Kept between 0 and 1.
        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp01(value); }
        }
    }

    // Scrolls its content sideways across the part of its width beyond the viewport (this object's rect).
    // Position 0 puts the content's left edge on the viewport's left edge, 1 its right edge on the
    // viewport's right edge (with a left pivot: anchoredPosition.x = -p * (content width - viewport width)).
    // A drag moves the content by the pointer's delta; after it, the content glides on and slows down.
    // onValueChanged is raised in the frame update after the content moved, as the engine does after the
    // frame's pointer events.
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        // Share of the glide speed kept after one second.
        private const float DecelerationRate = 0.135f;

        private ScrollRectEvent _onValueChanged = new ScrollRectEvent();
        private Vector2 _velocity;
        private bool _dragging;
        private Vector2 _prevPosition;
        private Vector2 _lastUpdatePosition;

        public RectTransform content { get; set; }

        public ScrollRectEvent onValueChanged
        {
            get { return _onValueChanged; }
            set { _onValueChanged = value; }
        }

        public Vector2 velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        private float ViewWidth
        {
            get
            {
                RectTransform view = transform as RectTransform;
                return view != null ? view.rect.width : 0f;
            }
        }

        // content.anchoredPosition.x at position 0 (left edges together)
        private float StartX
        {
            get
            {
                RectTransform view = transform as RectTransform;
                return (view != null ? view.rect.xMin : 0f) - content.rect.xMin;
            }
        }

        private float Scrollable
        {
            get { return Mathf.Max(content.rect.width - ViewWidth, 0f); }
        }

        public float horizontalNormalizedPosition
        {
            get
            {
                if (content == null)
                {
                    return 0f;
                }
                float scrollable = Scrollable;
                return scrollable > 0f ? (StartX - content.anchoredPosition.x) / scrollable : 0f;
            }
            set
            {
                if (content == null)
                {
                    return;
                }
                // NaN (0 / 0 from a one-page caller) leaves the content where it is.
                float x = StartX - Mathf.Clamp01(value) * Scrollable;
                if (Mathf.Abs(content.anchoredPosition.x - x) > 0.01f)
                {
                    SetContentX(x);
                }
            }
        }

        private Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, 0f); }
        }

        private void SetContentX(float x)
        {
            Vector2 p = content.anchoredPosition;
            p.x = x;
            content.anchoredPosition = p;
        }

        // Moves the content by dx within its scrollable range; false when it hit an end.
        private bool MoveContent(float dx)
        {
            float start = StartX;
            float x = content.anchoredPosition.x + dx;
            float clamped = Mathf.Clamp(x, start - Scrollable, start);
            SetContentX(clamped);
            return clamped == x;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _dragging = true;
            _velocity = Vector2.zero;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (content == null)
            {
                return;
            }
            _dragging = true;
            MoveContent(eventData.delta.x);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _dragging = false;
        }

        void Update()
        {
            if (content == null)
            {
                return;
            }
            float dt = Time.deltaTime;
            if (dt > 0f)
            {
                if (_dragging)
                {
                    // Speed follows the drag, smoothed over about a tenth of a second.
                    float speed = (content.anchoredPosition.x - _lastUpdatePosition.x) / dt;
                    _velocity.x = Mathf.Lerp(_velocity.x, speed, dt * 10f);
                }
                else if (_velocity.x != 0f)
                {
                    _velocity.x *= Mathf.Pow(DecelerationRate, dt);
                    if (Mathf.Abs(_velocity.x) < 1f || !MoveContent(_velocity.x * dt))
                    {
                        _velocity.x = 0f;
                    }
                }
            }
            _lastUpdatePosition = content.anchoredPosition;
            if (content.anchoredPosition != _prevPosition)
            {
                _prevPosition = content.anchoredPosition;
                _onValueChanged.Invoke(normalizedPosition);
            }
        }
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing { get; set; }

        // The widths of the active children (a text's preferred width) with the spacing between them.
        public float preferredWidth
        {
            get
            {
                float width = 0f;
                int count = 0;
                foreach (Transform child in transform)
                {
                    RectTransform rt = child as RectTransform;
                    if (rt != null && child.gameObject.activeSelf)
                    {
                        Text label = child.GetComponent<Text>();
                        width += label != null ? label.preferredWidth : rt.sizeDelta.x;
                        count++;
                    }
                }
                return count > 1 ? width + spacing * (count - 1) : width;
            }
        }
    }
}
