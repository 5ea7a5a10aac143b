// Stand-in for UnityEngine.Events (UnityEventBase, UnityEvent, UnityEvent<T0>, UnityEvent<T0,T1>, UnityAction).
// Here: the listeners added at run time are kept in order and called by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Unlike Unity, events hold only listeners added from code, with no Inspector-set persistent
	/// calls. Invoke runs over a copy of the list, so listeners added or removed during a call take
	/// effect on the next Invoke.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		protected readonly List<Delegate> m_Listeners = new List<Delegate>();
		public void RemoveAllListeners() => m_Listeners.Clear();
		/// <summary>Listeners added from code (Unity calls them runtime listeners).</summary>
		public int listenerCount => m_Listeners.Count;
		protected void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }
		protected void Remove(Delegate d) { int i = m_Listeners.FindLastIndex(x => Equals(x, d)); if (i >= 0) m_Listeners.RemoveAt(i); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => Add(call);
		public void RemoveListener(UnityAction call) => Remove(call);
		public void Invoke() { foreach (UnityAction a in m_Listeners.ToArray()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => Add(call);
		public void RemoveListener(UnityAction<T0> call) => Remove(call);
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_Listeners.ToArray()) a(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => Add(call);
		public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in m_Listeners.ToArray()) a(arg0, arg1); }
	}
}
