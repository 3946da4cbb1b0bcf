// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is ready only after Initialize, and
// showing one only says so on the console. No ad network is reached.
// A test may take an ad away (initialized) to play the not-ready case.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		internal static bool initialized;

		public static void Initialize(string appId, bool testMode = false)
		{
			initialized = true;
		}

		public static bool isReady()
		{
			return initialized;
		}

		public static void Show()
		{
			Debug.Log("Advertisement: Show");
		}
	}
}
