// Stand-in for the engine (UnityEngine.EventSystems): pointer events and their handlers. Nothing lays
// the UI out, so a UI raycast finds nothing; the start calls the handlers directly.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public bool dragging { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance { get; set; }
        public int depth { get; set; }
        public int sortingOrder { get; set; }
        public void Clear() { this = default(RaycastResult); }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem currentSystem;

        /// <summary>The scene's event system; one is made when the scene holds none.</summary>
        public static EventSystem current
        {
            get
            {
                if (currentSystem == null)
                {
                    GameObject go = new GameObject("EventSystem");
                    DontDestroyOnLoad(go);
                    currentSystem = go.AddComponent<EventSystem>();
                }
                return currentSystem;
            }
            set { currentSystem = value; }
        }

        private void OnEnable()
        {
            currentSystem = this;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
    }
}
