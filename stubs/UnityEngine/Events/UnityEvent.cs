// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent listener lists (runtime listeners, not serialized).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> calls;
        List<UnityAction> Calls => calls ?? (calls = new List<UnityAction>());
        public void AddListener(UnityAction call) => Calls.Add(call);
        public void RemoveAllListeners() => Calls.Clear();
        public void Invoke()
        {
            foreach (var call in Calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> calls;
        /// <summary>
        /// This stub only stores the listeners and has no Invoke, unlike Unity's
        /// UnityEvent&lt;T0&gt;.
        /// </summary>
        public void AddListener(UnityAction<T0> call) => (calls ?? (calls = new List<UnityAction<T0>>())).Add(call);
    }
}
