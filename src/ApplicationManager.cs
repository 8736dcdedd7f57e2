/*
 * Lazily created singleton that checks, against the server's sync JSON, whether the local content
 * database needs downloading.
 */
using Newtonsoft.Json.Linq;

public class ApplicationManager {

	private static ApplicationManager instance;

	public static ApplicationManager Instance {
		get {
			if (instance == null) {
				instance = new ApplicationManager();
			}
			return instance;
		}
	}

	public bool SyncDataRequired(int actualDbVersion) {
		JObject jsonObj = ServerManager.Instance.DownloadDBJson ();
		var syncContent = JsonParser.ParseSyncContentJson(jsonObj);
		// Zero always forces a download; otherwise only a newer server version does.
		if (actualDbVersion == 0 || actualDbVersion < syncContent.db_version) {
			Logger.Log ("Database download required");
			return true;
		}
		return false;
	}
}
