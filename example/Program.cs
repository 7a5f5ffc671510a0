// The start: sets the engine's paths, builds the app's scene and runs it on the commands typed on
// standard input (see CinemaScene.Execute), until quit, Application.Quit or the end of the input.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		CinemaScene.Options options = new CinemaScene.Options();
		for (int i = 0; i < args.Length; i++)
		{
			// The option's value is the next argument, or null at the end; options that take one
			// skip it with i++.
			string strValue = i + 1 < args.Length ? args[i + 1] : null;
			switch (args[i])
			{
				case "--vr":
					VR_System_Type.ESystemType eSystem;
					// Enum.TryParse also accepts numeric strings such as "1", so those are
					// rejected separately, as are NONE and any value above it.
					if (strValue == null || !Enum.TryParse(strValue, true, out eSystem) || int.TryParse(strValue, out _) || eSystem >= VR_System_Type.ESystemType.NONE) return Usage("--vr " + strValue);
					options.eSystemType = eSystem;
					i++;
					break;
				case "--engine":
					MediaPlayerCtrl.EMediaPlayerType eEngine;
					// Same checks as --vr, except that any member of the engine enum is accepted.
					if (strValue == null || !Enum.TryParse(strValue, true, out eEngine) || int.TryParse(strValue, out _)) return Usage("--engine " + strValue);
					options.eMediaPlayerType = eEngine;
					i++;
					break;
				case "--data":
					if (strValue == null) return Usage("--data");
					options.strDataPath = strValue;
					i++;
					break;
				case "--app":
					if (strValue == null) return Usage("--app");
					options.strAppPath = strValue;
					i++;
					break;
				case "--demo":
					options.bDemo = true;
					break;
				case "--help":
					Usage(null);
					// --help prints the usage and exits with 0, while every bad option exits with
					// Usage's 2.
					return 0;
				default:
					return Usage(args[i]);
			}
		}

		// Build, Run and Shutdown go in that order; Run returns on quit, Application.Quit or the
		// end of standard input.
		CinemaScene scene = CinemaScene.Build(options);
		scene.Run(Console.In, Console.Out);
		scene.Shutdown();
		// Script exceptions don't change the exit code; only their count goes to standard error.
		if (EngineHost.Exceptions.Count > 0)
		{
			Console.Error.WriteLine(EngineHost.Exceptions.Count + " exception(s) in the scripts, logged above");
		}
		return 0;
	}

	static int Usage(string strProblem)
	{
		if (strProblem != null)
		{
			Console.Error.WriteLine("bad option: " + strProblem);
		}
		// GetNames lists names by value, so Take keeps as many names as NONE's number, the ones
		// before NONE when values count up from zero.
		Console.Error.WriteLine("usage: Example [--vr " + string.Join("|", Enum.GetNames(typeof(VR_System_Type.ESystemType)).Take((int)VR_System_Type.ESystemType.NONE)) + "]"
			+ " [--engine " + string.Join("|", Enum.GetNames(typeof(MediaPlayerCtrl.EMediaPlayerType))) + "]"
			+ " [--data <persistentDataPath>] [--app <dataPath>] [--demo]");
		Console.Error.WriteLine("commands on stdin: aim <name or shown text> [u v] | key <KeyCode> [down|up] | button <name> | gui <label> | wait <seconds> | show | quit");
		return 2;
	}
}
