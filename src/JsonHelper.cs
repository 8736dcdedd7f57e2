using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;

public class JsonHelper
{
	/// <summary>
	/// A blocking JSON-RPC 2.0 call: posts the method with its params and returns the parsed reply.
	/// </summary>
	public static JObject InvokeMethod(string url, string method, object parameters)
	{
		JObject request = new JObject();
		request["jsonrpc"] = "2.0";
		request["method"] = method;
		request["params"] = parameters == null ? null : JToken.FromObject(parameters);
		request["id"] = 1;
		using (HttpClient client = new HttpClient())
		{
			HttpResponseMessage response = client.PostAsync(url, new StringContent(request.ToString(), Encoding.UTF8, "application/json")).Result;
			return JObject.Parse(response.Content.ReadAsStringAsync().Result);
		}
	}
}
