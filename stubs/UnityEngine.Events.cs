// Stand-in for the Unity engine's events (UnityEngine.Events): UnityEvent calls the listeners added
// to it, in the order they were added.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void Invoke()
        {
            // A listener that adds or removes listeners changes the next Invoke, not this one.
            foreach (UnityAction listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }
}
