/*
 * Builds a vertical list in the scroll content: a title row at the top, then one ContentLine per
 * page of the selected book, each placed below the previous one with space units between. Rows are
 * reset to scale 1 and given their prefab's size, and the content's height is set from the number
 * of rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ContentLineLoader : MonoBehaviour 
{
	public GameObject titlePrefab;
	public GameObject buttonPrefab;
	public GameObject scrollContent;

	private float startPosition;

	public int space = 20;
	
	private void Start()
	{		
		List<Page> pagelist = DatabaseManager.Instance.GetPageListByBookId(PlayerPrefsHelper.SelectedBook).ToList();
		RectTransform contentTransform = scrollContent.GetComponent<RectTransform>();
		GameObject go = (GameObject)Instantiate(titlePrefab);
		go.transform.SetParent(scrollContent.transform);

		go.transform.localScale = new Vector3(1,1,1);
		go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, startPosition);
		// startPosition begins at 0 and moves down by each row's height plus space, so a row 100
		// high with space 20 puts the next row at -120.
		startPosition -= go.GetComponent<RectTransform>().sizeDelta.y * go.transform.localScale.y + space;

		// The prefab size is applied after the position step, so that step uses the size the
		// instance had after reparenting.
		go.GetComponent<RectTransform>().sizeDelta = titlePrefab.GetComponent<RectTransform>().sizeDelta;

		foreach(Page page in pagelist)
		{
			go = (GameObject)Instantiate(buttonPrefab);
			go.transform.SetParent(scrollContent.transform);

			go.transform.localScale = new Vector3(1,1,1);
			go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, startPosition);
			startPosition -= go.GetComponent<RectTransform>().sizeDelta.y * go.transform.localScale.y + space;
			go.GetComponent<RectTransform>().sizeDelta = buttonPrefab.GetComponent<RectTransform>().sizeDelta;

			go.GetComponent<ContentLine>().page = page;
		}
		// Height counts the title plus each page as rows of the last row's height plus space: 4
		// pages 100 high with space 20 give 5 * 100 + 5 * 20 = 600. With no pages, go is still the
		// title row.
		contentTransform.sizeDelta = new Vector2(contentTransform.sizeDelta.x, (pagelist.Count+1) * go.GetComponent<RectTransform>().sizeDelta.y * go.transform.localScale.y + ((pagelist.Count+1) * space));
	}	
}
