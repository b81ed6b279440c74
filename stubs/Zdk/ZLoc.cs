// Replacement for the SDK's localisation: string tables from src/Resources/strings.txt, `{token}`s filled from arguments.
using System;
using System.Collections.Generic;
using System.IO;

namespace Wellezo.Zdk.ZLocalization
{
	public static class ZLoc
	{
		/// <summary>Setting: the string table file; when null it is looked for as src/Resources/strings.txt above the working and program folders.</summary>
		public static string TablePath;

		private static Dictionary<string, string> s_table;
		private static string s_loadedPath;

		/// <summary>The text of pkg/key with its tokens filled from args; the key itself when the table has no such entry.</summary>
		public static string T(string pkg, string key, Dictionary<string, object> args = null)
		{
			string text;
			if (key == null || !Table().TryGetValue(pkg + "/" + key, out text))
			{
				return key;
			}
			if (args != null)
			{
				foreach (KeyValuePair<string, object> pair in args)
				{
					text = text.Replace("{" + pair.Key + "}", pair.Value == null ? string.Empty : pair.Value.ToString());
				}
			}
			return text;
		}

		/// <summary>As T, with the tokens given as name, value, name, value...</summary>
		public static string T2(string pkg, string key, params object[] tokenValuePairs)
		{
			Dictionary<string, object> args = null;
			if (tokenValuePairs != null && tokenValuePairs.Length > 1)
			{
				args = new Dictionary<string, object>();
				for (int i = 0; i + 1 < tokenValuePairs.Length; i += 2)
				{
					args[tokenValuePairs[i].ToString()] = tokenValuePairs[i + 1];
				}
			}
			return T(pkg, key, args);
		}

		private static Dictionary<string, string> Table()
		{
			string path = TablePath ?? FindTable();
			if (s_table == null || s_loadedPath != path)
			{
				Dictionary<string, string> table = new Dictionary<string, string>();
				if (path != null && File.Exists(path))
				{
					foreach (string line in File.ReadAllLines(path))
					{
						int eq = line.IndexOf('=');
						if (eq > 0 && line.IndexOf('/') > 0 && line.IndexOf('/') < eq)
						{
							table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
						}
					}
				}
				s_table = table;
				s_loadedPath = path;
			}
			return s_table;
		}

		private static string FindTable()
		{
			foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string candidate = Path.Combine(dir.FullName, "src", "Resources", "strings.txt");
					if (File.Exists(candidate))
					{
						return candidate;
					}
				}
			}
			return null;
		}
	}
}

namespace Wellezo.Zdk.Services.ZLocalization
{
	// The SDK's service-side localisation namespace: MiniCampScreenScript imports it and uses nothing from it.
	internal static class Placeholder
	{
	}
}
