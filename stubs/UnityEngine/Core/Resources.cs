// Stand-in for Unity's Resources (UnityEngine): files under Player.ResourcesPath (sounds and clips there are blank
// placeholders named after the file); missing textures get a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_dictLoaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Player.ResourcesPath == null ? null : Path.Combine(Player.ResourcesPath, Path.GetDirectoryName(path));
			if (dir != null && Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				{
					Object o = Cached(file, () => FromFile(file, path));
					if (systemTypeInstance.IsInstanceOfType(o))
						return o;
				}
			// A texture that is not found gives a cached blank placeholder here, unlike Unity,
			// where Resources.Load returns null.
			if (typeof(Texture).IsAssignableFrom(systemTypeInstance))
			{
				Object o = Cached("?" + path, () => Placeholders.Texture(path));
				return systemTypeInstance.IsInstanceOfType(o) ? o : null;
			}
			return null;
		}

		static Object Cached(string key, Func<Object> make)
		{
			Object o;
			if (!s_dictLoaded.TryGetValue(key, out o))
				s_dictLoaded[key] = o = make();
			return o;
		}

		static Object FromFile(string file, string path)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt": case ".json": case ".bytes": case ".xml":
					return new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
				case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd":
					Texture t = Placeholders.Texture(path);
					byte[] b = File.ReadAllBytes(file);
					if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
					{
						t.width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
						t.height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
					}
					return t;
				case ".wav": case ".ogg": case ".mp3":	// a blank sound of 1 s (missing art)
					return new AudioClip(Path.GetFileName(path), 1f);
				case ".anim":
					return Placeholders.Clip(Path.GetFileName(path));
			}
			return null;
		}

		/// <summary>
		/// This does nothing here, unlike Unity, which frees the asset; the object also stays in
		/// s_dictLoaded.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) {}
	}
}
