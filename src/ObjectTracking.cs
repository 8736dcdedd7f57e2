/*
 * Each frame, finds which Vuforia image targets are tracked, places the object for the first
 * tracked marker and the sun system at that marker, and plays narration. Markers come in pairs, so
 * marker i maps to object and sound i / 2.
 */
using UnityEngine;
using Vuforia;
using System.Collections.Generic;

public class ObjectTracking : MonoBehaviour {

	[SerializeField]
	private Transform[] markersPos;
	[SerializeField]
	private GameObject[] objects;
	[SerializeField]
	private AudioSource[] narratorSounds;
	[SerializeField]
	private GameObject sunSystem;

	[SerializeField]
	private float moveSpeed = 0.75f;

	GameObject loadedObject;

	private List<int> detectedIndexes = new List<int>();

	public List<int> GetDetectedIndexes() {
		return detectedIndexes;
	}

	void ScanMarkersStatus() {
		detectedIndexes.Clear();
		for (int i = 0; i < markersPos.Length; i++) {
			ImageTargetBehaviour markerRef = markersPos[i].parent.GetComponent<ImageTargetBehaviour>();
			if (markerRef.CurrentStatus == TrackableBehaviour.Status.TRACKED ||
			    markerRef.CurrentStatus == TrackableBehaviour.Status.EXTENDED_TRACKED ||
			    markerRef.CurrentStatus == TrackableBehaviour.Status.DETECTED) {
				detectedIndexes.Add(i);
			}
		}
	}

	void PositionObjects() {
		if (detectedIndexes.Count > 0) {
			if(!loadedObject){
				loadedObject = new GameObject("Empty");
			}

			// Objects are matched by name: Instantiate names the clone after the prefab, so the
			// same prefab is not respawned, while a placeholder or another page's object is
			// replaced.
			if (!loadedObject.name.Contains(objects[detectedIndexes[0]/2].name)) {
				DestroyImmediate(loadedObject);
				loadedObject = Instantiate(objects[detectedIndexes[0]/2], Vector3.zero, Quaternion.identity) as GameObject;
			}
		}
		else if (loadedObject) {
			DestroyImmediate(loadedObject);
		}

		if (detectedIndexes.Count > 0) {
			// Moves three quarters of the remaining distance per frame with the default moveSpeed.
			loadedObject.transform.position = Vector3.Lerp(loadedObject.transform.position, markersPos[detectedIndexes[0]].position, moveSpeed);
			loadedObject.transform.rotation = Quaternion.Slerp(loadedObject.transform.rotation, markersPos[detectedIndexes[0]].rotation, moveSpeed);

			sunSystem.transform.position = markersPos[detectedIndexes[0]].position;
			sunSystem.transform.rotation = markersPos[detectedIndexes[0]].rotation;
		}
		sunSystem.SetActive(detectedIndexes.Count > 0);
	}

	void NarratorSound() {
		if (detectedIndexes.Count == 0) {
			for (int i = 0; i < narratorSounds.Length; i++) {
				// With no marker, sounds pause and can resume later; below, a sound whose page
				// lost its markers while others stay tracked is stopped and restarts from the
				// beginning.
				narratorSounds[i].Pause();
			}
			return;
		}

		// a steps by two as i steps by one, so sound 1 plays while marker 2 or 3 is tracked and
		// stops otherwise.
		for (int i = 0, a = 0;  i < narratorSounds.Length; i++, a+=2) {
			if (detectedIndexes.Contains(a) || detectedIndexes.Contains(a + 1)) {
				if (!narratorSounds[i].isPlaying) {
					narratorSounds[i].Play();
				} 
			}
			else {
				narratorSounds[i].Stop();
			}
		}
	}

	void Update () {
		ScanMarkersStatus();
		PositionObjects();
		NarratorSound();
	}
}
