/*
 * Listens for scanned data matrix codes and opens the matching page; if the code belongs to a book
 * other than the selected one, a confirm popup lets the user switch books, which reloads the
 * Barcode scene instead of opening the page.
 */
using UnityEngine;

public class DataMatrixManager : MonoBehaviour {

	public AudioClip clip;

	private VuforiaScanner mScanner;

	private DataMatrix mScannedDataMatrix;

	void Start () {
		mScanner = gameObject.AddComponent<VuforiaScanner>();
		mScanner.scanned += OnBarcodeScanned;
	}

	void OnBarcodeScanned(DataMatrix datamatrix)
	{
		var page =  DatabaseManager.Instance.GetPageByDatamatrix(datamatrix.data); 
		if(page != null) {
			if(page.book_id != PlayerPrefsHelper.SelectedBook) {
				PopupManager.Instance.Answer.SetTitle("Könyv betöltése");
				PopupManager.Instance.Answer.SetContent("A tartalom másik könyvhöz tartozik! Szeretné betölti a könyvet?");
				PopupManager.Instance.Answer.SetNegative("NEM");
				PopupManager.Instance.Answer.SetPositive("IGEN");
				PopupManager.Instance.Answer.Show(() => {
					PopupManager.Instance.Answer.Hide();
				}, () => {
					// Only the positive answer switches books; the page itself is not opened here.
					PlayerPrefsHelper.SelectedBook = page.book_id;
					LevelController.Instance.LoadScanner();
					PopupManager.Instance.Answer.Hide();
				});
			}
			else {
				LoadPage(datamatrix);
			}
		}
		else {
			// Codes with no page in the database are still passed on to LoadPage.
			LoadPage(datamatrix);
		}
	}

	void LoadPage(DataMatrix dm) {
		mScannedDataMatrix = dm;
		PlayerPrefsHelper.DataMatrixString = dm.data;
		
		SoundPlayer.PlayClip(clip);
		Handheld.Vibrate();
		PageManager.Instance.LoadPage(dm);
	}

	public DataMatrix GetScannedDataMatrix() {
		return mScannedDataMatrix;
	}

	void OnApplicationPause(bool paused) {
		if (paused) {
			Logger.Log("Application background");
		}
		else {
			Logger.Log("Application foreground");
		}
	}

	void OnDestroy() {
		// Unsubscribing stops the scanner from calling into a destroyed component.
		mScanner.scanned -= OnBarcodeScanned;
		mScanner = null;
	}
}
