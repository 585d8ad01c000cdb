// Replacement for the anti-cheat package's obscured types: ObscuredPrefs kept in a file under persistentDataPath, ObscuredInt and ObscuredBool masked in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>Stored values, one "key=value" line each in the file "prefs"; Save writes them.</summary>
	public static class ObscuredPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "prefs"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int eq = line.IndexOf('=');
							if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
				}
				return values;
			}
		}
		/// <summary>Forgets the values in memory, so the next read takes them from the file.</summary>
		internal static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static int GetInt(string key) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0; }
		public static void SetBool(string key, bool value) { Values[key] = value ? "True" : "False"; }
		public static bool GetBool(string key) { string v; bool b; return Values.TryGetValue(key, out v) && bool.TryParse(v, out b) && b; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : string.Empty; }
		/// <summary>Every stored key and value (for the host).</summary>
		public static IEnumerable<KeyValuePair<string, string>> Stored() { return Values.OrderBy(p => p.Key); }
		public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value)); }
	}

	/// <summary>An int kept XOR-masked in memory.</summary>
	public struct ObscuredInt
	{
		static readonly int cryptoKey = new Random().Next(1, int.MaxValue);
		readonly int hidden;
		readonly bool inited;
		ObscuredInt(int value) { hidden = value ^ cryptoKey; inited = true; }
		int Value { get { return inited ? hidden ^ cryptoKey : 0; } }
		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.Value; }
		public static ObscuredInt operator ++(ObscuredInt v) { return new ObscuredInt(v.Value + 1); }
		public static ObscuredInt operator --(ObscuredInt v) { return new ObscuredInt(v.Value - 1); }
		public override string ToString() { return Value.ToString(); }
	}

	/// <summary>A bool kept XOR-masked in memory.</summary>
	public struct ObscuredBool
	{
		static readonly byte cryptoKey = (byte)new Random().Next(1, 256);
		readonly byte hidden;
		readonly bool inited;
		ObscuredBool(bool value) { hidden = (byte)((value ? 1 : 0) ^ cryptoKey); inited = true; }
		bool Value { get { return inited && (hidden ^ cryptoKey) == 1; } }
		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.Value; }
		public override string ToString() { return Value.ToString(); }
	}
}
