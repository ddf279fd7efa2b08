// Stand-in for UnityEngine.Events: the UnityAction delegates and UnityEvent. An event keeps
// persistent calls (a target object and a method name, serialized as a scene holds them, so an
// Instantiate points them at the clone) and runtime listeners; Invoke runs the persistent ones first.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    class PersistentCall
    {
        [SerializeField] internal Object target;
        [SerializeField] internal string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> calls = new List<Delegate>();

        List<Delegate> Calls => calls ??= new List<Delegate>();

        protected void Add(Delegate call) => Calls.Add(call);
        protected void Remove(Delegate call) => Calls.RemoveAll(c => c.Equals(call));

        /// <summary>Removes the runtime listeners; persistent calls stay, as in Unity.</summary>
        public void RemoveAllListeners() => Calls.Clear();

        /// <summary>Stand-in-only: binds a method of a scene object as the inspector does.</summary>
        protected void AddPersistent(Delegate call)
        {
            if (!(call.Target is Object target)) throw new ArgumentException("A persistent call needs a method of a UnityEngine.Object.");
            (persistentCalls ??= new List<PersistentCall>()).Add(new PersistentCall { target = target, methodName = call.Method.Name });
        }

        protected List<Delegate> Snapshot(Type action)
        {
            var list = new List<Delegate>();
            Type[] args = Array.ConvertAll(action.GetMethod("Invoke").GetParameters(), p => p.ParameterType);
            foreach (PersistentCall p in persistentCalls ?? new List<PersistentCall>())
            {
                if (p.target == null) continue;
                MethodInfo m = p.target.GetType().GetMethod(p.methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
                if (m != null) list.Add(Delegate.CreateDelegate(action, p.target, m));
            }
            list.AddRange(Calls);
            return list;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void AddPersistentListener(UnityAction call) => AddPersistent(call);
        public void Invoke()
        {
            foreach (Delegate d in Snapshot(typeof(UnityAction))) ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void AddPersistentListener(UnityAction<T0> call) => AddPersistent(call);
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Snapshot(typeof(UnityAction<T0>))) ((UnityAction<T0>)d)(arg0);
        }
    }
}
