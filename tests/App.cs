using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Vuforia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the app as the example does, on a new data folder, against one stand-in service (version 2).
static class App
{
	static readonly ContentService service = new ContentService("http://localhost:0/1/wsm", 2);
	public static readonly StringWriter Output = new StringWriter();

	// A new process: no singletons, nothing in front of the camera.
	public static string Start(string data = null, bool online = true)
	{
		data ??= Path.Combine(Path.GetTempPath(), "books-test-" + Guid.NewGuid().ToString("N"));
		foreach (var type in typeof(DataChecker).Assembly.GetTypes())
			type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
		CameraDevice.Instance.frame = null;
		Config.WS_URL = online ? service.WsUrl : "http://localhost:1/1/wsm";
		Console.SetOut(Output);
		Output.GetStringBuilder().Clear();
		Host.Start(Scenes.App, data);
		Host.Settle();
		return data;
	}

	// After a first start: the scanner on the given book.
	public static string Scanner(int book)
	{
		var data = Start();
		PlayerPrefsHelper.TutorialSeen = 1;
		PlayerPrefsHelper.SelectedBook = book;
		LevelController.Instance.LoadScanner();
		Host.Settle();
		return data;
	}

	public static void Type(params string[] lines)
	{
		foreach (var line in lines)
		{
			Host.Command(line);
			Host.Settle();
		}
	}

	public static void Click(string label, int nth = 0)
	{
		Type(Regex.Matches(Host.Screen(), @"\[(\d+)\] " + Regex.Escape(label) + "$", RegexOptions.Multiline)[nth].Groups[1].Value);
	}

	public static string Screen { get { return Host.Screen(); } }
	public static string Scene { get { return Engine.SceneName; } }
}
