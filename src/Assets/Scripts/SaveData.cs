/*
 * Every Set and Get goes through SaveDictionary, which loads the file on first use. Values stay in
 * memory until Save writes the whole dictionary as one JSON object holding parallel key and value
 * lists. Classes are stored as their own JSON, and lists are wrapped in Serialization because
 * JsonUtility cannot write a bare list. Clear deletes the file and drops the cache, so the next
 * access starts empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// セーブデータ。キーごとに JSON の文字列で持ち、Save() で1つのファイルに書く
public static class SaveData {
	private const string FILE_NAME = "SaveData.json";

	// 最初に使った時にファイルから読む（null は未読み込み）
	private static Dictionary<string, string> saveDictionary;

	[Serializable]
	private class Serialization<T> {
		[SerializeField]
		private List<T> target;

		public Serialization() {
		}

		public Serialization(List<T> target) {
			this.target = target;
		}

		public List<T> ToList() {
			return target;
		}
	}

	// ファイルの中身（キーと値を同じ順で並べる）
	[Serializable]
	private class SaveDatabase {
		[SerializeField]
		private List<string> keys, values;

		public SaveDatabase() {
			keys = new List<string>();
			values = new List<string>();
		}

		public SaveDatabase(Dictionary<string, string> dictionary) {
			keys = new List<string>(dictionary.Keys);
			values = new List<string>(dictionary.Values);
		}

		public Dictionary<string, string> ToDictionary() {
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// Missing lists give an empty dictionary; if the lists differ in length the extra
			// items are dropped, and a repeated key keeps its last value.
			if (keys == null || values == null) {
				return dictionary;
			}
			for (int i = 0; i < keys.Count && i < values.Count; i++) {
				dictionary[keys[i]] = values[i];
			}
			return dictionary;
		}
	}

	private static string FilePath {
		get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
	}

	private static Dictionary<string, string> SaveDictionary {
		get {
			if (saveDictionary == null) {
				saveDictionary = load();
			}
			return saveDictionary;
		}
	}

	private static Dictionary<string, string> load() {
		if (!File.Exists(FilePath)) {
			return new Dictionary<string, string>();
		}
		SaveDatabase database = JsonUtility.FromJson<SaveDatabase>(File.ReadAllText(FilePath));
		// A null result counts as no save; read or parse exceptions are not caught here and reach
		// the first caller of SaveDictionary.
		if (database == null) {
			return new Dictionary<string, string>();
		}
		return database.ToDictionary();
	}

	public static void SetClass<T>(string key, T obj) where T : class, new() {
		// Only the copy in memory changes; nothing reaches the disk until Save.
		SaveDictionary[key] = JsonUtility.ToJson(obj);
	}

	public static T GetClass<T>(string key, T _default) where T : class, new() {
		// A missing key returns _default itself, so changes to the result also change the caller's
		// default object.
		if (!SaveDictionary.ContainsKey(key)) {
			return _default;
		}
		return fromJson<T>(SaveDictionary[key]);
	}

	// GetClass と同じだが、キーがなければ _default の複製を返し（マスタデータを書き換えさせない）、
	// 保存された値が読めなければ例外にせず null を返す
	public static T GetClass2<T>(string key, T _default) where T : class, new() {
		if (!SaveDictionary.ContainsKey(key)) {
			if (_default == null) {
				return null;
			}
			// Only the fields JsonUtility serializes survive this round trip.
			return JsonUtility.FromJson<T>(JsonUtility.ToJson(_default));
		}
		try {
			return fromJson<T>(SaveDictionary[key]);
		} catch (Exception e) {
			Debug.LogWarning("SaveData: " + key + " " + e.Message);
			return null;
		}
	}

	public static void SetList<T>(string key, List<T> list) {
		SaveDictionary[key] = JsonUtility.ToJson(new Serialization<T>(list));
	}

	public static List<T> GetList<T>(string key, List<T> _default) {
		if (!SaveDictionary.ContainsKey(key)) {
			// A missing key returns _default itself; an empty stored value, or one without the
			// list, gives a new empty list.
			return _default;
		}
		Serialization<T> deserialise = fromJson<Serialization<T>>(SaveDictionary[key]);
		if (deserialise == null || deserialise.ToList() == null) {
			return new List<T>();
		}
		return deserialise.ToList();
	}

	public static bool ContainsKey(string key) {
		return SaveDictionary.ContainsKey(key);
	}

	public static void Remove(string key) {
		SaveDictionary.Remove(key);
	}

	// 全部消す（ファイルも、読み込んだ中身も）
	public static void Clear() {
		if (File.Exists(FilePath)) {
			File.Delete(FilePath);
		}
		// With the cache dropped, the next access calls load, finds no file and starts empty.
		saveDictionary = null;
	}

	public static void Save() {
		// The folder is created if needed, and the whole dictionary is rewritten on every call.
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, JsonUtility.ToJson(new SaveDatabase(SaveDictionary)));
	}

	// 空の値（null を SetClass した時など）は null
	private static T fromJson<T>(string json) where T : class {
		if (string.IsNullOrEmpty(json)) {
			return null;
		}
		return JsonUtility.FromJson<T>(json);
	}
}
