// Stand-in for Loom, the helper that queues work onto the engine's main thread: the action runs on the
// frame loop after its delay.
using System;
using System.Collections;
using UnityEngine;

public class Loom : MonoBehaviour
{
	public static void QueueOnMainThread(Action action, float time)
	{
		var loom = new GameObject("Loom").AddComponent<Loom>();
		loom.StartCoroutine(loom.Run(action, time));
	}

	IEnumerator Run(Action action, float time)
	{
		yield return new WaitForSeconds(time);
		DestroyImmediate(gameObject);
		action();
	}
}
