/// <summary>
/// Data record for one page row: its book, page number, data matrix code, marker XML and DAT links,
/// and a media type, name, link, size and MD5 for each platform. The marker links may be null, in
/// which case those files are neither downloaded nor required.
/// </summary>
public class Page
{
	public Page() {}
	
	public int id { get; set; }
	public int book_id { get; set; }
	public int pagenumber { get; set; }
	public string datamatrix { get; set; }
	public string marker_xml { get; set; }
	public string marker_dat { get; set; }
	public string media_content_type { get; set; }
	public string media_name { get; set; }
	public string media_link_android { get; set; }
	public string media_link_ios { get; set; }
	public string media_link_wp { get; set; }
	public double media_size_android { get; set; }
	public double media_size_ios { get; set; }
	public double media_size_wp { get; set; }
	public string media_md5_android { get; set; }
	public string media_md5_ios { get; set; }
	public string media_md5_wp { get; set; }
}
