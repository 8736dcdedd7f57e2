using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vuforia;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// marker_dat is set only along with an XML, so a page without markers needs no DAT.
	/// </summary>
	static Page Page(string type, string xml) => new Page { id = 7, media_content_type = type, media_link_android = "http://h/m/a.unity3d", marker_xml = xml, marker_dat = xml == null ? null : "http://h/m/a.dat" };

	[Fact]
	public void Content_type_falls_back_to_unity_and_download_needs_every_referenced_file()
	{
		Assert.Equal(ContentType.MP3, PageManager.Instance.GetContentType(Page("MP3", null)));
		Assert.Equal(ContentType.WEB, PageManager.Instance.GetContentType(Page("WEB", null)));
		// Matching is case sensitive; an unknown value such as "web" falls back to UNITY.
		Assert.Equal(ContentType.UNITY, PageManager.Instance.GetContentType(Page("web", null)));

		// A fresh folder per run, so files left by other tests cannot make a page count as
		// downloaded.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "books-rule-" + System.Guid.NewGuid().ToString("N"));
		var page = Page("UNITY", "http://h/m/a.xml");
		Directory.CreateDirectory(Application.persistentDataPath + "/7");
		File.WriteAllText(PageHelper.GetMediaPath(page), "m");
		// The media file alone is not enough; the XML and DAT the page names must be there too.
		Assert.False(PageManager.Instance.IsDownloaded(page));
		File.WriteAllText(PageHelper.GetXMLPath(page), "x");
		Assert.False(PageManager.Instance.IsDownloaded(page));
		File.WriteAllText(PageHelper.GetDATPath(page), "d");
		Assert.True(PageManager.Instance.IsDownloaded(page));
		// The MP3 page has no marker files and shares id 7 and the media link, so the media file
		// alone suffices.
		Assert.True(PageManager.Instance.IsDownloaded(Page("MP3", null)));
		PageManager.Instance.Delete(page);
		Assert.False(PageManager.Instance.IsDownloaded(Page("MP3", null)));
	}

	[Fact]
	public void Database_gives_a_book_pages_in_page_order_and_null_for_an_unknown_code()
	{
		var data = App.Start(online: false);
		using (var db = new SQLite.SQLiteConnection(data + "/" + Config.DB_FILE))
		{
			db.CreateTable<Page>();
			db.Insert(new Page { id = 1, book_id = 1, pagenumber = 9, datamatrix = "A9" });
			db.Insert(new Page { id = 2, book_id = 2, pagenumber = 1, datamatrix = "B1" });
			db.Insert(new Page { id = 3, book_id = 1, pagenumber = 4, datamatrix = "A4" });
		}
		// Rows went in as page 9 then 4; the result is sorted by page number and leaves out book
		// 2.
		Assert.Equal(new[] { 4, 9 }, System.Linq.Enumerable.Select(DatabaseManager.Instance.GetPageListByBookId(1), p => p.pagenumber));
		Assert.Equal(2, DatabaseManager.Instance.GetPageByDatamatrix("B1").id);
		Assert.Null(DatabaseManager.Instance.GetPageByDatamatrix("C1"));
	}

	[Fact]
	public void Sync_content_reply_is_parsed()
	{
		var sc = JsonParser.ParseSyncContentJson(JObject.Parse(@"{""result"":{""db"":{""download_url"":""http://h/files/C.db"",""db_version"":""3"",""db_timestamp"":1700000000,""db_md5"":""ab""}}}"));
		// db_version arrives as the string "3" and comes back as the int 3.
		Assert.Equal(("http://h/files/C.db", 3, 1700000000L, "ab"), (sc.download_url, sc.db_version, sc.db_timestamp, sc.db_md5));
	}

	[Fact]
	public void Scanner_raises_scanned_once_for_each_code_that_comes_into_view()
	{
		App.Start(online: false);
		var scanned = new System.Collections.Generic.List<string>();
		new GameObject("Scanner").AddComponent<VuforiaScanner>().scanned += dm => scanned.Add(dm.data);
		CameraDevice.Instance.frame = Host.Code("NR-12");
		Engine.Frame();
		CameraDevice.Instance.frame = Host.Code("NR-12");
		Engine.Frame();
		// An empty frame ends the sighting, so the next NR-12 counts as new.
		CameraDevice.Instance.frame = null;
		Engine.Frame();
		CameraDevice.Instance.frame = Host.Code("NR-12");
		Engine.Frame();
		// A 2×1 frame at 3 bytes per pixel holding no code adds nothing.
		CameraDevice.Instance.frame = new Image { Width = 2, Height = 1, Pixels = new byte[6] };
		Engine.Frame();
		Assert.Equal(new[] { "NR-12", "NR-12" }, scanned);
	}
}
