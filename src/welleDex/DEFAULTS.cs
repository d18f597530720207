/*
 * Stores and reads integers in the standard user defaults; a key never set reads as 0.
 */
using Foundation;

namespace welleDex
{
	public static class DEFAULTS
	{
		public static void SetInt (int value, string key)
		{
			NSUserDefaults.StandardUserDefaults.SetInt (value, key);
		}

		public static int GetInt (string key)
		{
			return (int)NSUserDefaults.StandardUserDefaults.IntForKey (key);
		}
	}
}
