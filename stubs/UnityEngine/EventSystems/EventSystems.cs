// Stand-in for Unity's UnityEngine.EventSystems (engine not available here): the event system objects a
// scene holds and the pointer handler interfaces. Nothing raycasts the screen: the host's part delivers a
// click by calling OnPointerClick / OnPointerDown on the handler, as the event system would.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    // Always a left click.
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
    }

    public class StandaloneInputModule : MonoBehaviour
    {
        public bool forceModuleActive;
    }
}
