// Stand-in for Unity's UI: CanvasGroup, UnityEngine.UI (Text, Image, Button, InputField), TMPro's
// TextMeshPro and UnityEngine.EventSystems. Nothing is drawn; the player's `show` prints their state.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Marks a screen-space canvas: what lies under it is placed in screen pixels.</summary>
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
        public bool isFocused;

        public void ActivateInputField() => isFocused = true;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public float fontSize = 36;

        public RectTransform rectTransform => transform as RectTransform;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The player's scenes hold none, so current stays null.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult { }
}
