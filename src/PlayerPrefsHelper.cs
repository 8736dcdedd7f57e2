using UnityEngine;

/// <summary>
/// The app's settings, kept in player prefs so that later scenes and later starts read them.
/// </summary>
public class PlayerPrefsHelper
{
	public static int SelectedBook
	{
		get { return PlayerPrefs.GetInt("SelectedBook"); }
		set { PlayerPrefs.SetInt("SelectedBook", value); }
	}

	public static int DBVersion
	{
		get { return PlayerPrefs.GetInt("DBVersion"); }
		set { PlayerPrefs.SetInt("DBVersion", value); }
	}

	public static int TutorialSeen
	{
		get { return PlayerPrefs.GetInt("TutorialSeen"); }
		set { PlayerPrefs.SetInt("TutorialSeen", value); }
	}

	/// <summary>
	/// The downloaded database's file name; Config.DB_FILE until one is stored.
	/// </summary>
	public static string DBFile
	{
		get { return PlayerPrefs.GetString("DBFile", Config.DB_FILE); }
		set { PlayerPrefs.SetString("DBFile", value); }
	}

	public static string DataMatrixString
	{
		get { return PlayerPrefs.GetString("DataMatrixString", string.Empty); }
		set { PlayerPrefs.SetString("DataMatrixString", value); }
	}
}
