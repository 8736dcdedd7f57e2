public enum ContentType
{
	UNITY,
	MOVIE,
	WEB,
	MP3
}
