/*
 * Lazily created singleton that opens, downloads, checks and deletes a page's content. LoadPage
 * sends WEB pages straight to the web scene. Other types must have their files on disk; if they
 * don't, the user is asked to download, and the page is loaded again afterwards. A downloaded
 * UNITY page is loaded as an asset bundle before the package scene opens, and the page is kept as
 * lastLoadedPage for the scene that follows.
 */
using UnityEngine;
using System.IO;

public class PageManager
{
	private static PageManager instance;
	/// <summary>
	/// Read by later scenes through GetLastLoadedPage. It is set only when a WEB page opens or a
	/// UNITY bundle loads successfully.
	/// </summary>
	private Page lastLoadedPage = null;

	private PageManager ()
	{
	}

	public static PageManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PageManager ();
			}
			return instance;
		}
	}

	~PageManager ()
	{

	}

	public Page GetLastLoadedPage()
	{
		return lastLoadedPage;
	}

	public void LoadPage(Page page)
	{
		if(GetContentType(page) == ContentType.WEB)
		{
			Logger.Log("Loading WEB content");

			lastLoadedPage = page;
			LevelController.Instance.LoadWebLevel();
		}
		else
		{
			if(IsDownloaded(page))
			{
				switch(GetContentType(page))
				{
				case ContentType.UNITY:
					{
						Logger.Log("Loading UNITY content");

						PopupManager.Instance.Notification.SetTitle("Betöltés");
						PopupManager.Instance.Notification.SetContent("Tartalom betöltése folyamatban");
						PopupManager.Instance.Notification.Show();

						// lastLoadedPage changes only when the bundle loads. On error, the
						// notification is hidden and the current scene stays.
						AssetBundleManager.Instance.LoadLevel("file://" + PageHelper.GetMediaPath(page), bundle =>
							{
								lastLoadedPage = page;
								LevelController.Instance.LoadPackageLevel();
							},
							error =>
							{
								Logger.Log(error);
								PopupManager.Instance.Notification.Hide();
							});
						break;
					}
				case ContentType.MP3:
					{
						Logger.Log("Loading MP3 content");
						break;
					}
				case ContentType.MOVIE:
					{
						Logger.Log("Loading MOVIE content");
						break;
					}
				}
			}
			else
			{
				Logger.Log("Download required");
				
				PopupManager.Instance.Answer.SetTitle("Letöltés");
				PopupManager.Instance.Answer.SetContent("Tartalom letöltése szükséges az oldal megtekintéséhez!");
				PopupManager.Instance.Answer.SetNegative("MÉGSE");
				PopupManager.Instance.Answer.SetPositive("LETÖLTÉS");
				PopupManager.Instance.Answer.Show(
					() =>
						{
							PopupManager.Instance.Answer.Hide();
						},
					() =>
						{
							PopupManager.Instance.Answer.Hide();
							
							PopupManager.Instance.Notification.SetTitle("Letöltés");
							PopupManager.Instance.Notification.SetContent("Tartalom letöltése");
							PopupManager.Instance.Notification.Show();
							
							// Progress shows estimated bytes from the percent. When the download
							// finishes, LoadPage runs again and checks the files anew.
							Download(page, percent =>
								{
									PopupManager.Instance.Notification.SetContent("Tartalom letöltése " + StringHelper.FormatFileSize(PageHelper.GetContentSize(page)/100.0*percent) + " / " + StringHelper.FormatFileSize(PageHelper.GetContentSize(page)));
								}, () =>
								{
									PopupManager.Instance.Notification.Hide();
									LoadPage(page);
								});
						});
			}
		}
	}
	
	public ContentType GetContentType(Page page)
	{
		// Starts as UNITY, so any type string not matched below is treated as UNITY.
		ContentType contentType = ContentType.UNITY;

		if(page.media_content_type.Equals("MOVIE"))
		{
			contentType = ContentType.MOVIE;
		}
		else if(page.media_content_type.Equals("WEB"))
		{
			contentType = ContentType.WEB;
		}
		else if(page.media_content_type.Equals("UNITY"))
		{
			contentType = ContentType.UNITY;
		}
		else if(page.media_content_type.Equals("MP3"))
		{
			contentType = ContentType.MP3;
		}

		return contentType;
	}
	
	public void Delete(Page page)
	{
		// Removes the folder persistentDataPath/<page id> and everything inside it.
		Directory.Delete(Application.persistentDataPath+"/"+page.id, true);
	}

	public void Download(Page page, FileDownloader.PercentChangedListener percentChangedListener, FileDownloader.DownloadFinishedListener downloadFinishedListener)
	{
		Logger.Log("Downloading page: " + PageHelper.GetDownloadPath(page));

		// Downloads run in order: media, then marker XML, then marker DAT. A null marker link is
		// skipped, the caller's finished callback runs after the last step, and only the media
		// download reports percent.
		DownloadManager.Instance.Download (PageHelper.GetDownloadPath(page), page.id.ToString(), percentChangedListener, () =>
		{
			FileDownloader.DownloadFinishedListener downloadDat = () =>
			{
				if (page.marker_dat != null)
				{
					DownloadManager.Instance.Download (page.marker_dat, page.id.ToString (), percent => {}, downloadFinishedListener);
				}
				else
				{
					downloadFinishedListener();
				}
			};
			if (page.marker_xml != null)
			{
				DownloadManager.Instance.Download (page.marker_xml, page.id.ToString(), percent => {}, downloadDat);
			}
			else
			{
				downloadDat();
			}
		});
	}

	public bool IsDownloaded(Page page)
	{
		// A page counts as downloaded when its media file exists and so does each marker file it
		// has a link for.
		if (page.marker_xml != null && !File.Exists (PageHelper.GetXMLPath (page)))
		{
			return false;
		}
		if (page.marker_dat != null && !File.Exists (PageHelper.GetDATPath (page)))
		{
			return false;
		}
		if (!File.Exists (PageHelper.GetMediaPath (page)))
		{
			return false;
		}
		return true;
	}

	public void LoadPage(DataMatrix datamatrix)
	{
		// If no page matches the scanned code, a timed notice is shown instead of loading
		// anything.
		Page page = DatabaseManager.Instance.GetPageByDatamatrix(datamatrix.data);

		if(page != null)
		{
			LoadPage(page);
		}
		else
		{
			Logger.Log("Page is null");
			PopupManager.Instance.Notification.SetTitle("Tartalom");
			PopupManager.Instance.Notification.SetContent("Az oldalhoz egyelőre nincs digitális tartalom. A képernyő alján levő oldalszámokon találsz digitális tartalmakat!");
			PopupManager.Instance.NotificationTimer(3);
		}
	}
}
