/*
 * Lazily created singleton whose GameObject hosts FileDownloader components; the two Download
 * overloads differ only in writing into a subdirectory of the persistent data path.
 */
using UnityEngine;

public class DownloadManager : MonoBehaviour {
	private static DownloadManager instance;

	public static DownloadManager Instance
	{
		get
		{
			if ( instance == null ){
				instance = new GameObject ("DownloadManager").AddComponent<DownloadManager> ();
			}
			return instance;
		}
	}

	void OnApplicationQuit (){
		instance = null;
	}

	public void Download(string fileName, FileDownloader.PercentChangedListener percentChangedListener, FileDownloader.DownloadFinishedListener downloadFinishedListener) {
		// Uses the static instance rather than this, so the downloader is parented to the
		// singleton's object.
		FileDownloader.Download(instance.gameObject, fileName, percentChangedListener, downloadFinishedListener);
	}

	public void Download(string fileName, string subDir, FileDownloader.PercentChangedListener percentChangedListener, FileDownloader.DownloadFinishedListener downloadFinishedListener) {
		FileDownloader.Download(instance.gameObject, fileName, subDir, percentChangedListener, downloadFinishedListener);
	}

}
