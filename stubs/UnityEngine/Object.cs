// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): Unity's fake null, Instantiate/Destroy, GameObject.Find, and the rule that stands in for
// prefab contents: GetComponent creates a missing component (it was on the prefab). See shared/DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		// コンポーネントの名前はゲームオブジェクトの名前
		public string name
		{
			get { Component c = this as Component; return c != null && c.gameObject != null ? c.gameObject.name : objectName; }
			set { Component c = this as Component; if (c != null && c.gameObject != null) c.gameObject.name = value; else objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static GameObject Instantiate(GameObject original) { return PlayerLoop.Clone(original); }

		public static void Destroy(Object obj) { if (obj != null) PlayerLoop.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return PlayerLoop.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.FirstOrDefault(c => type.IsInstanceOfType(c));
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool template;
		internal bool dontDestroy;
		private bool active = true;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool template)
		{
			this.name = name;
			this.template = template;
			// Every object gets a RectTransform as its transform, where Unity gives a plain
			// Transform to objects made with new GameObject.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			if (!template) PlayerLoop.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null ? !template : transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			List<MonoBehaviour> before = PlayerLoop.Behaviours(this).Where(b => b.isActiveAndEnabled).ToList();
			active = value;
			List<MonoBehaviour> after = PlayerLoop.Behaviours(this).Where(b => b.isActiveAndEnabled).ToList();
			foreach (MonoBehaviour b in before.Except(after)) b.Send("OnDisable");
			foreach (MonoBehaviour b in after.Except(before)) b.Send("OnEnable");
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			PlayerLoop.GivePlaceholderArt(c);
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			// Awake is sent only if the object is active now; unlike Unity, which runs Awake when
			// an inactive object is first activated, SetActive here later sends only OnEnable, so
			// such a component never gets Awake.
			if (mb != null && mb.isActiveAndEnabled) {
				mb.Send("Awake");
				mb.Send("OnEnable");
			}
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			Component found = components.FirstOrDefault(c => type.IsInstanceOfType(c));
			if (found != null || destroyed) return found;
			// プレハブの中身の代わり：無いコンポーネントはプレハブにあったものとして作る
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) return null;
			// Unity would return null here instead; this component gets Awake and OnEnable from
			// AddComponent, then Start through StartCreated.
			Component created = AddComponent(type);
			MonoBehaviour mb = created as MonoBehaviour;
			if (mb != null && mb.isActiveAndEnabled) PlayerLoop.StartCreated(mb);
			return created;
		}
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			// A message that no behaviour handles is dropped silently, while Unity's SendMessage
			// by default logs an error when there is no receiver.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Send(methodName, value);
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in PlayerLoop.AllObjects()) {
				if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
				Transform t = g.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--) {
					t = t.parent;
					match = t != null && t.name == parts[i];
				}
				if (match) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		private GameObject owner;
		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
		}
		public Transform transform { get { return owner.transform; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				bool was = isActiveAndEnabled;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && was != isActiveAndEnabled) mb.Send(value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wait;
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			// If the named method is missing, Method gives null and Invoke throws, where Unity
			// logs that the coroutine could not be started.
			IEnumerator routine = (IEnumerator)Method(methodName, 0).Invoke(this, null);
			return PlayerLoop.StartCoroutine(this, routine, methodName);
		}

		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal MethodInfo Method(string methodName, int argCount)
		{
			(Type, string, int) key = (GetType(), methodName, argCount);
			if (!methods.TryGetValue(key, out MethodInfo found)) methods[key] = found = FindMethod(methodName, argCount);
			return found;
		}
		private MethodInfo FindMethod(string methodName, int argCount)
		{
			for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == argCount);
				if (m != null) return m;
			}
			return null;
		}

		// メッセージ送信（無ければ何もしない）
		internal bool Send(string methodName, object value = null)
		{
			if (destroyed) return false;
			MethodInfo m = Method(methodName, 1);
			if (m != null) {
				PlayerLoop.Invoke(this, m, new object[] { value });
				return true;
			}
			m = Method(methodName, 0);
			if (m == null) return false;
			PlayerLoop.Invoke(this, m, null);
			return true;
		}
	}

	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}
