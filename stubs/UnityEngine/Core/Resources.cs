// Stand-in for UnityEngine.Resources and TextAsset (Unity 4): assets are files under Resources/ beside
// the assemblies, found whatever the case of the path, as Unity finds them; art with no file is a
// blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;

		internal TextAsset(string name, byte[] data)
		{
			this.name = name;
			this.data = data;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(data); }
		}

		public byte[] bytes
		{
			get { return data; }
		}
	}

	public static class Resources
	{
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void ClearCache()
		{
			cache.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, null);
		}

		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type;
			Object asset;
			if (cache.TryGetValue(key, out asset) && asset != null)
				return asset;
			asset = LoadFile(path, type);
			if (asset == null && type != null && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(TextAsset) && type != typeof(Object))
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = Path.GetFileName(path);
			}
			cache[key] = asset;
			return asset;
		}

		static Object LoadFile(string path, Type type)
		{
			string dir = Root;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Array.Find(Directory.GetDirectories(dir), d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
			string name = parts[parts.Length - 1];
			if (dir == null)
				return null;
			foreach (string file in Directory.GetFiles(dir))
			{
				if (!string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
					continue;
				Object asset = FromFile(file, name);
				if (type == null || type.IsInstanceOfType(asset))
					return asset;
			}
			return null;
		}

		static Object FromFile(string file, string name)
		{
			Object asset;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".prefab":
					return PrefabLoader.Load(file);
				// A material gets no shader, an image a 1x1 texture and a sound an empty clip, and
				// the file is never read, whereas Unity loads the imported asset itself.
				case ".mat":
					asset = new Material((Shader)null);
					break;
				case ".png":
				case ".jpg":
				case ".tga":
					asset = new Texture2D(1, 1);
					break;
				case ".wav":
				case ".ogg":
				case ".mp3":
					asset = new AudioClip();
					break;
				default:
					return new TextAsset(name, File.ReadAllBytes(file));
			}
			asset.name = name;
			return asset;
		}

		/// <summary>
		/// Nothing is freed and the cache stays full, whereas Unity unloads assets that are no
		/// longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}
	}
}
