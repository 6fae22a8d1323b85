/*
 * Reads and writes each SaveFile type as JSON text through DataSerializer. Load only ensures the
 * folder exists, and Get falls back to a new instance when the file is absent.
 */
using System.Collections;
using System.IO;
using Staple;
using UnityEngine;

namespace WandWars
{
	/// <summary>
	/// Keeps each save file as <c>&lt;persistentDataPath&gt;/&lt;type name&gt;.json</c>.
	/// </summary>
	public class JsonSaveLoader : ISaveLoader
	{
		public bool IsLoaded { get; private set; }

		public IEnumerator Load()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			IsLoaded = true;
			yield break;
		}

		public T Get<T>() where T : SaveFile<T>, new()
		{
			string path = PathOf<T>();
			T file = File.Exists(path) ? DataSerializer.Deserialize<T>(File.ReadAllText(path)) : new T();
			// Runs on both read and newly created files, so fields still null after reading get
			// their defaults too.
			file.InitializeDefaults();
			return file;
		}

		public void Save<T>(SaveFile<T> saveFile) where T : SaveFile<T>, new()
		{
			File.WriteAllText(PathOf<T>(), DataSerializer.Serialize(saveFile));
		}

		private static string PathOf<T>()
		{
			return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");
		}
	}
}
