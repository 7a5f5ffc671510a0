// Stand-in of the Unity engine's Application, Time, Debug and XR settings.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer, WindowsEditor, LinuxPlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// Both paths are empty here, while Unity gives the app's real folders.
		/// </summary>
		public static string persistentDataPath = "";
		public static string dataPath = "";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void Quit() { EngineHost.bQuit = true; }
	}

	public static class Time
	{
		internal static double dTime;
		public static float deltaTime, unscaledDeltaTime, timeSinceLevelLoad;
		public static float timeScale = 1f;
		public static int frameCount;
		public static float time { get { return (float)dTime; } }

		internal static void Advance(float fDelta)
		{
			frameCount++;
			unscaledDeltaTime = fDelta;
			deltaTime = fDelta * timeScale;
			dTime += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void Reset()
		{
			dTime = 0;
			deltaTime = unscaledDeltaTime = timeSinceLevelLoad = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	// Log goes to standard error, so standard output stays the host's.
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}

namespace UnityEngine.XR
{
	public static class XRSettings
	{
		public static bool enabled;
		public static float eyeTextureResolutionScale = 1f;
	}

	public static class InputTracking
	{
		public static int iRecenterCount;
		/// <summary>
		/// Recenter only counts its calls here, while Unity re-centres tracking on the headset's
		/// current pose.
		/// </summary>
		public static void Recenter() { iRecenterCount++; }
	}
}
