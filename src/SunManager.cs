/*
 * Maps a slider value from 0 to 1 onto daylight from 06:00 to 18:00, rotating the sun gizmo,
 * setting the sun's height from a curve and showing the clock time; the slider starts at the
 * current time and clicks as it moves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SunManager : MonoBehaviour {

	[SerializeField]
	private GameObject mainCamera;
	[SerializeField]
	private float latitudeDegree = 90;
	[SerializeField]
	private Transform sunGizmo; 
	[SerializeField]
	private Transform sun;
	[SerializeField]
	private AnimationCurve sunHeight;

	[SerializeField]
	private Text timeDisplay;

	[SerializeField]
	private Slider timeSlider;
	[SerializeField]
	private AudioClip sliderSound;
	[SerializeField]
	private float sliderSoundInterval = 0.05f;

	private float sunMaxHeight = 0;
	private float sunRot = 0.5f;

	private AudioSource effectSource;

	private float sliderLastClick;

	void Start () {
		sunMaxHeight = sun.localPosition.y;
		if (System.DateTime.Now.Hour >= 6 && System.DateTime.Now.Hour < 18) {
			// Outside 06:00 to 18:00 the default of 0.5, noon, is kept; at 09:30 the value is 210
			// / 720, about 0.29.
			sunRot = ((System.DateTime.Now.Hour - 6) * 60 + System.DateTime.Now.Minute) / (18 * 60f - 6 * 60f);
		}
		timeSlider.value = sliderLastClick = sunRot;
		SetSunPos(sunRot);
		effectSource = new GameObject("SliderAudio").AddComponent<AudioSource>();
	}

	public void SetSunPos(float value){
		sunGizmo.localRotation = Quaternion.Euler(-latitudeDegree, 0, value * 180 - 90);
		sun.localPosition = new Vector3(0, (1f-(sunHeight.Evaluate(value)))* sunMaxHeight, 0);
		// A value of 0.5 gives 720 minutes, shown as 12:00.
		var time = value * 12 * 60 + 6 * 60;
		timeDisplay.text = ((int)(time/60)).ToString("00") + ":" + ((int)(time%60)).ToString("00");
	}

	public void PlaySliderSound(float value) {
		// Sounds only once the slider has moved more than the interval from the last click, in
		// either direction.
		if (((sliderLastClick - value) > sliderSoundInterval) || (value - sliderLastClick) > sliderSoundInterval) {
			sliderLastClick = value;
			effectSource.PlayOneShot(sliderSound);
		}
	}
	
	void FixedUpdate () {
	}
}
