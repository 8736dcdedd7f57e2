/*
 * Wraps a scanned data matrix string, which PageManager.LoadPage uses to look up the page.
 */
using UnityEngine;

public class DataMatrix
{
	public string data;

	public DataMatrix(string data)
	{
		this.data = data;
	}
}
