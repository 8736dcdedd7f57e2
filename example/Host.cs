// The engine's part: starts the app or the content package, runs frames until they settle, prints the
// screen whenever it changes and turns typed input into clicks, camera frames and marker states.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using ZXing;
using ZXing.Common;

public static class Host
{
	static readonly List<Button> buttons = new List<Button>();
	static readonly HashSet<Text> texts = new HashSet<Text>();
	static string shown;

	public static void Start(Action scenes, string data)
	{
		Engine.Reset();
		Application.persistentDataPath = data;
		System.IO.Directory.CreateDirectory(data);
		scenes();
		Engine.LoadLevel(0);
		Show();
		// A text on screen that changes is shown at once, so each step of a script shows.
		Engine.changed = text => { if (texts.Contains(text as Text)) Show(); };
	}

	// Runs frames until nothing loads, downloads, waits or changes on screen, a few simulated seconds at most.
	public static void Settle()
	{
		var end = Time.time + 5;
		bool changed;
		do
		{
			Engine.Frame();
			changed = !Engine.Starting && Show();
		}
		while (!Engine.quit && (changed || Engine.Busy || UnityEngine.Object.FindObjectOfType<FileDownloader>() != null) && Time.time < end);
	}

	static bool Show()
	{
		var screen = Screen();
		if (screen == shown) return false;
		Console.WriteLine(shown = screen);
		return true;
	}

	public static string Screen()
	{
		buttons.Clear();
		texts.Clear();
		var lines = new List<string> { "== " + Engine.SceneName + " ==" };
		foreach (var root in Engine.Objects().Where(g => g.transform.parent == null)) Show(root, lines);
		return string.Join("\n", lines);
	}

	static void Show(GameObject go, List<string> lines)
	{
		if (!go.activeSelf) return;
		var button = go.GetComponent<Button>();
		if (button != null)
		{
			buttons.Add(button);
			lines.Add("  [" + buttons.Count + "] " + Describe(go));
			return;
		}
		var text = go.GetComponent<Text>();
		if (text != null) texts.Add(text);
		if (text != null && text.text != "") lines.Add("  " + text.text.Replace("\n", "\n  "));
		var image = go.GetComponent<RawImage>();
		if (image != null && image.texture != null) lines.Add("  (kép: " + Describe(go) + ")");
		var slider = go.GetComponent<Slider>();
		if (slider != null) lines.Add("  slider: " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
		var renderer = go.GetComponent<Renderer>();
		if (renderer != null && renderer.enabled) lines.Add("  <" + go.name + ">");
		foreach (Transform child in go.transform) Show(child.gameObject, lines);
	}

	static string Describe(GameObject go)
	{
		var labels = go.GetComponentsInChildren<Text>().ToList();
		texts.UnionWith(labels);
		var label = string.Join(" ", labels.Select(t => t.text));
		var texture = go.GetComponent<RawImage>()?.texture;
		return label != "" || texture == null ? label : (texture.name + (texture.width > 0 ? " " + texture.width + "x" + texture.height : "")).Trim();
	}

	// A button's number, scan TEXT (the code is held in front of the camera until the frames settle), track N, lose N, slider VALUE, escape, sync VERSION, bundle FILE or quit.
	public static void Command(string line)
	{
		var words = line.Trim().Split(' ', 2);
		var rest = words.Length > 1 ? words[1] : "";
		Screen();
		if (int.TryParse(words[0], out var number) && number >= 1 && number <= buttons.Count)
		{
			if (buttons[number - 1].enabled) buttons[number - 1].onClick.Invoke();
		}
		else if (words[0] == "scan")
		{
			CameraDevice.Instance.frame = Code(rest);
			Settle();
			CameraDevice.Instance.frame = null;
		}
		else if (words[0] == "track" || words[0] == "lose")
		{
			Engine.Objects().Select(g => g.GetComponent<ImageTargetBehaviour>()).OfType<ImageTargetBehaviour>().ElementAt(int.Parse(rest)).CurrentStatus =
				words[0] == "track" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND;
		}
		else if (words[0] == "slider") UnityEngine.Object.FindObjectOfType<Slider>().value = float.Parse(rest, CultureInfo.InvariantCulture);
		else if (words[0] == "escape") Engine.Press(KeyCode.Escape);
		else if (words[0] == "sync") Console.WriteLine("SyncDataRequired(" + rest + "): " + ApplicationManager.Instance.SyncDataRequired(int.Parse(rest)));
		else if (words[0] == "bundle") AssetBundleManager.Instance.Load("file://" + System.IO.Path.GetFullPath(rest), null);
		else if (words[0] == "quit") Application.Quit();
		else Console.WriteLine("? " + line);
		Show();
	}

	// A DataMatrix code holding the text, drawn as the RGB888 frame the camera would give.
	public static Vuforia.Image Code(string text)
	{
		var code = new BarcodeWriterPixelData { Format = BarcodeFormat.DATA_MATRIX, Options = new EncodingOptions { Width = 160, Height = 160, Margin = 8 } }.Write(text);
		var rgb = new byte[code.Width * code.Height * 3];
		for (int i = 0; i < rgb.Length; i++) rgb[i] = code.Pixels[i / 3 * 4 + i % 3];
		return new Vuforia.Image { Width = code.Width, Height = code.Height, Pixels = rgb };
	}
}
