/*
 * Scene-switching singleton set in Awake and kept across scene loads; every loader starts an
 * asynchronous load by scene name.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {
	private static LevelController instance;

	void Awake() {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Null until an instance has run Awake; a later instance replaces the reference.
	/// </summary>
	public static LevelController Instance {
		get {
			return instance;
		}
	}

	public void LoadScanner() {
		Application.LoadLevelAsync ("Barcode");
	}

	void OnLevelWasLoaded(int level){
		// On reaching build index 1, the notification is hidden and the bundle loaded for the
		// previous level is released.
		if (level == 1) { //Barcode
			Logger.Log("Scanner Loaded");
			PopupManager.Instance.Notification.Hide();
			AssetBundleManager.Instance.UnLoadLevel();
		}
	}

	public void LoadARLevel() {
		Application.LoadLevelAsync ("AR");
	}

	public void LoadTutorialLevel() {
		Application.LoadLevelAsync ("Tutorial");
	}

	public void LoadBookSelector() {
		Application.LoadLevelAsync ("BookSelector");
	}

	public void LoadPackageLevel() {
		Application.LoadLevelAsync ("package");
	}

	public void LoadWebLevel() {
		Application.LoadLevelAsync ("Web");
	}
}
