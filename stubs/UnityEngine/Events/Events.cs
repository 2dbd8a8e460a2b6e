// Stand-in for the engine's events (UnityEngine.Events): a list of listeners, called in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        // A copy for a cloned object; listeners on objects inside the clone follow the copies.
        internal UnityEventBase CloneWith(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)System.Activator.CreateInstance(GetType());
            foreach (UnityAction listener in listeners) copy.listeners.Add((UnityAction)Object.Remap(listener, map));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray()) listener();
        }
    }
}
