// Stand-in for the Unity engine's UI: UI elements with a screen rectangle, the Text and Scrollbar
// the scripts use, and the EventSystem that finds the active elements under the pointer.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        /// <summary>Stand-in for the element's RectTransform: where it covers the screen.</summary>
        public Rect screenRect;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();

        public bool IsPointerOverGameObject() => Under(Input.mousePosition).Any();

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            raycastResults.AddRange(Under(eventData.position).Select(ui => new RaycastResult { gameObject = ui.gameObject }));
        }

        static IEnumerable<UIBehaviour> Under(Vector2 position) => PlayerLoop.Active<UIBehaviour>().Where(ui => ui.enabled && ui.screenRect.Contains(position));
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.UI
{
    public class Text : EventSystems.UIBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Scrollbar : EventSystems.UIBehaviour
    {
        public float value { get; set; }
    }
}

namespace UnityEngine.UIElements
{
    // The scripts name this namespace but none of its members; a namespace exists in another
    // assembly only through a type, so this one holds an internal placeholder.
    internal class Placeholder { }
}
