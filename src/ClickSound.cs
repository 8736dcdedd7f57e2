/*
 * Adds a listener to this object's Button that plays the assigned clip on every click.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickSound : MonoBehaviour
{
	public AudioClip clip;

	void Start()
	{
		GetComponent<Button>().onClick.AddListener (() =>
		    {
				SoundPlayer.PlayClip(clip);
			});
	}
}
