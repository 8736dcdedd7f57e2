/*
 * One row of a page content list. It shows the page number, title and size, and switches its
 * download, downloading, refresh and delete controls by download state. The page setter fills in
 * the texts and marks the row ERROR if that throws a null reference. Start then reads the state
 * from the files on disk. Download and Delete go through PageManager and re-read the state
 * afterwards, and during a download the size text shows progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContentLine : MonoBehaviour
{
	/// <summary>
	/// ERROR is set only by the page setter, and InitState never moves a row out of it.
	/// </summary>
	private enum DownloadState
	{
		NOT_DOWNLOADED,
		DOWNLOADED,
		DOWNLOADING,
		ERROR
	}

	private Page _page;
	private DownloadState downloadState = DownloadState.NOT_DOWNLOADED;

	public Text pageNumber;
	public Text title;
	public Text size;
	public GameObject downloadButton;
	public GameObject downloadingImage;
	public GameObject refreshButton;
	public GameObject deleteButton;

	/// <summary>
	/// Must be set before Start runs, since Start reads _page to pick the state, buttons and size.
	/// </summary>
	public Page page
	{
		set
		{
			try
			{
				_page = value;
				pageNumber.text = _page.pagenumber.ToString();
				title.text = _page.media_name;
			}
			catch(System.NullReferenceException)
			{
				Logger.Log("Data error in page db");
				downloadState = DownloadState.ERROR;
			}
		}
		get
		{
			return _page;
		}
	}

	void Start()
	{
		InitState();
		UpdateButtons();
		InitSize();
	}

	private void InitSize()
	{
		// WEB pages have no file to download, so no size is shown.
		if(PageManager.Instance.GetContentType(_page) == ContentType.WEB)
		{
			size.text = string.Empty;
		}
		else
		{
			size.text = StringHelper.FormatFileSize(PageHelper.GetContentSize(_page));
		}
	}

	public void Download()
	{
		downloadState = DownloadState.DOWNLOADING;
		UpdateButtons();

		PageManager.Instance.Download(_page, percent =>
		{
			// Progress is estimated from the percent, so a size of 2000 at 50 percent shows 1000
			// of 2000 before formatting.
			size.text = StringHelper.FormatFileSize(PageHelper.GetContentSize(_page)/100.0*percent) + " / " + StringHelper.FormatFileSize(PageHelper.GetContentSize(_page));
		}, () =>
		{
			// When the download finishes, the state is read again from disk and the full size text
			// is restored.
			InitState();
			UpdateButtons();
			InitSize();
		});
	}
	
	public void Delete()
	{
		PageManager.Instance.Delete (_page);
		
		// After the page folder is removed, the state check sees the files are missing and returns
		// the row to NOT_DOWNLOADED.
		InitState();
		UpdateButtons();
	}

	/// <summary>
	/// WEB pages keep their current state, since they have no files, and so does a row marked ERROR.
	/// </summary>
	private void InitState()
	{
		if(downloadState != DownloadState.ERROR && PageManager.Instance.GetContentType(_page) != ContentType.WEB)
		{
			if(PageManager.Instance.IsDownloaded(_page))
			{
				downloadState = DownloadState.DOWNLOADED;
			}
			else
			{
				downloadState = DownloadState.NOT_DOWNLOADED;
			}
		}
	}

	private void UpdateButtons()
	{
		if(PageManager.Instance.GetContentType(_page) == ContentType.WEB)
		{
			downloadingImage.SetActive(false);
			deleteButton.SetActive(false);
			refreshButton.SetActive(false);
			downloadButton.SetActive(false);
		}
		else
		{
			switch (downloadState)
			{
			case DownloadState.DOWNLOADED:
				{
					downloadingImage.SetActive (false);
					deleteButton.SetActive (true);
					// Refresh appears when the lower-cased MD5 of the local media file differs
					// from the page's stored MD5.
					if(FileHelper.GetMD5 (PageHelper.GetMediaPath (_page)).ToLower().Equals(PageHelper.GetMD5 (_page)))
					{
						refreshButton.SetActive (false);
					}
					else
					{
						refreshButton.SetActive (true);
					}
					downloadButton.SetActive (false);
					break;
				}
			case DownloadState.DOWNLOADING:
				{
					downloadingImage.SetActive (true);
					deleteButton.SetActive (false);
					refreshButton.SetActive (false);
					downloadButton.SetActive (false);
					break;
				}
			case DownloadState.NOT_DOWNLOADED:
				{
					downloadingImage.SetActive (false);
					deleteButton.SetActive (false);
					refreshButton.SetActive (false);
					downloadButton.SetActive (true);
					break;
				}
			case DownloadState.ERROR:
				{
					downloadingImage.SetActive (false);
					deleteButton.SetActive (false);
					refreshButton.SetActive (false);
					downloadButton.SetActive (false);
					break;
				}
			}
		}
	}
}
