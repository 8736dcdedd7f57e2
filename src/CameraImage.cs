using UnityEngine;
using Vuforia;

public class CameraImage : MonoBehaviour 
{
	public QCARBehaviour vuforia;

	private bool init = false;

	private bool decoding = false;
	
	private void Start()
	{
		vuforia = GameObject.FindObjectOfType<QCARBehaviour>();
	}
	
	/// <summary>
	/// init is set before queueing, so the setup is queued only once. The callback then stores the
	/// result of SetFrameFormat, so a failed request allows another try on a later frame.
	/// </summary>
	private void Update()
	{
		if (vuforia == null)
		{
			return;
		}
		if(vuforia.enabled && !init)
		{
			init = true;
			Loom.QueueOnMainThread(() => 
			   {
				init = CameraDevice.Instance.SetFrameFormat(Image.PIXEL_FORMAT.RGB888,true);
				CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
			}, 0.25f);
		}
		if(vuforia.enabled && CameraDevice.Instance != null && !decoding)
		{
			// Each frame copies the RGB888 camera image into a new RGB24 texture and shows it.
			Image cameraImage = CameraDevice.Instance.GetCameraImage(Image.PIXEL_FORMAT.RGB888);
			if(cameraImage != null)
			{
				decoding = true;
				Texture2D t = new Texture2D(cameraImage.Width, cameraImage.Height, TextureFormat.RGB24, false);
				cameraImage.CopyToTexture(t);
				t.Apply();
				Logger.Log("Set Texture");
				GetComponent<UnityEngine.UI.RawImage>().texture = t;
				decoding = false;
			}
		}
	}
}
