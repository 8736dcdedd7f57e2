/// <summary>
/// Server sync reply holding the database download URL and version, which DataChecker compares with
/// the stored ones.
/// </summary>
public class SyncContent
{
	public string download_url;
	public int db_version;
	public long db_timestamp;
	public string db_md5;

	public SyncContent()
	{
		
	}
}
