/*
 * On click, plays a sound, shows a loading notification, stores the book's id as the selected book
 * and opens the scanner.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookButton : MonoBehaviour {

	public Book book;
	public AudioClip clip;

	public void Click()
	{
		SoundPlayer.PlayClip(clip);

		PopupManager.Instance.Notification.SetTitle("Betöltés");
		PopupManager.Instance.Notification.SetContent("Könyv betöltése folyamatban");
		PopupManager.Instance.Notification.Show();

		// Stored before the scene change so that the page loaders can read
		// PlayerPrefsHelper.SelectedBook to pick this book's pages.
		PlayerPrefsHelper.SelectedBook = book.id;
		LevelController.Instance.LoadScanner();
	}	
}
