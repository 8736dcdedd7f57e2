using UnityEngine;
using System.IO;

/// <summary>
/// A page's media fields and its files, kept in persistentDataPath/&lt;page.id&gt;/ under the last
/// segment of each link, the name FileDownloader saves it under.
/// </summary>
public class PageHelper
{
	public static string GetDownloadPath(Page page)
	{
		return page.media_link_android;
	}

	public static double GetContentSize(Page page)
	{
		return page.media_size_android;
	}

	public static string GetMD5(Page page)
	{
		return page.media_md5_android;
	}

	public static string GetMediaPath(Page page)
	{
		return GetPath(page, GetDownloadPath(page));
	}

	public static string GetXMLPath(Page page)
	{
		return GetPath(page, page.marker_xml);
	}

	public static string GetDATPath(Page page)
	{
		return GetPath(page, page.marker_dat);
	}

	private static string GetPath(Page page, string link)
	{
		return Application.persistentDataPath + "/" + page.id + "/" + Path.GetFileName(link);
	}
}
