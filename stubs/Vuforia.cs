// Stand-in for Vuforia (QCAR), the camera and tracking library: the camera returns the frame that the
// host puts in front of it, datasets load only from files that exist, the tracker keeps its active
// datasets, and an image target's status is set by the host. No real tracking.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Vuforia
{
	public class QCARBehaviour : MonoBehaviour {}

	public static class QCARRuntimeUtilities
	{
		public static bool IsQCAREnabled()
		{
			var qcar = Object.FindObjectOfType<QCARBehaviour>();
			return qcar != null && qcar.enabled;
		}
	}

	public static class QCARUnity
	{
		public enum StorageType { STORAGE_APP, STORAGE_APPRESOURCE, STORAGE_ABSOLUTE }
	}

	public class Image
	{
		public enum PIXEL_FORMAT { UNKNOWN_FORMAT, RGB565, RGB888, GRAYSCALE, YUV, RGBA8888 }

		public int Width, Height;
		public byte[] Pixels;

		public void CopyToTexture(Texture2D texture) { texture.data = (byte[])Pixels.Clone(); }
	}

	public class CameraDevice
	{
		public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

		public static CameraDevice Instance { get; } = new CameraDevice();

		// What the host holds in front of the camera, RGB888; null shows nothing.
		public Image frame;

		public bool SetFrameFormat(Image.PIXEL_FORMAT format, bool enabled) { return true; }
		public bool SetFocusMode(FocusMode mode) { return true; }
		public Image GetCameraImage(Image.PIXEL_FORMAT format) { return frame; }
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

		public Status CurrentStatus = Status.NOT_FOUND;
	}

	public class ImageTargetBehaviour : TrackableBehaviour {}

	// A dataset is a marker XML with its DAT file beside it.
	public class DataSet
	{
		public string Path;

		public static bool Exists(string path, QCARUnity.StorageType storageType) { return File.Exists(path); }

		public bool Load(string path, QCARUnity.StorageType storageType)
		{
			if (!File.Exists(path) || !File.Exists(System.IO.Path.ChangeExtension(path, ".dat"))) return false;
			Path = path;
			return true;
		}
	}

	public class Tracker {}

	public class ObjectTracker : Tracker
	{
		readonly List<DataSet> active = new List<DataSet>();

		public DataSet CreateDataSet() { return new DataSet(); }
		public IEnumerable<DataSet> GetActiveDataSets() { return active.ToList(); }

		public bool ActivateDataSet(DataSet dataSet)
		{
			active.Add(dataSet);
			Engine.Print("* Vuforia: dataset active: " + dataSet.Path);
			return true;
		}

		public bool DeactivateDataSet(DataSet dataSet)
		{
			Engine.Print("* Vuforia: dataset inactive: " + dataSet.Path);
			return active.Remove(dataSet);
		}
	}

	public class TrackerManager
	{
		public static TrackerManager Instance { get; } = new TrackerManager();

		readonly ObjectTracker objectTracker = new ObjectTracker();

		public T GetTracker<T>() where T : Tracker { return objectTracker as T; }
	}
}
