/*
 * Builds a horizontal row of book buttons with one button per book from the database. Each button
 * is scaled to the scroll content's height and placed 20 units after the previous one. Its cover
 * image loads in a coroutine from a local file named after the last segment of the book's cover
 * link.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BookSelectorController : MonoBehaviour 
{
	public GameObject bookButtonPrefab;
	public GameObject scrollContent;
	private float startPosition = 0;
	
	private void Start()
	{
		List<Book> booklist = DatabaseManager.Instance.GetBookList().ToList();
		RectTransform contentTransform = scrollContent.GetComponent<RectTransform>();
		foreach(Book book in booklist)
		{
			GameObject go = (GameObject)Instantiate(bookButtonPrefab);
			go.transform.SetParent(scrollContent.transform);
			go.GetComponent<RectTransform>().anchoredPosition = new Vector2(startPosition, 0);
			go.GetComponent<BookButton>().book = book;

			// Only the part after the last '/' of cover_link is used, so a link ending in
			// '/covers/b.png' reads persistentDataPath/b.png.
			StartCoroutine(LoadImage("file://" + Application.persistentDataPath + "/" + book.cover_link.Substring(book.cover_link.LastIndexOf("/")+1), go));

			// Scales the button to fill the content's height: content 300 high and button 150 high
			// give 2. The button height is cast to int first.
			var scale = contentTransform.sizeDelta.y/(int)go.GetComponent<RectTransform>().sizeDelta.y;
			go.transform.localScale = new Vector3(scale, scale, scale);

			// Advances by the scaled width plus 20, so a button 100 wide at scale 2 places the
			// next one 220 further along.
			startPosition += go.GetComponent<RectTransform>().sizeDelta.x * go.transform.localScale.x + 20;
		}

		// Content width is where the next button would start: every scaled width and its gap.
		contentTransform.sizeDelta = new Vector2(startPosition, contentTransform.sizeDelta.y); 
	}

	private IEnumerator LoadImage(string url, GameObject go)
	{
		using (WWW www = new WWW (url))
		{
			yield return www;
			// On a load error the button keeps whatever texture it already had.
			if (www.error == null)
				go.GetComponent<UnityEngine.UI.RawImage> ().texture = www.texture;
		}
	}
}
