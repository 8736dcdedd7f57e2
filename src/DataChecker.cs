/*
 * Startup check that may download the database, then fetches missing book covers and opens either
 * the tutorial or the book selector. With no stored database version a connection is required, and
 * without one it stops on a no-internet message. With a stored version it asks the server for sync
 * info when online. A higher server version triggers a database download; otherwise only the
 * missing covers are fetched. Offline, it goes straight on. fileCount counts cover downloads still
 * running, and LoadNext changes scene only when that count is zero.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class DataChecker : MonoBehaviour
{
	public Text mText;
	private int fileCount = 0;

	void Start()
	{
		mText.text = "Hálózat ellenőrzése";
		if(PlayerPrefsHelper.DBVersion == 0)
		{
			if(NetworkHelper.HasConnection())
			{	
				Logger.Log("Internet OK");
				
				mText.text = "Hálózat ellenőrzése: OK";

				JObject json = ServerManager.Instance.DownloadDBJson();
				SyncContent sc = JsonParser.ParseSyncContentJson(json);
				
				// When the stored and server versions are both 0, nothing is downloaded and
				// LoadNext runs directly, so the cover check is skipped.
				if(PlayerPrefsHelper.DBVersion < sc.db_version)
				{
					Logger.Log("Database download required");
					
					mText.text = "Frissítés szükséges";
					
					Download(sc);
				}
				else
				{
					mText.text = "Nem kell frissíteni";

					LoadNext();
				}
			}
			else
			{
				Debug.Log("No internet!");
				
				mText.text = "Nincs internet!";
			}
		}
		else
		{
			if(NetworkHelper.HasConnection())
			{	
				Logger.Log("Internet OK");
				
				mText.text = "Hálózat ellenőrzése: OK";
				
				JObject json = ServerManager.Instance.DownloadDBJson();
				SyncContent sc = JsonParser.ParseSyncContentJson(json);
				
				if(PlayerPrefsHelper.DBVersion < sc.db_version)
				{
					Logger.Log("Database download required");
					
					mText.text = "Frissítés szükséges";
					
					Download(sc);
				}
				else
				{
					mText.text = "Nem kell frissíteni";
					
					SyncRequiredData();
				}
			}
			else
			{
				Debug.Log("No internet!");
				
				mText.text = "Nincs internet!";
				
				LoadNext();
			}
		}
	}

	private void SyncRequiredData()
	{
		List<Book> booklist = DatabaseManager.Instance.GetBookList().ToList();
		foreach(Book book in booklist)
		{
			// A cover counts as present if persistentDataPath holds a file with the same name as
			// the last path segment of its link.
			if(!File.Exists(Application.persistentDataPath+"/"+Path.GetFileName(book.cover_link)))
			{
				fileCount++;
				
				// Each finished cover download lowers the count and calls LoadNext, which changes
				// scene once the count is back to zero.
				DownloadManager.Instance.Download(book.cover_link, percent =>
				{
					mText.text = "Letöltés: " + percent + "%";
				}, () =>
    				{
					mText.text = "Letöltés kész";
					Logger.Log("Download finished");
					fileCount--;
   					LoadNext();
				});
			}
		}

		// Moves on here when fileCount is zero, as when every cover already exists; otherwise the
		// completions above do it.
		LoadNext();
	}

	private void LoadNext()
	{
		if(fileCount == 0)
		{
			if(PlayerPrefsHelper.TutorialSeen == 0)
			{
				LevelController.Instance.LoadTutorialLevel();
			}
			else
			{
				LevelController.Instance.LoadBookSelector();
			}
		}
	}

	private void Download(SyncContent sc)
	{
		DownloadManager.Instance.Download(sc.download_url, percent =>
		                                      {
			mText.text = "Letöltés: " + percent + "%";
		}, () =>
		                                  {
			mText.text = "Letöltés kész";
			
			// The stored file name is the part of the download URL after the last '/'.
			PlayerPrefsHelper.DBFile = sc.download_url.Substring(sc.download_url.LastIndexOf("/") + 1);
			// Saved only after the download completes, so if it never finishes, the version check
			// on the next start still finds the database older.
			PlayerPrefsHelper.DBVersion = sc.db_version;
			
			Logger.Log("Download finished");
			
			// After a new database arrives, covers are checked against its book list.
			SyncRequiredData();
		});
	}
}
