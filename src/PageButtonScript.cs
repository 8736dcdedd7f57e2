using UnityEngine;
using UnityEngine.UI;

public class PageButtonScript : MonoBehaviour
{
	public Page page;

	private void Start()
	{
		GetComponentInChildren<Text>().text = page.pagenumber.ToString();
	}

	public void Click()
	{
		PageManager.Instance.LoadPage(page);
	}
}
