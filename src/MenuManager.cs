/*
 * Runs two modes: in the scene at build index 0 the page label follows detected markers; elsewhere
 * an offset cycles through prefab objects. It also fades the screen in at start and out before a
 * delayed scene load, and quits on Escape.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MenuManager : MonoBehaviour {

	[SerializeField]
	private GameObject scanHelp;
	[SerializeField]
	private Text pageText;
	[SerializeField]
	private string[] pageStrings;
	[SerializeField]
	private GameObject[] noMarkerObjects;
	[SerializeField]
	private Animator screenFadeAnim;
	[SerializeField]
	private AudioClip buttonSound;

	private bool isMarkerScene;
	private int noMarkerObjectsIndex;
	GameObject currentNoMarkerObject;
	private AudioSource effectSource;

	void Start () {
		isMarkerScene = Application.loadedLevel == 0;

		if (!isMarkerScene) {
			Physics.gravity = new Vector3(0, -9.81f, 0);
			// ChangeObject(0) keeps the index at 0 and spawns the first object with its label.
			ChangeObject(0);
		}

		effectSource = new GameObject("ButtonAudio").AddComponent<AudioSource>();
		screenFadeAnim.SetTrigger("StartFade");
		StartCoroutine("ScreenFadeBugFix");
	}

	IEnumerator ScreenFadeBugFix(){
		yield return new WaitForSeconds(1.5f);
		// Deactivated after the fade, so LoadScene must reactivate it before fading again.
		screenFadeAnim.gameObject.SetActive(false);
	}

	public void LoadScene(int level) {
		screenFadeAnim.gameObject.SetActive(true);
		screenFadeAnim.SetTrigger("StartFade");
		StartCoroutine("LoadSceneWithDelay", level);
	}

	IEnumerator LoadSceneWithDelay(int level) {
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(level);
	}

	public void ChangeObject(int i) {
		// The index is clamped, so with 3 objects at index 2, +1 stays at 2 and -5 goes to 0.
		noMarkerObjectsIndex = Mathf.Clamp(noMarkerObjectsIndex + i, 0, noMarkerObjects.Length-1);

		DestroyImmediate(currentNoMarkerObject);
		currentNoMarkerObject = Instantiate(noMarkerObjects[noMarkerObjectsIndex], Vector3.zero, Quaternion.identity) as GameObject;

		pageText.text = pageStrings[noMarkerObjectsIndex];
	}

	public void PlayButtonSound() {
		effectSource.PlayOneShot(buttonSound);
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}

		if (isMarkerScene) {
			var detectedIndexes = GameObject.Find("Manager").GetComponent<ObjectTracking>().GetDetectedIndexes();
			scanHelp.SetActive(detectedIndexes.Count == 0);
			// Marker indexes pair up: markers 4 and 5 both show pageStrings[2].
			pageText.text = detectedIndexes.Count > 0 ? pageStrings[detectedIndexes[0] / 2] : string.Empty;
		}
	}
}
