/*
 * Static settings: debug flag, database file name, platform id and service address.
 */
using UnityEngine;

public class Config {
	public static bool IS_DEBUG_BUILD = true;

	public static string DB_FILE = "Content.db";

	public static string WS_PLATFORM = "1";
	
	public static string WS_URL = "http://contentws-test.example/"+WS_PLATFORM+"/wsm";
}
