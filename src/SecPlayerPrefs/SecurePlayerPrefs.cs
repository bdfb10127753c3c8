namespace SecPlayerPrefs
{
	using System.Globalization;
	using UnityEngine;

	/// <summary>
	/// PlayerPrefs whose keys and values are stored through B64X's keyed encoding. The key is
	/// fixed, unlike the keyless overloads' one, so saved values read back after a restart.
	/// </summary>
	public static class SecurePlayerPrefs
	{
		private const string Key = "SecPlayerPrefs";

		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(B64X.Encode(key, Key));
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(B64X.Encode(key, Key), B64X.Encode(value, Key));
		}

		public static string GetString(string key, string defaultValue = "")
		{
			if (!HasKey(key))
			{
				return defaultValue;
			}
			return B64X.Decode(PlayerPrefs.GetString(B64X.Encode(key, Key)), Key);
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return HasKey(key) ? int.Parse(GetString(key), CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return HasKey(key) ? float.Parse(GetString(key), CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
