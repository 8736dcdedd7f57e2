using UnityEngine;
using Vuforia;
using ZXing;

/// <summary>
/// Decodes DataMatrix codes in the camera frames. scanned is raised once for each code that comes
/// into view; a frame without a code clears the last one.
/// </summary>
public class VuforiaScanner : MonoBehaviour
{
	public event System.Action<DataMatrix> scanned;

	private BarcodeReaderGeneric reader = new BarcodeReaderGeneric { Options = { PossibleFormats = new[] { BarcodeFormat.DATA_MATRIX } } };
	private Image lastImage;
	private string lastCode;

	private void Update()
	{
		Image image = CameraDevice.Instance.GetCameraImage(Image.PIXEL_FORMAT.RGB888);
		if (image == lastImage)
		{
			return;
		}
		lastImage = image;

		string code = null;
		if (image != null)
		{
			Result result = reader.Decode(new RGBLuminanceSource(image.Pixels, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.RGB24));
			code = result == null ? null : result.Text;
		}
		if (code != null && code != lastCode && scanned != null)
		{
			scanned(new DataMatrix(code));
		}
		lastCode = code;
	}
}
