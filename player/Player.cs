/*
 * Runs the game without a window from a script of commands, one per line, read from the file named
 * by the first argument or else from standard input. Start builds and loads scene 0 before the
 * first command is read. Commands can advance PlayerLoop frames, or fake pointer input by setting
 * Input's mouse and calling a named component's handler interfaces directly. They can also call a
 * public game method through reflection, send pause or quit to all objects, or print the active
 * hierarchy or the saved prefs. Objects are found by slash paths through Find, and component types
 * by name through GameType.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Unity プレイヤーの役：シーン0を読み込み、コマンド（一行に一つ）でフレームと入力を進める
public static class Player
{
	public static void Main (string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Start();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null) {
			// Text after # is a comment, so "run 30 # wait" runs 30 frames; blank lines are
			// skipped without an echo.
			string command = line.Split('#')[0].Trim();
			if (command.Length == 0) continue;
			Console.WriteLine("> " + command);
			try {
				// Only quit makes Execute return false, which ends the loop with no more lines
				// read; a failing command, such as one missing an argument, prints its message and
				// the script goes on.
				if (!Execute(command)) return;
			}
			catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	// シーン0を登録して読み込む
	public static void Start ()
	{
		PlayerLoop.RegisterScene(Scene0.Build);
		PlayerLoop.LoadScene();
	}

	// コマンドを一つ実行する（quit で false）
	public static bool Execute (string command)
	{
		string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0]) {
		case "run":
			Run(int.Parse(w[1]));
			break;
		case "click":
			// Words after the target are joined back with single spaces, so "click Shop.Buy red
			// hat" passes "red hat" as one argument.
			Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
			break;
		case "down":
			Down(w[1], w[2]);
			break;
		case "up":
			Up(w[1], w[2]);
			break;
		case "exit":
			// Sends the exit event at once, without changing the mouse or running a frame.
			Handler<IPointerExitHandler>(w[1], w[2]).OnPointerExit(Event(Find(w[1]), Vector2.zero));
			break;
		case "drag":
			Drag(w[1], w[2], float.Parse(w[3]), float.Parse(w[4]));
			break;
		case "flick":
			Flick(w[1], float.Parse(w[2]), float.Parse(w[3]));
			break;
		case "pause":
		case "resume":
			PlayerLoop.SendToAll("OnApplicationPause", w[0] == "pause");
			break;
		case "quit":
			PlayerLoop.SendToAll("OnApplicationQuit");
			return false;
		case "show":
			Console.Write(Show(w.Length > 1 ? w[1] : null));
			break;
		case "prefs":
			foreach (string s in PlayerPrefs.Dump()) Console.WriteLine(s);
			break;
		default:
			Console.WriteLine("unknown command: " + w[0]);
			break;
		}
		return true;
	}

	public static void Run (int frames)
	{
		for (int i = 0; i < frames; i++) PlayerLoop.Frame();
	}

	// ボタンの onClick：その型の最初のアクティブなコンポーネントの public メソッド
	public static void Click (string target, string arg)
	{
		// The last dot splits the type from the method, so "A.B.Run" gives type "A.B" and method
		// "Run".
		int dot = target.LastIndexOf('.');
		Type type = GameType(target.Substring(0, dot));
		UnityEngine.Object component = UnityEngine.Object.FindObjectOfType(type);
		if (component == null) throw new Exception("no active " + type.Name);
		// A method matches on its name and on having no parameter when there is no argument, or
		// one parameter when there is; First throws when none does.
		MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
			.First(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == (arg == null ? 0 : 1));
		// The argument text is converted to the parameter's type, so "3" becomes 3 for an int
		// parameter.
		object[] args = arg == null ? null : new object[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType) };
		try {
			method.Invoke(component, args);
		}
		catch (TargetInvocationException e) {
			// Invoke wraps whatever the game method throws, so the inner exception is logged here
			// and Main prints no error line.
			UnityEngine.Debug.LogException(e.InnerException);
		}
	}

	public static void Down (string path, string type)
	{
		Press(path, type, true);
	}

	public static void Up (string path, string type)
	{
		Press(path, type, false);
	}

	// ボタン0を物の画面上の点で押す・離す、イベントを送って1フレーム
	private static void Press (string path, string type, bool pressed)
	{
		GameObject obj = Find(path);
		// The mouse is set before the handler runs, so game code that reads Input, in the handler
		// or in the following frame, sees the press at this point.
		Input.SetMouse(ScreenPoint(obj), pressed);
		Component handler = obj.GetComponent(GameType(type));
		if (pressed) ((IPointerDownHandler)handler).OnPointerDown(Event(obj, Vector2.zero));
		else ((IPointerUpHandler)handler).OnPointerUp(Event(obj, Vector2.zero));
		PlayerLoop.Frame();
	}

	public static void Drag (string path, string type, float dx, float dy)
	{
		Handler<IDragHandler>(path, type).OnDrag(Event(Find(path), new Vector2(dx, dy)));
	}

	// 指：押して（1フレーム）、DX,DY 動かして（1フレーム）、離す（1フレーム）
	public static void Flick (string path, float dx, float dy)
	{
		Vector3 point = ScreenPoint(Find(path));
		Input.SetMouse(point, true);
		PlayerLoop.Frame();
		// Only Input changes during a flick; no pointer handler is called.
		point += new Vector3(dx, dy, 0f);
		Input.SetMouse(point, true);
		PlayerLoop.Frame();
		Input.SetMouse(point, false);
		PlayerLoop.Frame();
	}

	// アクティブなオブジェクトとその Text・InputField・Image
	public static string Show (string path)
	{
		StringBuilder sb = new StringBuilder();
		if (path == null) {
			foreach (GameObject root in PlayerLoop.AllObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)) {
				Show(root.transform, 0, sb);
			}
		}
		else {
			Show(Find(path).transform, 0, sb);
		}
		return sb.ToString();
	}

	private static void Show (Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeInHierarchy) return;
		sb.Append(new string(' ', depth * 2)).Append(t.name);
		foreach (Component c in t.GetComponents<Component>()) {
			// Line breaks are written as \n so each object stays on one output line.
			if (c is Text text) sb.Append("  text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
			if (c is InputField field) sb.Append("  input=\"").Append(field.text).Append('"');
			if (c is Image image && image.sprite != null) sb.Append("  sprite=").Append(image.sprite.name);
		}
		sb.Append('\n');
		foreach (Transform child in t) Show(child, depth + 1, sb);
	}

	// PATH の最初のアクティブなオブジェクト。まだ無い部分は FindChild と同じく作る
	public static GameObject Find (string path)
	{
		string[] parts = path.Split('/');
		// Roots are matched among active top-level objects first; GameObject.Find is only a
		// fallback for the first name.
		GameObject obj = PlayerLoop.AllObjects().FirstOrDefault(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]);
		if (obj == null) obj = GameObject.Find(parts[0]);
		if (obj == null) throw new Exception("no active " + parts[0]);
		foreach (string part in parts.Skip(1)) {
			Transform next = obj.transform.Cast<Transform>().FirstOrDefault(c => c.name == part && c.gameObject.activeSelf);
			obj = next != null ? next.gameObject : obj.transform.FindChild(part).gameObject;
		}
		return obj;
	}

	// 画面上の点：上にある一番近い Canvas のカメラ、無ければ SubPers Camera で
	public static Vector3 ScreenPoint (GameObject obj)
	{
		Camera camera = null;
		// A Canvas without a worldCamera does not stop the walk, which goes on to higher parents.
		for (Transform t = obj.transform; t != null && camera == null; t = t.parent) {
			Canvas canvas = t.GetComponents<Canvas>().FirstOrDefault();
			if (canvas != null) camera = canvas.worldCamera;
		}
		if (camera == null) camera = GameObject.Find("SubPers Camera").GetComponent<Camera>();
		Vector3 point = camera.WorldToScreenPoint(obj.transform.position);
		return new Vector3(point.x, point.y, 0f);
	}

	private static T Handler<T> (string path, string type)
	{
		// The cast goes through object because a Component cannot be cast straight to an
		// unconstrained type parameter; a component that lacks the interface throws
		// InvalidCastException.
		return (T)(object)Find(path).GetComponent(GameType(type));
	}

	private static PointerEventData Event (GameObject obj, Vector2 delta)
	{
		Vector2 point = ScreenPoint(obj);
		// The press point is the object's screen point and position adds the delta, so a drag of
		// 10 0 on an object at 540,960 reports 550,960.
		return new PointerEventData { position = point + delta, pressPosition = point, delta = delta };
	}

	private static Type GameType (string name)
	{
		// Game types are looked up by full name first; otherwise the name is tried under
		// UnityEngine in the assembly holding Canvas, so "UI.Button" becomes
		// UnityEngine.UI.Button.
		return typeof(MainManager).Assembly.GetType(name) ?? typeof(Canvas).Assembly.GetType("UnityEngine." + name)
			?? throw new Exception("no type " + name);
	}
}
