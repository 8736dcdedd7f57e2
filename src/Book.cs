/// <summary>
/// Data record for one book row: id, locale, ISBN, title, data matrix prefix and cover link.
/// </summary>
public class Book {
	
	public Book() {}

	public int id { get; set; }
	public int locale_id { get; set; }
	public string isbn { get; set; }
	public string title { get; set; }
	public string datamatrix_prefix { get; set; }
	public string cover_link { get; set; }
}
