/*
 * xUnit tests that drive the scanner scene through the App, Host and Engine harness and check four
 * things: the text in App.Screen, the log in App.Output, the active App.Scene, and the files under
 * the data directory that App.Scanner returns. Scans are typed as commands or fed as camera
 * frames. Prompts are answered with App.Click on a button label, or with extra App.Type arguments
 * that pick a numbered option. Host.Settle runs pending work before the asserts; the Download
 * tests depend on it.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class ScannerTests
{
	[Fact]
	public void A_page_not_downloaded_asks_then_downloads_its_files_and_opens_the_package()
	{
		var data = App.Scanner(1);
		App.Type("scan NR-12");
		// A page whose files are missing brings up a prompt instead of loading. Cancelling closes
		// the prompt, so the code has to be scanned again before LETÖLTÉS can be chosen.
		Assert.Contains("Letöltés\n  Tartalom letöltése szükséges az oldal megtekintéséhez!\n  [1] MÉGSE\n  [2] LETÖLTÉS", App.Screen);
		App.Click("MÉGSE");
		Assert.DoesNotContain("MÉGSE", App.Screen);
		App.Type("scan NR-12");
		App.Click("LETÖLTÉS");
		Assert.Contains("Tartalom letöltése 39 B / 39 B", App.Output.ToString());
		foreach (var file in new[] { "naprendszer12.unity3d", "naprendszer12.xml", "naprendszer12.dat" })
			Assert.True(File.Exists(data + "/1/" + file));
		Assert.Equal("package", App.Scene);
		Assert.Equal("NR-12", PageManager.Instance.GetLastLoadedPage().datamatrix);
	}

	[Fact]
	public void A_downloaded_page_loads_its_bundle_then_the_package()
	{
		App.Scanner(1);
		// The "2" answers the prompt with its second option, which downloads the page. LoadScanner
		// then returns to the scanner so that the next scan finds the page already downloaded.
		App.Type("scan NR-12", "2");
		LevelController.Instance.LoadScanner();
		App.Type("scan NR-12");
		Assert.Contains("Tartalom betöltése folyamatban", App.Output.ToString());
		Assert.Equal("package", App.Scene);
	}

	[Fact]
	public void A_code_of_another_book_asks_before_switching_book()
	{
		App.Scanner(1);
		App.Type("scan VK-05");
		Assert.Contains("Könyv betöltése", App.Screen);
		App.Click("NEM");
		Assert.DoesNotContain("Könyv betöltése", App.Screen);
		// Answering NEM must leave the selected book unchanged. Only IGEN switches to book 2 and
		// rebuilds the page buttons for that book.
		Assert.Equal(1, PlayerPrefsHelper.SelectedBook);
		App.Type("scan VK-05");
		App.Click("IGEN");
		Assert.Equal(2, PlayerPrefsHelper.SelectedBook);
		Assert.StartsWith("== Barcode ==\n  [1] 5\n  [2] 9", App.Screen);
	}

	[Fact]
	public void A_code_without_page_shows_a_notice_for_three_seconds_and_loads_nothing()
	{
		App.Scanner(1);
		CameraDevice.Instance.frame = Host.Code("XX-1");
		Engine.Frame();
		Assert.Contains("Az oldalhoz egyelőre nincs digitális tartalom.", App.Screen);
		// Frames advance until 2.9 seconds of game time have passed, just short of three seconds,
		// so the notice must still be visible. Settling afterwards lets it expire.
		for (var end = Time.time + 2.9f; Time.time < end;) Engine.Frame();
		Assert.Contains("nincs digitális tartalom", App.Screen);
		Host.Settle();
		Assert.DoesNotContain("nincs digitális tartalom", App.Screen);
		Assert.Equal("Barcode", App.Scene);
	}

	[Fact]
	public void A_web_page_opens_the_web_level_and_an_mp3_page_stays()
	{
		App.Scanner(1);
		// NR-07 is downloaded here and should leave the scanner on Barcode, while NR-03 moves to
		// the Web scene.
		App.Type("scan NR-07", "2");
		Assert.Equal("Barcode", App.Scene);
		App.Type("scan NR-03");
		Assert.Equal("Web", App.Scene);
		Assert.Equal("NR-03", PageManager.Instance.GetLastLoadedPage().datamatrix);
	}

	[Fact]
	public void Page_buttons_follow_page_order_and_load_their_page()
	{
		App.Scanner(1);
		// The buttons are listed in page order, 3, 7, 12, 20, not in scan order.
		Assert.StartsWith("== Barcode ==\n  [1] 3\n  [2] 7\n  [3] 12\n  [4] 20", App.Screen);
		App.Click("3");
		Assert.Equal("Web", App.Scene);
	}

	[Fact]
	public void Content_list_downloads_deletes_and_offers_refresh_for_a_changed_file()
	{
		var data = App.Scanner(1);
		Assert.Contains("3\n  Bolygók a weben\n  7\n  Mese a Napról\n  18 B\n  [5] Letöltés", App.Screen);
		App.Click("Letöltés");
		Assert.Contains("18 B / 18 B\n  (kép: letöltés)", App.Output.ToString());
		Assert.Contains("Mese a Napról\n  18 B\n  [5] Törlés", App.Screen);
		// Appending text alters the stored file, so after a restart the list offers Frissítés as
		// option 5 and Törlés as option 6.
		File.AppendAllText(data + "/3/mese7.mp3", "changed");
		App.Start(data);
		App.Click("naprendszer.png");
		Assert.Contains("[5] Frissítés\n  [6] Törlés", App.Screen);
		App.Click("Törlés");
		Assert.Contains("Mese a Napról\n  18 B\n  [5] Letöltés", App.Screen);
		// Deleting the only downloaded file of this entry removes its whole folder as well.
		Assert.False(Directory.Exists(data + "/3"));
	}

	[Fact]
	public void The_camera_frame_is_shown()
	{
		App.Scanner(1);
		App.Type("scan XX-1");
		var texture = GameObject.Find("CameraImage").GetComponent<RawImage>().texture;
		Assert.Equal(Host.Code("XX-1").Pixels, texture.data);
		App.Type("scan XX-1");
		// A second scan must reuse the same texture object rather than allocate a new one.
		Assert.Same(texture, GameObject.Find("CameraImage").GetComponent<RawImage>().texture);
	}

	[Fact]
	public void Download_finishes_once_after_the_last_file_the_page_has()
	{
		var data = App.Scanner(1);
		var finished = 0;
		var page = DatabaseManager.Instance.GetPageByDatamatrix("NR-12");
		// The progress callback is ignored, and the finish callback counts completions so the test
		// can see that each download finishes exactly once.
		PageManager.Instance.Download(page, percent => {}, () => finished++);
		Host.Settle();
		Assert.Equal(1, finished);
		Assert.True(PageManager.Instance.IsDownloaded(page));
		PageManager.Instance.Download(DatabaseManager.Instance.GetPageByDatamatrix("NR-20"), percent => {}, () => finished++);
		Host.Settle();
		Assert.Equal(2, finished);
		Assert.True(File.Exists(data + "/4/hold20.mp4"));
		var datOnly = DatabaseManager.Instance.GetPageByDatamatrix("NR-07");
		// NR-12's marker_dat is copied onto NR-07, giving it a dat marker, so this case checks
		// that a page with that file still finishes once and counts as downloaded.
		datOnly.marker_dat = page.marker_dat;
		PageManager.Instance.Download(datOnly, percent => {}, () => finished++);
		Host.Settle();
		Assert.Equal(3, finished);
		Assert.True(PageManager.Instance.IsDownloaded(datOnly));
	}

	// Answers one request with the given reply, then closes.
	static string Serve(string reply)
	{
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint to build
		// the returned URL.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Task.Run(() =>
		{
			using (var client = listener.AcceptTcpClient())
			{
				var stream = client.GetStream();
				var reader = new StreamReader(stream);
				// The request headers are read up to the blank line before the raw reply is
				// written. Disposing the client then closes the connection.
				while (reader.ReadLine() != "") {}
				stream.Write(Encoding.ASCII.GetBytes(reply));
			}
			listener.Stop();
		});
		return "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/files/cut.png";
	}

	[Fact]
	public void A_failed_download_stops_keeps_no_file_and_does_not_finish()
	{
		var data = App.Scanner(1);
		var finished = 0;
		// Three failures: a file the service does not have, a reply that promises 10 bytes but
		// sends 3 before closing, and a chunked reply.
		foreach (var url in new[] {
			Config.WS_URL + "/files/nope.png",
			Serve("HTTP/1.1 200 OK\r\nContent-Length: 10\r\n\r\nabc"),
			Serve("HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\n\r\n3\r\nabc\r\n0\r\n\r\n") })
		{
			DownloadManager.Instance.Download(url, percent => {}, () => finished++);
			Host.Settle();
			Assert.Null(Object.FindObjectOfType<FileDownloader>());
			// The wildcard also matches files whose names start with the target name, so partial
			// copies are caught as well.
			Assert.Empty(Directory.GetFiles(data, Path.GetFileName(url) + "*"));
		}
		Assert.Equal(0, finished);
	}
}
