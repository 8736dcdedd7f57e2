/*
 * Starts the volcano's particles and sound after a delay and points gravity along the object's
 * down axis. While the mountain renders, the side renderers are enabled only when the camera is
 * beyond fadeDistance.
 */
using UnityEngine;
using System.Collections;

public class VulcanoManager : MonoBehaviour {

	[SerializeField]
	private Renderer[] fadeSideRenderers;
	[SerializeField]
	private Renderer mountainRenderer;

	public Transform camera;
	Transform mainCamera;
	[SerializeField]
	private float fadeDistance = 10;

	[SerializeField]
	private float vulcanDelay = 2;

	bool isFade = true;

	void Start () {
		StartCoroutine(StartVulcano());

		// Gravity is global, so this changes physics for every object in the scene.
		Physics.gravity = -gameObject.transform.up * 9.81f;
	}

	IEnumerator StartVulcano() {
		yield return new WaitForSeconds(vulcanDelay);
		gameObject.GetComponentInChildren<ParticleSystem> ().Play ();
		gameObject.GetComponentInChildren<AudioSource> ().Play ();
	}

	void StopVulcano() {
		StopAllCoroutines();
		gameObject.GetComponentInChildren<ParticleSystem> ().Stop ();
		gameObject.GetComponentInChildren<AudioSource> ().Stop ();
	}


	void Update () {
		if (mountainRenderer.enabled) {
			isFade = (Vector3.Distance (transform.position, camera.position) > fadeDistance);
			foreach (var fsr in fadeSideRenderers) {
				fsr.enabled = isFade;
			}
		}
	}
}
