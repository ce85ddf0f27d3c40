// Stand-in for the Unity player loop and scene (no Unity API of its own: the host, player/, and the tests
// drive it). One frame: Start for new behaviours, Update, coroutines, LateUpdate, end-of-frame destroys,
// a requested LoadLevel, then the input's edge flags are cleared. See shared/DESIGN.md, "Player loop".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<MonoBehaviour> deferredStarts = new List<MonoBehaviour>();
		private static int startDepth;
		private static Action sceneBuilder;
		internal static bool loadRequested;

		// 例外はUnityと同じく表示して続ける。テストが見られるように残す
		public static readonly List<Exception> exceptions = new List<Exception>();

		// シーン0を作る処理（Application.LoadLevel(0) で使う）
		public static void RegisterScene(Action builder) { sceneBuilder = builder; }

		// シーンを捨てて作り直す（DontDestroyOnLoad のものは残る）
		public static void LoadScene()
		{
			loadRequested = false;
			foreach (GameObject g in roots.ToList()) {
				if (!g.dontDestroy) DestroyNow(g);
			}
			destroyQueue.Clear();
			coroutines.RemoveAll(c => c.owner.destroyed);
			Resources.ClearCache();
			if (sceneBuilder != null) sceneBuilder();
		}

		public static void Frame()
		{
			Time.Advance();
			for (int pass = 0; pass < 20; pass++) {
				List<MonoBehaviour> fresh = AllBehaviours().Where(b => !b.started && b.isActiveAndEnabled).ToList();
				if (fresh.Count == 0) break;
				foreach (MonoBehaviour b in fresh) {
					if (!b.started && b.isActiveAndEnabled) CallStart(b);
				}
			}
			foreach (MonoBehaviour b in AllBehaviours().Where(b => b.started && b.isActiveAndEnabled).ToList()) {
				if (b.isActiveAndEnabled) b.Send("Update");
			}
			foreach (Coroutine c in coroutines.ToList()) {
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					c.done = true;
					continue;
				}
				if (c.wait > 0f) {
					c.wait -= Time.deltaTime;
					if (c.wait > 0f) continue;
				}
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in AllBehaviours().Where(b => b.started && b.isActiveAndEnabled).ToList()) {
				if (b.isActiveAndEnabled) b.Send("LateUpdate");
			}
			while (destroyQueue.Count > 0) {
				List<Object> list = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in list) {
					if (o is GameObject g) DestroyNow(g);
					else if (o is Component c) DestroyNow(c);
				}
			}
			if (loadRequested) LoadScene();
			Input.EndFrame();
		}

		// ホストが全ビヘイビアに送るメッセージ（OnApplicationPause など）
		public static void SendToAll(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in AllBehaviours().ToList()) b.Send(methodName, value);
		}

		public static IEnumerable<GameObject> AllObjects()
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject g in roots.ToList()) Collect(g.transform, result);
			return result;
		}
		private static void Collect(Transform t, List<GameObject> result)
		{
			if (t.gameObject.destroyed) return;
			result.Add(t.gameObject);
			foreach (Transform c in t.children.ToList()) Collect(c, result);
		}
		internal static IEnumerable<MonoBehaviour> Behaviours(GameObject g)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(g.transform, list);
			return list.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}
		private static IEnumerable<MonoBehaviour> AllBehaviours()
		{
			return AllObjects().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		// GetComponent で作られたビヘイビアはすぐ始まる。他のStart中ならそのStartのすぐ後
		internal static void StartCreated(MonoBehaviour mb)
		{
			if (startDepth > 0) deferredStarts.Add(mb);
			else CallStart(mb);
		}
		private static void CallStart(MonoBehaviour mb)
		{
			if (mb.started) return;
			mb.started = true;
			startDepth++;
			mb.Send("Start");
			startDepth--;
			while (startDepth == 0 && deferredStarts.Count > 0) {
				MonoBehaviour next = deferredStarts[0];
				deferredStarts.RemoveAt(0);
				if (next.isActiveAndEnabled) CallStart(next);
			}
		}

		internal static void Invoke(MonoBehaviour target, MethodInfo method, object[] args)
		{
			try {
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			c.stack.Push(routine);
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}
		private static void Step(Coroutine c)
		{
			while (c.stack.Count > 0) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				}
				catch (Exception e) {
					Debug.LogException(e);
					more = false;
				}
				if (!more) {
					c.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is WaitForSeconds w) {
					c.wait = w.seconds;
					return;
				}
				if (current is IEnumerator nested) {
					c.stack.Push(nested);
					continue;
				}
				// Any other yielded value, including null or a Coroutine, resumes the next frame;
				// unlike Unity, yielding a Coroutine does not wait for it to finish.
				return;
			}
			c.done = true;
		}

		private static void DestroyNow(GameObject g)
		{
			if (g.destroyed) return;
			// OnDestroy goes to every behaviour in the tree, even ones never active, and no
			// OnDisable comes first; Unity sends OnDisable to enabled active behaviours before
			// OnDestroy and skips objects that were never active.
			foreach (MonoBehaviour b in Behaviours(g)) b.Send("OnDestroy");
			List<GameObject> list = new List<GameObject>();
			Collect(g.transform, list);
			foreach (GameObject o in list) {
				o.destroyed = true;
				foreach (Component c in o.components) c.destroyed = true;
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			roots.Remove(g);
		}
		private static void DestroyNow(Component c)
		{
			if (c.destroyed || c is Transform) return;
			// No OnDisable is sent before OnDestroy here, unlike Unity for an enabled component on
			// an active object.
			if (c is MonoBehaviour mb) mb.Send("OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		// インスペクタで割り当てる絵の代わり：null の public Sprite と Sprite[] の要素に空の絵を置く
		internal static void GivePlaceholderArt(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.FieldType == typeof(Sprite) && (Sprite)f.GetValue(c) == null) {
					f.SetValue(c, new Sprite(f.Name));
				}
				else if (f.FieldType == typeof(Sprite[]) && f.GetValue(c) is Sprite[] list) {
					for (int i = 0; i < list.Length; i++) {
						if (list[i] == null) list[i] = new Sprite(f.Name + "[" + i + "]");
					}
				}
			}
		}

		// Instantiate：ツリーを複製してシーンのルートに置く。public フィールドを写し、ツリー内の参照は複製先へ
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			GameObject clone = CloneTree(original, null, map, sources);
			clone.name = original.name + "(Clone)";
			foreach (Component src in sources) {
				Component dst = (Component)map[src];
				for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
						object v = f.GetValue(src);
						// Only Object references and arrays are handled, and arrays are copied
						// shallowly; other reference values such as lists or plain class instances
						// are shared by original and clone, whereas Unity serializes and copies
						// them.
						if (v is Object o && map.ContainsKey(o)) v = map[o];
						else if (v is Array a) v = a.Clone();
						f.SetValue(dst, v);
					}
				}
				if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
			}
			// The copies get OnEnable but no Awake, while Unity runs Awake before OnEnable on
			// instantiated behaviours.
			foreach (MonoBehaviour mb in Behaviours(clone).Where(m => m.isActiveAndEnabled)) mb.Send("OnEnable");
			return clone;
		}
		private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject g = new GameObject(src.name, false);
			if (parent != null) g.transform.SetParent(parent, false);
			if (!src.activeSelf) g.SetActive(false);
			Transform st = src.transform, dt = g.transform;
			dt.localPosition = st.localPosition;
			dt.localScale = st.localScale;
			dt.localRotation = st.localRotation;
			((RectTransform)dt).sizeDelta = ((RectTransform)st).sizeDelta;
			map[src] = g;
			map[st] = dt;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = g;
				g.components.Add(copy);
				map[c] = copy;
				sources.Add(c);
			}
			foreach (Transform child in st.children.ToList()) CloneTree(child.gameObject, dt, map, sources);
			return g;
		}
	}
}
