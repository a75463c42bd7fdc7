// Stand-in for Unity's PlayerPrefs (UnityEngine): a key/value store in the file Player.PrefsPath, one "key\ttype\tvalue" a line.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string[]> s_dictData;
		static string s_strPath;
		static readonly CultureInfo s_ci = CultureInfo.InvariantCulture;

		static Dictionary<string, string[]> Data
		{
			get
			{
				// Reloads whenever Player.PrefsPath changes, so values set under the old path but
				// not saved are lost; lines without exactly three tab-separated fields are
				// skipped.
				if (s_dictData == null || s_strPath != Player.PrefsPath)
				{
					s_strPath = Player.PrefsPath;
					s_dictData = new Dictionary<string, string[]>();
					if (s_strPath != null && File.Exists(s_strPath))
						foreach (string line in File.ReadAllLines(s_strPath))
						{
							string[] v = line.Split('\t');
							if (v.Length == 3)
								s_dictData[v[0]] = new[] { v[1], v[2] };
						}
				}
				return s_dictData;
			}
		}

		internal static void Unload() { s_dictData = null; }

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteAll() { Data.Clear(); }

		static string Get(string key, string type)
		{
			string[] v;
			return Data.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, "int");
			return v == null ? defaultValue : int.Parse(v, s_ci);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key, "float");
			return v == null ? defaultValue : float.Parse(v, s_ci);
		}

		public static void SetInt(string key, int value) { Data[key] = new[] { "int", value.ToString(s_ci) }; }
		public static void SetFloat(string key, float value) { Data[key] = new[] { "float", value.ToString("R", s_ci) }; }

		public static void Save()
		{
			if (Player.PrefsPath == null)
				return;
			Dictionary<string, string[]> d = Data;
			string dir = Path.GetDirectoryName(Path.GetFullPath(s_strPath));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(s_strPath, d.Keys.OrderBy(k => k, System.StringComparer.Ordinal).Select(k => k + "\t" + d[k][0] + "\t" + d[k][1]));
		}
	}
}
