using UnityEngine;
using System.Collections;
using Vuforia;

/// <summary>
/// Loads the tracking dataset of the last loaded page from its absolute XML path once Vuforia runs.
/// </summary>
public class DataSetLoader : MonoBehaviour 
{
	//SEE VUFORIA BUG: http://developer.vuforia.com/forum/unity/nullreferenceexception-at-datasetloadbehaviour-load

	private string externalPath;

	private void Start()
	{
		externalPath = PageHelper.GetXMLPath (PageManager.Instance.GetLastLoadedPage ());
		
		StartCoroutine (WaitForQCar());
	}
	
	/// <summary>
	/// Checks every 0.5 s until Vuforia is enabled, then waits 1 s more before loading.
	/// </summary>
	private IEnumerator WaitForQCar()
	{
		while(!QCARRuntimeUtilities.IsQCAREnabled())
		{
			yield return new WaitForSeconds(0.5F);
		}
		
		yield return new WaitForSeconds(1.0F);
		
		LoadDataSet();
	}
	
	/// <summary>
	/// Returns false when the file is missing or fails to load, leaving the earlier datasets
	/// deactivated only in the second case.
	/// </summary>
	private bool LoadDataSet()
	{
		// Check if the external data set exists
		if (!DataSet.Exists (externalPath, QCARUnity.StorageType.STORAGE_ABSOLUTE))
		{
			return false;
		}
		
		// Get the image tracker:
		ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
		
		// Deactivates every active dataset so that only this page's targets are tracked.
		foreach(DataSet ds in objectTracker.GetActiveDataSets())
		{
			objectTracker.DeactivateDataSet(ds);
		}
		
		// Create the data sets:
		DataSet dataSet = objectTracker.CreateDataSet ();
		
		// Load the data sets:
		if (!dataSet.Load(externalPath, QCARUnity.StorageType.STORAGE_ABSOLUTE))
		{
			return false;
		}
		
		// Activate the data set:
		objectTracker.ActivateDataSet(dataSet);
		
		return true;
	}
}
