// Stand-in for Unity's engine services: Debug, Application, PlayerPrefs (a file in the data
// folder), SystemInfo, QualitySettings, Resources, Input, Physics.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Where log lines go; the host points it at standard error or nowhere.</summary>
		public static TextWriter writer = Console.Error;
		public static void Log(object message) { writer?.WriteLine(message); }
		public static void LogWarning(object message) { writer?.WriteLine("warning: " + message); }
		public static void LogError(object message) { writer?.WriteLine("error: " + message); }
		public static void LogException(Exception e) { writer?.WriteLine("exception: " + e); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		public static string version = "1.0.0";
		public static string identifier = "net.selterix.koshien";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
		public static int targetFrameRate = 30;

		/// <summary>The folder KOSHIEN_DATA names, else "data" under the current directory.</summary>
		public static string persistentDataPath {
			get {
				string dir = Environment.GetEnvironmentVariable("KOSHIEN_DATA");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		/// <summary>
		/// This stub only prints the URL, whereas Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open: " + url); }

		/// <summary>Writes a blank 1x1 PNG, as there is no renderer.</summary>
		public static void CaptureScreenshot(string fileName)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, fileName), Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/x8AAwMCAO+ip1sAAAAASUVORK5CYII="));
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values {
			get {
				string path = FilePath;
				if (values == null || loadedFrom != path) {
					loadedFrom = path;
					values = File.Exists(path)
						? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
						: new Dictionary<string, object>();
				}
				return values;
			}
		}

		/// <summary>Drops the copy in memory, as a restart of the app does.</summary>
		public static void Reload() { values = null; }

		/// <summary>
		/// This stub writes the whole file on every set, whereas Unity keeps changes in memory
		/// until Save or quitting.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out object v) && (v is long || v is int || v is double) ? Convert.ToInt32(v) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out object v) && (v is double || v is float || v is long) ? Convert.ToSingle(v) : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
	}

	public static class SystemInfo
	{
		public static string deviceModel = "stand-in device";
		public static string operatingSystem = Environment.OSVersion.ToString();
	}

	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}

	public static class Resources
	{
		/// <summary>
		/// Nothing is unloaded in this stub, and the operation reports itself done at once.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}
}
