/*
 * Maps the result.db object of the sync JSON into a SyncContent; a missing key or a non-numeric
 * version or timestamp throws.
 */
using Newtonsoft.Json.Linq;

public class JsonParser {

	public static SyncContent ParseSyncContentJson (JObject jsonObj) {
		SyncContent sCont = new SyncContent ();
		sCont.download_url = jsonObj["result"]["db"]["download_url"].ToString();
		sCont.db_version = int.Parse(jsonObj["result"]["db"]["db_version"].ToString());
		sCont.db_timestamp = long.Parse(jsonObj["result"]["db"]["db_timestamp"].ToString());
		sCont.db_md5 = jsonObj["result"]["db"]["db_md5"].ToString();
		return sCont;
	}
}
