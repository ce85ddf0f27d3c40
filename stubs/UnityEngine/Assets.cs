// Stand-in for Unity's assets and saves: Resources (prefab templates that carry the game class of their
// name, blank placeholder art and silent clips), Sprite, Texture2D (EncodeToPNG makes a real PNG),
// AudioClip/AudioSource (playing by the clock), SpriteRenderer and PlayerPrefs (one file under
// Application.persistentDataPath). See shared/DESIGN.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Sprite(string name) { this.name = name; rect = new Rect(0f, 0f, 128f, 128f); }
	}

	public class Texture2D : Object
	{
		/// <summary>
		/// Width and height are always 128 here, whatever the texture, unlike Unity, which gives
		/// the texture's real size.
		/// </summary>
		public int width { get { return 128; } }
		public int height { get { return 128; } }
		public Texture2D(string name) { this.name = name; }

		// 空（透明）の画像のPNG
		public byte[] EncodeToPNG()
		{
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width);
			BigEndian(header, 4, (uint)height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			byte[] raw = new byte[height * (1 + width * 4)];
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw, 0, raw.Length);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		private static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}
		private static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			BigEndian(len, 0, (uint)data.Length);
			s.Write(len);
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (byte x in body) {
				crc ^= x;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4];
			BigEndian(c, 0, crc ^ 0xFFFFFFFF);
			s.Write(c);
		}
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip lasts one second here, unlike Unity's real clip length, so a non-looping
		/// source stops playing one second after Play.
		/// </summary>
		public float length { get { return 1f; } }
		public AudioClip(string name) { this.name = name; }
	}

	// 時計で鳴る音。ミュートでなければ鳴り始めに「♪ clip」と出す
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		private float startTime = -1f;
		private float pausedAt = -1f;
		public float time
		{
			get { return startTime < 0f ? 0f : (pausedAt >= 0f ? pausedAt : Time.time - startTime); }
			set { startTime = Time.time - value; }
		}
		public bool isPlaying
		{
			get { return clip != null && startTime >= 0f && pausedAt < 0f && (loop || Time.time - startTime < clip.length); }
		}
		public void Play()
		{
			if (clip == null) return;
			startTime = pausedAt >= 0f ? Time.time - pausedAt : Time.time;
			pausedAt = -1f;
			if (!mute) Console.WriteLine("♪ " + clip.name);
		}
		public void Stop() { startTime = -1f; pausedAt = -1f; }
		public void Pause() { if (isPlaying) pausedAt = time; }
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public static class Resources
	{
		private static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

		internal static void ClearCache() { templates.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (path.EndsWith("/")) return null;
			// Any path gives a new named sprite, texture or clip, and any prefab path a template,
			// where Unity gives null for a path with no asset.
			if (type == typeof(Sprite)) return new Sprite(path);
			if (type == typeof(Texture2D)) return new Texture2D(path);
			if (type == typeof(AudioClip)) return new AudioClip(path);
			if (type != typeof(GameObject) && type != typeof(Object)) return null;
			if (!templates.TryGetValue(path, out GameObject template) || template.destroyed) {
				// プレハブの代わり：名前と同じゲームのクラスがあれば付けておく
				string name = path.Substring(path.LastIndexOf('/') + 1);
				template = new GameObject(name, true);
				Type script = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
					.Select(a => a.GetType(name, false)).FirstOrDefault(t => t != null && typeof(MonoBehaviour).IsAssignableFrom(t));
				if (script != null) template.AddComponent(script);
				templates[path] = template;
			}
			return template;
		}
		public static void UnloadUnusedAssets() { }
	}

	// セーブ：persistentDataPath の prefs.json に int・float・string を書く（変えるたびに書き込む）
	public static class PlayerPrefs
	{
		private class Data
		{
			public SortedDictionary<string, int> ints { get; set; } = new SortedDictionary<string, int>();
			public SortedDictionary<string, float> floats { get; set; } = new SortedDictionary<string, float>();
			public SortedDictionary<string, string> strings { get; set; } = new SortedDictionary<string, string>();
		}
		private static Data data;
		private static string loadedFrom;

		public static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		private static Data Current
		{
			get
			{
				string file = FilePath;
				if (data == null || loadedFrom != file) {
					loadedFrom = file;
					data = File.Exists(file) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(file)) : new Data();
				}
				return data;
			}
		}
		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Current, new JsonSerializerOptions {
				WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Current.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Current.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Current.strings.TryGetValue(key, out string v) ? v : defaultValue; }
		/// <summary>
		/// Each Set writes the file at once, where Unity writes on Save or on quit; the three types
		/// also sit in separate tables, so one key can keep an int and a string together, unlike
		/// Unity.
		/// </summary>
		public static void SetInt(string key, int value) { Current.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Current.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Current.strings[key] = value; Save(); }

		// ホストの prefs コマンド用：保存されているもの全部
		public static IEnumerable<string> Dump()
		{
			return Current.ints.Select(p => p.Key + " = " + p.Value)
				.Concat(Current.floats.Select(p => p.Key + " = " + p.Value + "f"))
				.Concat(Current.strings.Select(p => p.Key + " = \"" + p.Value + "\""))
				.OrderBy(s => s, StringComparer.Ordinal);
		}
	}
}
