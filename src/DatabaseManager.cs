/*
 * Lazily created singleton over one DatabaseConnector that runs table queries for books and pages;
 * the list methods return queries that execute when enumerated.
 */
using System;
using System.Collections.Generic;
using SQLite4Unity3d;

public class DatabaseManager {
	
	private static DatabaseManager instance;
	private DatabaseConnector dbConnector;

    private DatabaseManager()
	{
		dbConnector = new DatabaseConnector();
	}

	public static DatabaseManager Instance
	{
		get
		{
			if ( instance == null )
			{
				instance = new DatabaseManager();
			}
			
			return instance;
		}
	}

	~DatabaseManager () {
		dbConnector = null;
	}

    public IEnumerable<Book> GetBookList()
	{
		return dbConnector.GetConnection ().Table<Book> ();
	}

	public IEnumerable<Page> GetPageList()
	{
		return dbConnector.GetConnection ().Table<Page> ();
	}

	public IEnumerable<Page> GetPageListByBookId (int book_id) {
		return dbConnector.GetConnection().Table<Page>().Where(x => x.book_id==book_id).OrderBy(x => x.pagenumber);
	}

	public Page GetPageByDatamatrix(string datamatrix) {
		try {
			// First throws InvalidOperationException when no row matches, which is turned into
			// null so callers can test for a missing page.
			return dbConnector.GetConnection().Table<Page>().Where(x => x.datamatrix==datamatrix).First();
		} catch(InvalidOperationException) {
			return null;
		}
	}

	public Book GetBook(int id){
		// Unlike the page lookup, a missing id lets the exception from First propagate.
		return dbConnector.GetConnection().Table<Book>().Where(x => x.id == id).First ();

	}
}
