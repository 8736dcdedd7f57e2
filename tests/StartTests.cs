/*
 * Tests of the start sequence, covering the network check, the database and cover download, the
 * tutorial, the book selector, and the offline paths. Most tests restart on an existing data
 * directory with App.Start(data), so the second start sees the files and DBVersion left by the
 * first one.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void First_start_downloads_database_and_covers_then_opens_the_tutorial()
	{
		var data = App.Start();
		Assert.Contains("Hálózat ellenőrzése: OK", App.Output.ToString());
		Assert.Contains("Frissítés szükséges", App.Output.ToString());
		Assert.Contains("Letöltés kész", App.Output.ToString());
		Assert.True(File.Exists(data + "/Content.db") && File.Exists(data + "/naprendszer.png") && File.Exists(data + "/vulkanok.png"));
		// A fresh database download leaves DBVersion at 2.
		// Sync_is_required_for_no_or_an_older_database_only relies on that value.
		Assert.Equal(2, PlayerPrefsHelper.DBVersion);
		Assert.Equal("Tutorial", App.Scene);
	}

	[Fact]
	public void Tutorial_shows_its_pages_then_the_book_selector_and_is_skipped_later()
	{
		var data = App.Start();
		Assert.Contains("VÁLASSZ KÖNYVET", App.Screen);
		App.Type("1");
		Assert.Contains("OLVASD BE A KÓDOT\n  Tartsd a kamerát az oldalon levő kód fölé.\n  A tartalom", App.Screen);
		// Stepping through the remaining tutorial pages leads to the book selector. The restart
		// below must then skip the tutorial and go straight there.
		App.Type("1", "1");
		Assert.Equal("BookSelector", App.Scene);
		App.Start(data);
		Assert.Equal("BookSelector", App.Scene);
	}

	[Fact]
	public void A_book_click_stores_the_book_and_opens_the_scanner()
	{
		// App.Scanner prepares a data directory with the database and both covers, so this restart
		// lists two books.
		App.Start(App.Scanner(1));
		Assert.Contains("[2] vulkanok.png", App.Screen);
		// Two buttons 400 wide after scaling, each followed by a 20 gap.
		Assert.Equal(840, Object.FindObjectOfType<BookSelectorController>().scrollContent.GetComponent<RectTransform>().sizeDelta.x);
		App.Click("vulkanok.png");
		Assert.Contains("* sound: click", App.Output.ToString());
		Assert.Contains("Betöltés\n  Könyv betöltése folyamatban", App.Output.ToString());
		Assert.Equal(2, PlayerPrefsHelper.SelectedBook);
		Assert.Equal("Barcode", App.Scene);
		Assert.DoesNotContain("Betöltés", App.Screen);
	}

	[Fact]
	public void A_later_start_downloads_a_missing_cover_and_a_newer_database()
	{
		var data = App.Scanner(1);
		// A missing cover is fetched again even when the database is current, so no update is
		// reported.
		File.Delete(data + "/vulkanok.png");
		App.Start(data);
		Assert.Contains("Nem kell frissíteni", App.Output.ToString());
		Assert.True(File.Exists(data + "/vulkanok.png"));
		Assert.Equal("BookSelector", App.Scene);

		// Setting the stored version below 2 makes the next start sync again, which restores the
		// deleted Content.db.
		PlayerPrefsHelper.DBVersion = 1;
		File.Delete(data + "/Content.db");
		App.Start(data);
		Assert.Contains("Frissítés szükséges", App.Output.ToString());
		Assert.True(File.Exists(data + "/Content.db"));
	}

	[Fact]
	public void Offline_it_stays_without_a_database_and_goes_on_with_one()
	{
		// With no network and no database, the start stays in the Start scene and shows a notice.
		// Once a database exists, it continues to the book selector offline.
		App.Start(online: false);
		Assert.Equal("Start", App.Scene);
		Assert.Contains("Nincs internet!", App.Screen);

		var data = App.Scanner(1);
		App.Start(data, online: false);
		Assert.Equal("BookSelector", App.Scene);
	}

	[Fact]
	public void Sync_is_required_for_no_or_an_older_database_only()
	{
		App.Start();
		// The database is at version 2 after this start, so versions 0 and 1 need a sync and
		// version 2 does not.
		Assert.True(ApplicationManager.Instance.SyncDataRequired(0));
		Assert.True(ApplicationManager.Instance.SyncDataRequired(1));
		Assert.False(ApplicationManager.Instance.SyncDataRequired(2));
	}
}
