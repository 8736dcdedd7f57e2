using System;
using System.Net.Sockets;

public class NetworkHelper
{
	/// <summary>
	/// True when the web service's host answers a TCP connect on the port of Config.WS_URL within
	/// two seconds.
	/// </summary>
	public static bool HasConnection()
	{
		Uri uri = new Uri(Config.WS_URL);
		try
		{
			using (TcpClient client = new TcpClient())
			{
				return client.ConnectAsync(uri.Host, uri.Port).Wait(2000) && client.Connected;
			}
		}
		catch (Exception)
		{
			return false;
		}
	}
}
