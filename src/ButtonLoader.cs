/*
 * Lays out one page button per page of the selected book in a horizontal row, each placed space
 * units after the previous one, then widens the scroll content to fit them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class ButtonLoader : MonoBehaviour 
{
	public GameObject buttonPrefab;
	public GameObject scrollContent;

	public int space = 20;

	private float startPosition = 0;

	private void Start()
	{		
		List<Page> pagelist = DatabaseManager.Instance.GetPageListByBookId(PlayerPrefsHelper.SelectedBook).ToList();
		RectTransform contentTransform = scrollContent.GetComponent<RectTransform>();
		foreach(Page page in pagelist)
		{
			GameObject go = (GameObject)Instantiate(buttonPrefab);
			go.transform.SetParent(scrollContent.transform);
			// Scale is reset to 1 after reparenting, so the advance below uses the button's own
			// width.
			go.transform.localScale = new Vector3(1,1,1);
			go.GetComponent<RectTransform>().anchoredPosition = new Vector2(startPosition, 0);
			startPosition += go.GetComponent<RectTransform>().sizeDelta.x * go.transform.localScale.x + space;
			go.GetComponent<PageButtonScript>().page = page;
		}
		// Width is the sum of each width + space. For example, 5 buttons 100 wide with space 20 give
		// 600.
		contentTransform.sizeDelta = new Vector2(startPosition, contentTransform.sizeDelta.y); 
	}	
}
