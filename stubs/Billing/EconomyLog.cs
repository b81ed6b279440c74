// Stand-in for the store SDK's log and crypto helpers.
using System;

namespace Economy
{
	public static class EconomyLog
	{
		public static void d(string tag, string message)
		{
			Console.WriteLine("[" + tag + "] " + message);
		}

		public static void w(string tag, string message)
		{
			Console.WriteLine("[" + tag + "] warning: " + message);
		}
	}

	public static class CryptoUtils
	{
		public static string GenerateGuid()
		{
			return Guid.NewGuid().ToString();
		}
	}
}
