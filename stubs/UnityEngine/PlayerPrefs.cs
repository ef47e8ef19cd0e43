// Stand-in for UnityEngine (Unity 4.6): PlayerPrefs, kept in PlayerPrefs.json in PlayerPrefs.Folder.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static JsonObject _values;
		private static string _loadedFolder;

		/// Folder of the prefs file; null keeps the values in memory only.
		public static string Folder { get; set; }

		private static string FilePath
		{
			get { return Path.Combine(Folder, "PlayerPrefs.json"); }
		}

		private static JsonObject Values
		{
			get
			{
				if (_values == null || _loadedFolder != Folder)
				{
					_loadedFolder = Folder;
					_values = Folder != null && File.Exists(FilePath) ? (JsonObject)JsonNode.Parse(File.ReadAllText(FilePath)) : new JsonObject();
				}
				return _values;
			}
		}

		public static float GetFloat(string key, float defaultValue)
		{
			var node = Values[key];
			return node != null && node.GetValueKind() == JsonValueKind.Number ? node.GetValue<float>() : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			var node = Values[key];
			return node != null && node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		/// Written on every Set, so nothing is lost when the program ends without Save.
		public static void Save()
		{
			if (Folder != null)
			{
				Directory.CreateDirectory(Folder);
				File.WriteAllText(FilePath, Values.ToJsonString());
			}
		}
	}
}
