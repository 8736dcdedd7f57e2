/*
 * Opens, creating it if needed, the SQLite database file named in preferences under the persistent
 * data path, and hands out that single connection.
 */
using UnityEngine;
using SQLite4Unity3d;

public class DatabaseConnector {

	private SQLiteConnection connection;
	public DatabaseConnector(){
		var filePath = Application.persistentDataPath + "/" + PlayerPrefsHelper.DBFile;
		connection = new SQLiteConnection (filePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
		Logger.Log ("Final PATH: " + filePath);
	}

	~DatabaseConnector() {
		connection = null;
	}

	public SQLiteConnection GetConnection(){
		return connection;
	}
}
