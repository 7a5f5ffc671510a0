using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	// The start as the README runs it: the phone root lists the storage folders, a category
	// chosen by pointer and accept key switches the browser, and quit ends the program.
	[Fact]
	public void StartShowsPhoneRootAndSwitchesBrowserByAcceptKey()
	{
		string strRoot = Path.Combine(Path.GetTempPath(), "start_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(strRoot, "ext"));
		Directory.CreateDirectory(Path.Combine(strRoot, "loc"));
		Environment.SetEnvironmentVariable("CINEMA_EXT_DIR", Path.Combine(strRoot, "ext"));
		Environment.SetEnvironmentVariable("CINEMA_LOCAL_DIR", Path.Combine(strRoot, "loc"));
		try
		{
			CinemaScene scene = CinemaScene.Build(new CinemaScene.Options { strDataPath = Path.Combine(strRoot, "data") });
			StringWriter output = new StringWriter();
			scene.Run(new StringReader("key Backspace\nshow\naim LanCategory\nkey Return\nwait 1\nquit\n"), output);

			Assert.Contains("Text: " + Path.Combine(strRoot, "ext"), output.ToString());
			Assert.Contains("Text: " + Path.Combine(strRoot, "loc"), output.ToString());
			Assert.Equal(BrowserSearcherManager.EBrowserType.LAN, scene.Get<BrowserSearcherManager>().GetCurrentBrowserType());
			Assert.True(scene.bFinished);
			Assert.Empty(EngineHost.Exceptions);
		}
		finally
		{
			Environment.SetEnvironmentVariable("CINEMA_EXT_DIR", null);
			Environment.SetEnvironmentVariable("CINEMA_LOCAL_DIR", null);
			Directory.Delete(strRoot, true);
		}
	}
}
