// Stand-in for UnityEngine.Object, Component, Behaviour and ScriptableObject (Unity core).
// Here: objects compare equal to null once destroyed and convert to bool; Instantiate clones through
// EngineLoop (children, components, references re-pointed at the clone); Destroy takes effect at the end of
// the frame; the Find* helpers search the live objects of the loaded scenes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] readonly int m_InstanceId = ++s_NextId;
		[NonSerialized] string m_Name;

		/// <summary>
		/// In this stub the name stays readable after the object is destroyed. In Unity, reading
		/// name on a destroyed object throws an exception.
		/// </summary>
		public virtual string name { get => m_Name ?? ""; set => m_Name = value; }
		public int GetInstanceID() => m_InstanceId;
		public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().FullName})";
		public override int GetHashCode() => m_InstanceId;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

		internal static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		#region Instantiate / Destroy
		public static Object Instantiate(Object original) => EngineLoop.Clone(original, null, false);
		public static Object Instantiate(Object original, Transform parent) => EngineLoop.Clone(original, parent, false);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => EngineLoop.Clone(original, parent, instantiateInWorldSpace);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			var clone = EngineLoop.Clone(original, parent, true, (t) => { t.position = position; t.rotation = rotation; });
			return clone;
		}
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => EngineLoop.QueueDestroy(obj, t);
		public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// For a child object, this stub moves its whole root hierarchy into the
			// DontDestroyOnLoad scene. Unity instead ignores a non-root GameObject, or a component
			// on one, and logs a warning that the call only works for root GameObjects.
			if (go != null) go.transform.root.gameObject.m_Scene = SceneManagement.SceneManager.DontDestroyHandle;
		}
		#endregion

		#region Find
		public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);
		public static Object[] FindObjectsOfType(Type type, bool includeInactive)
		{
			var found = EngineLoop.FindAll(type, includeInactive).ToList();
			var arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => EngineLoop.FindAll(typeof(T), includeInactive).Cast<T>().ToArray();
		public static Object FindObjectOfType(Type type) => EngineLoop.FindAll(type, false).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)EngineLoop.FindAll(typeof(T), false).FirstOrDefault();
		#endregion
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => gameObject.GetComponentsInChildren(includeInactive, result);
		public void GetComponentsInChildren<T>(List<T> result) => gameObject.GetComponentsInChildren(false, result);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);

		/// <summary>Called by EngineLoop once a frame (after Update) on components of active objects; stand-ins that
		/// advance by themselves (animators, agents, directors) override it.</summary>
		internal virtual void EngineUpdate() { }
		/// <summary>Called by EngineLoop at every fixed step, before the scripts' FixedUpdate.</summary>
		internal virtual void EngineFixedUpdate() { }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set { if (m_Enabled == value) return; m_Enabled = value; EngineLoop.OnEnabledChanged(this); }
		}
		public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineLoop.SendMessage(so, "Awake");
			EngineLoop.SendMessage(so, "OnEnable");
			return so;
		}
	}
}
