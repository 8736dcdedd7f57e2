using UnityEngine;
using UnityEngine.UI;

public class TutorialPage : MonoBehaviour
{
	/*
	 * The main body of a tutorial page which contains the text, title, image, and next button.
	 */

	public Text title;
	public Text content;
	public RawImage image;
	public Button button;

	private TutorialController.TutorialPageContent _content;

	/// <summary>
	/// Write-only. Assigning a page turns "&lt;br&gt;" into newlines in its text and redraws
	/// straight away.
	/// </summary>
	public TutorialController.TutorialPageContent page
	{
		set
		{
			_content = value;
			_content.text = _content.text.Replace("<br>", "\n");
			Refresh();
		}
	}

	private void Refresh()
	{
		title.text = _content.title.ToUpper();
		content.text = _content.text;
		// With no image the previous texture stays. SetNativeSize resizes the image to the
		// texture's pixel size.
		if(_content.image != null)
		{
			image.texture = _content.image;
			image.SetNativeSize();
		}
	}

	public void EnableButton()
	{
		button.enabled = true;
	}
}
