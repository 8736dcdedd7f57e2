/*
 * Lazily created singleton that calls the syncContent method on the SQLite database endpoint under
 * Config.WS_URL and returns the JSON reply, which DataChecker parses into SyncContent.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class ServerManager
{	
	private static ServerManager instance;

	public ServerManager ()
	{

	}

	public static ServerManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new ServerManager();
			}
			return instance;
		}
	}

	public JObject DownloadDBJson()
	{
		return JsonHelper.InvokeMethod (Config.WS_URL + "/Db/Sqlite/", "syncContent", null);
	}
}
