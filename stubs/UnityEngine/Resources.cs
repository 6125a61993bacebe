// Stand-in for the Unity engine: Resources (assets registered by Host, else text files under Resources/) and TextAsset.
using System;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		static readonly string[] textExtensions = { ".csv", ".txt", ".json" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// A component type asked of a GameObject asset answers that component of it.
		public static Object Load(string path, Type systemTypeInstance) {
			Object asset;
			if (Host.assets.TryGetValue(path, out asset)) {
				if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
				GameObject go = asset as GameObject;
				return (object)go != null && typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : null;
			}
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (string ext in textExtensions) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (!File.Exists(file)) continue;
				TextAsset text = new TextAsset(File.ReadAllText(file));
				text.name = Path.GetFileName(path);
				Host.assets[path] = text;
				return text;
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class TextAsset : Object {
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}
}
