// Stand-in for Unity's engine: the EventSystem that the scripts ask about the pointer, plain and written from the game's calls.
namespace UnityEngine.EventSystems
{
    // Always there, with or without an object in the scene. No UI layout exists, so nothing lies under the pointer.
    public class EventSystem
    {
        static EventSystem instance;

        public static EventSystem current
        {
            get { return instance ?? (instance = new EventSystem()); }
        }

        public bool IsPointerOverGameObject()
        {
            // Unlike Unity, this never reports UI under the pointer.
            return false;
        }
    }
}
