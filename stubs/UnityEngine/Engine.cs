// Stand-in for Unity's engine services: Time, Input (set by the host), Screen, orthographic cameras,
// Canvas.worldCamera, Physics.Raycast against BoxColliders, Random, Debug, Application, SystemInfo, WWW
// and the Android Java bridge (DisplayMetrics only). See shared/DESIGN.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		internal static void Advance()
		{
			// The step is fixed at one sixtieth of a second every frame, where Unity measures the
			// real time between frames.
			deltaTime = 1f / 60f;
			time += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	// 入力はホストがフレームごとに決める（タッチは無い）
	public static class Input
	{
		private static bool pressed, down, up;
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int touchCount { get { return 0; } }
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		public static void SetMouse(Vector3 position, bool isPressed)
		{
			mousePosition = position;
			if (isPressed && !pressed) down = true;
			if (!isPressed && pressed) up = true;
			pressed = isPressed;
		}
		internal static void EndFrame() { down = false; up = false; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 1080 by 1920 pixels at 160 dpi, where Unity reports the real
		/// display.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
		public static float dpi { get { return 160f; } }
	}

	// 正射影のカメラ
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		private float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward);
		}
	}

	// worldCamera を決めると、そのカメラの前100に置き、1920ピクセルがカメラの高さに収まる大きさにする
	public class Canvas : Behaviour
	{
		private Camera cameraOfCanvas;
		public Camera worldCamera
		{
			get { return cameraOfCanvas; }
			set
			{
				cameraOfCanvas = value;
				if (value == null) return;
				transform.position = value.transform.position + new Vector3(0f, 0f, 100f);
				float s = 2f * value.orthographicSize / Screen.height;
				Transform p = transform.parent;
				Vector3 parentScale = p == null ? Vector3.one : p.lossyScale;
				transform.localScale = new Vector3(parentScale.x == 0 ? s : s / parentScale.x, parentScale.y == 0 ? s : s / parentScale.y, parentScale.z == 0 ? s : s / parentScale.z);
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		// 光線が通る一番近い BoxCollider（回転は無視）
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (BoxCollider box in PlayerLoop.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider>()) {
				if (!box.enabled) continue;
				Vector3 c = box.transform.position + Vector3.Scale(box.transform.lossyScale, box.center);
				Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
				// tMin starts at zero, so a ray that starts inside a box hits it at distance zero,
				// unlike Unity, whose raycasts skip colliders that contain the origin.
				float tMin = 0f, tMax = float.MaxValue;
				if (!Slab(ray.origin.x, ray.direction.x, c.x, Math.Abs(half.x), ref tMin, ref tMax)) continue;
				if (!Slab(ray.origin.y, ray.direction.y, c.y, Math.Abs(half.y), ref tMin, ref tMax)) continue;
				if (!Slab(ray.origin.z, ray.direction.z, c.z, Math.Abs(half.z), ref tMin, ref tMax)) continue;
				if (tMin < best) {
					best = tMin;
					hit.collider = box;
					hit.distance = tMin;
					hit.point = ray.origin + ray.direction * tMin;
				}
			}
			return hit.collider != null;
		}
		private static bool Slab(float o, float d, float c, float half, ref float tMin, ref float tMax)
		{
			if (Math.Abs(d) < 1e-7f) return o >= c - half && o <= c + half;
			float t1 = (c - half - o) / d, t2 = (c + half - o) / d;
			tMin = Math.Max(tMin, Math.Min(t1, t2));
			tMax = Math.Min(tMax, Math.Max(t1, t2));
			return tMin <= tMax;
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random();
		public static void InitState(int seed) { random = new System.Random(seed); }
		public static int Range(int min, int max) { return min >= max ? min : random.Next(min, max); }
		/// <summary>
		/// The result never reaches max here, since NextDouble stays below one, while Unity's float
		/// Range can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogException(Exception e)
		{
			PlayerLoop.exceptions.Add(e);
			string where = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + where);
		}
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		// セーブの場所：環境変数 FSJ48_DATA、無ければ作業フォルダの save
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("FSJ48_DATA");
				if (string.IsNullOrEmpty(dir)) dir = System.IO.Path.Combine(Environment.CurrentDirectory, "save");
				System.IO.Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }
		/// <summary>
		/// The body is empty, so no screenshot file is written, unlike Unity.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
		/// <summary>
		/// The index is ignored: the scene given to PlayerLoop.RegisterScene is rebuilt at the end
		/// of the current Frame, whereas Unity loads the scene at that build index.
		/// </summary>
		public static void LoadLevel(int index) { PlayerLoop.loadRequested = true; }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string deviceModel { get { return "FSJ48 player"; } }
	}

	// 通信は無い：アドレスを覚えるだけ
	public class WWW
	{
		public readonly string url;
		public WWW(string url) { this.url = url; }
	}

	// 端末のJavaの代わり：DisplayMetrics の density（Screen.dpi / 160）だけ
	public class AndroidJavaObject
	{
		private readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args)
		{
			if (methodName == "getMetrics" && args.Length == 1 && args[0] is AndroidJavaObject metrics) {
				metrics.fields["density"] = Screen.dpi / 160f;
			}
		}
		public T Call<T>(string methodName, params object[] args)
		{
			return (T)(object)new AndroidJavaObject(methodName);
		}
		public T Get<T>(string fieldName) { return fields.TryGetValue(fieldName, out object v) ? (T)v : default(T); }
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(fieldName); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
