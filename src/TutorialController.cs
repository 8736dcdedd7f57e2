using UnityEngine;

/// <summary>
/// Shows the tutorial pages one by one. After the last page the tutorial is marked seen and the
/// book selector opens.
/// </summary>
public class TutorialController : MonoBehaviour
{
	[System.Serializable]
	public class TutorialPageContent
	{
		public string title;
		public string text;
		public Texture image;
	}

	public TutorialPage tutorialPage;
	public TutorialPageContent[] pages;

	private int index = 0;

	private void Start()
	{
		tutorialPage.page = pages[index];
	}

	public void Next()
	{
		index++;
		if (index < pages.Length)
		{
			tutorialPage.page = pages[index];
		}
		else
		{
			PlayerPrefsHelper.TutorialSeen = 1;
			LevelController.Instance.LoadBookSelector();
		}
	}
}
