using UnityEngine;
using Vuforia;

public class TextRotate : MonoBehaviour {

	Transform mainCamera;
	
	// Use this for initialization
	void Start () {
		mainCamera = GameObject.FindWithTag ("MainCamera").transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the camera's rotation so the text faces the same way as the view.
		gameObject.transform.rotation = mainCamera.transform.rotation;
	}
}
