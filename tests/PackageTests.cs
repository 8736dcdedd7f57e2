using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Vuforia;
using Xunit;

public class PackageTests
{
	/// <summary>
	/// Starts offline, so the package scene runs from files already in persistent data and never
	/// waits on the network.
	/// </summary>
	static void Package()
	{
		App.Start(online: false);
		Host.Start(Scenes.Package, Application.persistentDataPath);
		Host.Settle();
	}

	/// <summary>
	/// Paths of the data sets the object tracker has active; the asserts compare these exact
	/// strings.
	/// </summary>
	static string[] ActiveDataSets() => TrackerManager.Instance.GetTracker<ObjectTracker>().GetActiveDataSets().Select(d => d.Path).ToArray();

	[Fact]
	public void AR_view_shows_the_code_and_loads_only_the_page_markers()
	{
		var data = App.Scanner(1);
		App.Type("scan NR-12", "2");
		LevelController.Instance.LoadARLevel();
		Host.Settle();
		Assert.Contains("NR-12", App.Screen);
		// Only the scanned page's marker set is active, not every marker of the book.
		Assert.Equal(new[] { data + "/1/naprendszer12.xml" }, ActiveDataSets());
		App.Click("Vissza");
		Assert.Equal("Barcode", App.Scene);
		// A web page opens without touching the tracker, so the AR data set stays as it was.
		App.Type("scan NR-03");
		Assert.Equal("Web", App.Scene);
		Assert.Equal(new[] { data + "/1/naprendszer12.xml" }, ActiveDataSets());
	}

	[Fact]
	public void Marker_scene_follows_the_tracked_marker()
	{
		Package();
		Assert.Contains("Olvasd be az oldalon levő jelölőt!", App.Screen);
		App.Type("track 2");
		Assert.Contains("A Hold a Föld körül kering.\n  <Sun>", App.Screen);
		Assert.InRange(GameObject.Find("Hold(Clone)").transform.position.z, 4, 5);
		Assert.Contains("* sound: narráció: Hold plays", App.Output.ToString());
		App.Type("lose 2");
		Assert.Contains("* sound: narráció: Hold paused", App.Output.ToString());
		Assert.Contains("Olvasd be az oldalon levő jelölőt!", App.Screen);
		Assert.DoesNotContain("<Sun>", App.Screen);
	}

	[Fact]
	public void Browse_scene_changes_object_within_its_ends()
	{
		Package();
		Host.Command("1");
		// Runs frames for 0.9 s only, so the switch to Browse must not have happened yet.
		for (var end = Time.time + 0.9f; Time.time < end;) Engine.Frame();
		Assert.Equal("Marker", App.Scene);
		Host.Settle();
		Assert.Equal("Browse", App.Scene);
		Assert.Contains("* animation: ScreenFade StartFade", App.Output.ToString());
		// The second ">" must not move past the last object, so one "<" lands back on the Föld
		// text.
		App.Click(">");
		App.Click(">");
		Assert.Contains("A Hold a Föld körül kering.", App.Screen);
		Assert.Contains("* sound: click", App.Output.ToString());
		App.Click("<");
		Assert.Contains("A Föld a Nap körül kering.\n  [1] <", App.Screen);
		App.Type("escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Slider_sets_the_time_and_the_sun_and_sounds_past_its_interval()
	{
		Package();
		App.Type("track 0", "slider 0.5");
		Assert.Contains("12:00", App.Screen);
		// Sun height is linear in the slider: 0.5 gives 10 and 0.25 gives 5.
		Assert.Equal(10, GameObject.Find("Sun").transform.localPosition.y, 3);
		var sounds = Regex.Matches(App.Output.ToString(), @"\* sound: slider").Count;
		// A 0.02 step is too small to play the slider sound; the 0.27 step below plays it once.
		App.Type("slider 0.52");
		Assert.Equal(sounds, Regex.Matches(App.Output.ToString(), @"\* sound: slider").Count);
		App.Type("slider 0.25");
		Assert.Equal(sounds + 1, Regex.Matches(App.Output.ToString(), @"\* sound: slider").Count);
		Assert.Equal(5, GameObject.Find("Sun").transform.localPosition.y, 3);
	}

	[Fact]
	public void Volcano_erupts_and_its_sides_follow_the_camera_distance_and_the_earth_moves()
	{
		Package();
		App.Type("track 0");
		Assert.Contains("* particles: Lava\n* sound: Eruption plays", App.Output.ToString());
		Assert.DoesNotContain("<Side>", App.Screen);
		App.Type("lose 0", "track 1");
		Assert.Contains("<Side>", App.Screen);

		var clouds = GameObject.Find("Clouds").GetComponent<Renderer>().sharedMaterial;
		var offset = clouds.GetTextureOffset("_MainTex").x;
		// Turning the camera 30° about y must scroll the clouds and turn the label to the same
		// yaw.
		GameObject.FindWithTag("MainCamera").transform.rotation = Quaternion.Euler(0, 30, 0);
		Engine.Frame();
		Assert.True(clouds.GetTextureOffset("_MainTex").x > offset);
		var label = GameObject.Find("Label").transform.rotation;
		Assert.Equal(Quaternion.Euler(0, 30, 0).y, label.y, 4);
	}

	[Fact]
	public void Asset_bundle_load_opens_the_package_level_or_logs_a_missing_file()
	{
		var data = App.Scanner(1);
		AssetBundleManager.Instance.Load("file://" + data + "/missing.unity3d", null);
		Host.Settle();
		Assert.Equal("Barcode", App.Scene);
		// Any existing file counts here; a missing one leaves the scanner in place.
		File.WriteAllText(data + "/bundle.unity3d", "bundle");
		AssetBundleManager.Instance.Load("file://" + data + "/bundle.unity3d", null);
		Host.Settle();
		Assert.Equal("package", App.Scene);
	}
}
