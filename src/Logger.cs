using UnityEngine;

public class Logger
{
	public static void Log(object message)
	{
		if (Config.IS_DEBUG_BUILD)
		{
			Debug.Log(message);
		}
	}
}
