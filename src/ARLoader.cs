/*
 * Shows the stored data matrix string in a text field on start, and Back returns to the scanner
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class ARLoader : MonoBehaviour {

	public Text dataText;

	private void Start()
	{
		dataText.text = PlayerPrefsHelper.DataMatrixString;
	}

	public void Back()
	{
		LevelController.Instance.LoadScanner();
	}
}
