// Stand-in for the Unity engine's UI event system (UnityEngine.EventSystems): the base of UI
// behaviours and the event system that keeps the selected object. No input is routed.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// The scene's event system: the first one made while there is no live one.
        /// </summary>
        public static EventSystem current { get; set; }

        public EventSystem()
        {
            if (current == null)
            {
                current = this;
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}
