/*
 * Downloads one file over a raw HTTP/1.1 socket request, as a component on its own GameObject
 * under a given parent. Start sends the request, reads the headers character by character, checks
 * for a 2xx status and Content-Length, and opens a .part file. Update then reads up to one buffer
 * per frame, reports percent progress, and renames the file once all bytes have arrived. Finished
 * and Failed both destroy the GameObject, and only Finished calls the completion listener.
 */
using System.Net.Sockets;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class FileDownloader : MonoBehaviour {

	public delegate void PercentChangedListener(int percent);

	public delegate void DownloadFinishedListener();

	private String url;
	private Uri uri;
	private uint contentLength;
	private int downloaded;
	private int read;
	private int progress;
	private NetworkStream networkStream;
	private FileStream fileStream;
	private Socket client;

	private PercentChangedListener mPercentChangeListener;
	private DownloadFinishedListener mDownloadFinishedListener;

	public static FileDownloader Download( GameObject where, String url, PercentChangedListener percentChangedListener, DownloadFinishedListener downloadFinishedListener)
	{
		FileDownloader downloader = new GameObject( Path.GetFileName(url) ).AddComponent<FileDownloader>();
		downloader.gameObject.transform.parent = where.transform;	
		downloader.mPercentChangeListener = percentChangedListener;
		downloader.mDownloadFinishedListener = downloadFinishedListener;
		downloader.url = url;
		downloader.uri = new Uri(url);
		return downloader;	
	}

	/// <summary>
	/// Empty means the file goes directly under the persistent data path.
	/// </summary>
	private string subDir = string.Empty;
	
	public static FileDownloader Download( GameObject where, String url, String subDir, PercentChangedListener percentChangedListener, DownloadFinishedListener downloadFinishedListener)
	{
		FileDownloader downloader = new GameObject( Path.GetFileName(url) ).AddComponent<FileDownloader>();
		downloader.gameObject.transform.parent = where.transform;	
		downloader.mPercentChangeListener = percentChangedListener;
		downloader.mDownloadFinishedListener = downloadFinishedListener;
		downloader.url = url;
		downloader.uri = new Uri(url);
		downloader.subDir = subDir;
		return downloader;	
	}
	
	void Start() {
		// Spaces in the URL are escaped, and Connection: close is sent so the server ends the
		// stream after the body.
		String req =
			"GET " + url.Replace (" ", "%20") + " HTTP/1.1\r\n" +
				"Host: " + uri.Host + "\r\n" +
				"User-Agent: " + "undefined" + "\r\n" +
				"Connection: close\r\n" +
				"\r\n";
		Logger.Log( req );

		client = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Unspecified);
		try
		{
			client.Connect(uri.Host,uri.Port);
			networkStream = new NetworkStream(client);		
			Byte[] sendBytes = Encoding.Default.GetBytes(req);
			networkStream.Write(sendBytes,0,sendBytes.Length);
		
			BinaryReader stream = new BinaryReader(networkStream, Encoding.Default);
			string responseHeaders = string.Empty;
			string line;
			while (true) // продолжаем читать заголовки, пока в потоке не будет встречена пустая строка
			{
				line = string.Empty;
				char responseChar = 'p';
				while(true)
				{
					responseChar = stream.ReadChar(); // считываем заголовок по одному символу
					if (responseChar == ((char)13)) break;
					line +=responseChar;
				}
				responseChar = stream.ReadChar(); // избавляемся мз буфера от следующего символа ((char)10)
				responseHeaders=responseHeaders+line+"\r\n";
				// An empty line marks the end of the headers, so the body starts at the next byte
				// in the stream.
				if (line.Length<=0) break;
			}
			Logger.Log(responseHeaders);
			// Only a 2xx reply is the file. Without Content-Length (a chunked reply) Parse throws.
			if (!Regex.IsMatch(responseHeaders, @"^HTTP/\S+ 2\d\d"))
			{
				// Passes only the status line, for example HTTP/1.1 404 Not Found.
				Failed(responseHeaders.Substring(0, responseHeaders.IndexOf("\r")));
				return;
			}
			// Lookbehind takes the digits after the header name and one whitespace character,
			// ignoring case; the exception from an empty match is handled by the catch below.
			Regex r = new Regex(@"(?<=Content-Length:\s)\d+", RegexOptions.IgnoreCase);
			contentLength = uint.Parse(r.Match(responseHeaders).Value);

			Logger.Log(Application.persistentDataPath + "/" + Path.GetFileName(url));
			if (subDir.Equals (string.Empty)) {
				// FileMode.Create truncates any .part file left from an earlier try.
				fileStream = new FileStream (Application.persistentDataPath + "/" + Path.GetFileName (url) + ".part", FileMode.Create);
			} else {
				Directory.CreateDirectory(Application.persistentDataPath + "/" + subDir + "/");
				fileStream = new FileStream (Application.persistentDataPath + "/" + subDir+ "/" + Path.GetFileName (url) + ".part", FileMode.Create);
			}
		}
		catch (Exception e)
		{
			Failed(e.Message);
		}
	}

	void Update() {
		// At most 256 KB are read per frame, so a large file takes many frames.
		Byte[] buffer = new Byte[1024 * 256];
		// With contentLength 0 this is false at once, so an empty body finishes on the first
		// frame.
		if (downloaded < contentLength)
		{
			// Poll is also true once the server has closed the connection; Read then gives 0.
			if (networkStream.DataAvailable || client.Poll(0, SelectMode.SelectRead))
			{
				// Can return fewer bytes than the buffer holds; only the bytes read are counted
				// and written.
				read = networkStream.Read (buffer, 0, buffer.Length);
				if (read == 0)
				{
					Failed("Connection closed after " + downloaded + " of " + contentLength + " bytes");
					return;
				}
				downloaded += read;
				fileStream.Write (buffer, 0, read);
			}

			Logger.Log ("Downloaded: " + downloaded + " of " + contentLength + " bytes ...");
			// Float division avoids integer truncation to zero: 131072 of 524288 bytes gives 0.25,
			// so 25.
			progress = (int)(((float)downloaded / contentLength) * 100f);
			Logger.Log ("Downloaded: " + progress);
			if (mPercentChangeListener != null) {
				mPercentChangeListener (progress);
			}
		} else {
			fileStream.Flush();
			fileStream.Close();
			// The file takes its name only once whole, so an interrupted download is not taken for it.
			File.Move(fileStream.Name, Path.ChangeExtension(fileStream.Name, null), true);
			client.Close();
			Finished();
		}
	}

	void Finished() {
		if (mDownloadFinishedListener != null)
			mDownloadFinishedListener();
		DestroyImmediate(gameObject);
	}

	// The finished listener does not run: the partial file is deleted, and the caller's next try downloads again.
	void Failed(string error) {
		Logger.Log("Download failed: " + url + ": " + error);
		if (fileStream != null) {
			fileStream.Close();
			File.Delete(fileStream.Name);
		}
		// client is assigned before any step that can fail, so it is set whenever Failed runs.
		client.Close();
		DestroyImmediate(gameObject);
	}
}
