/*
 * Thin wrapper over PlayerPrefs that holds the shared key names. Each write is saved immediately.
 * Bools are stored as the ints 0 and 1.
 */
using System;
using UnityEngine;

namespace Utils
{
	public static class SharedPrefsManager
	{
		public const string USE_DEFAULT_PLAYER = "default_player";
		public const string SHOWN_BEE_PLAYER = "shown_player";
		public const string DISABLE_MUSIC = "disbale_music";
		public const string DISABLE_SOUNDS = "disable_sounds";
		public const string SAVED_USER_HIGH_SCORE = "saved_user_highscore";
		public const string BONUS_JUMPS = "bonus_jumps";

		public static int GetInt (string key, int defaultValue = 0)
		{
			return PlayerPrefs.GetInt (key, defaultValue);
		}

		public static void SetInt (string key, int val)
		{
			PlayerPrefs.SetInt (key, val);
			PlayerPrefs.Save ();
		}

		public static bool GetBool (string key, bool defaultValue = false)
		{
			// The default is converted to 0 or 1 for the lookup, and any nonzero stored value
			// reads back as true.
			return Convert.ToBoolean (GetInt (key, Convert.ToInt32 (defaultValue)));
		}

		public static void SetBool (string key, bool val)
		{
			SetInt (key, Convert.ToInt32 (val));
		}
	}
}
