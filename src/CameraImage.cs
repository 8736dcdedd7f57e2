/*
 * Shows the live camera frame on this object's RawImage once the Vuforia behaviour is enabled.
 * Frame format and continuous focus are set up once through the main-thread queue with a 0.25
 * delay. If SetFrameFormat returns false, init goes back to false and the setup is queued again on
 * a later frame.
 */
using UnityEngine;
using Vuforia;

public class CameraImage : MonoBehaviour 
{
	public QCARBehaviour vuforia;

	private bool init = false;

	private bool decoding = false;

	private Texture2D texture;
	
	private void Start()
	{
		vuforia = GameObject.FindObjectOfType<QCARBehaviour>();
	}
	
	private void Update()
	{
		if (vuforia == null)
		{
			return;
		}
		if(vuforia.enabled && !init)
		{
			// Set before queueing so that frames arriving during the delay don't queue the setup a
			// second time.
			init = true;
			Loom.QueueOnMainThread(() => 
			   {
				init = CameraDevice.Instance.SetFrameFormat(Image.PIXEL_FORMAT.RGB888,true);
				CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
			}, 0.25f);
		}
		if(vuforia.enabled && CameraDevice.Instance != null && !decoding)
		{
			// Each frame copies the RGB888 camera image into one RGB24 texture, made anew only when
			// the frame size changes, and shows it.
			Image cameraImage = CameraDevice.Instance.GetCameraImage(Image.PIXEL_FORMAT.RGB888);
			if(cameraImage != null)
			{
				decoding = true;
				if(texture == null || texture.width != cameraImage.Width || texture.height != cameraImage.Height)
				{
					Destroy(texture);
					texture = new Texture2D(cameraImage.Width, cameraImage.Height, TextureFormat.RGB24, false);
				}
				cameraImage.CopyToTexture(texture);
				// Apply uploads the copied pixels so that the RawImage shows the new frame.
				texture.Apply();
				Logger.Log("Set Texture");
				GetComponent<UnityEngine.UI.RawImage>().texture = texture;
				decoding = false;
			}
		}
	}
}
