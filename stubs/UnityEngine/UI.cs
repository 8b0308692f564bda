// Stand-in for the Unity engine: UI components (they keep their values) and the pointer event interfaces.
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        /// <summary>
        /// Empty here; Unity's version rebuilds the text after the font texture changes.
        /// </summary>
        public void FontTextureChanged() { }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    /// <summary>
    /// There is no onClick event here, unlike Unity's Button, so a test can only check fields such
    /// as interactable.
    /// </summary>
    public class Button : Selectable { }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1;
        // Changing a bound clamps the value again, as Unity does.
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
