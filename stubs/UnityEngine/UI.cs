// Stand-in for the Unity engine's UI components (UnityEngine.UI): they hold their fields and draw nothing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
        public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();
    }

    public class LayoutGroup : Behaviour { }

    public class ContentSizeFitter : Behaviour { }
}
