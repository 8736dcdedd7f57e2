/*
 * Loads an asset bundle from a path or URL on a temporary child GameObject, reports the bundle or
 * the error through the supplied callbacks, and then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleLevelLoader : MonoBehaviour {

	public delegate void OnAssetBundleLoaded(AssetBundle bundle);
	public delegate void OnAssetLoadingError(string error);

	private string filePath;
	private OnAssetBundleLoaded onLoaded;
	private OnAssetLoadingError onError;
	/// <summary>
	/// Cleared by Start once loading ends either way; Update then destroys the loader's GameObject.
	/// </summary>
	private bool running = true;
	
	public static AssetBundleLevelLoader Load(string filePath, GameObject callerObject, OnAssetBundleLoaded onLoaded, OnAssetLoadingError onError) {
		AssetBundleLevelLoader loader = new GameObject( "AssetLoader" ).AddComponent<AssetBundleLevelLoader>();
		loader.gameObject.transform.parent = callerObject.transform;
		loader.filePath = filePath;
		loader.onError = onError;
		loader.onLoaded = onLoaded;
		return loader;
	}
	
	private IEnumerator Start()
	{
		
		using (WWW www = new WWW(filePath))
		{
			// Start runs as a coroutine, so this waits across frames until the request completes.
			yield return www;
			
			if (www.error != null)
			{
				Debug.LogError(www.error);
				if (onError != null)
					onError(www.error);
				running = false;
				yield break;
			}
			
			AssetBundle bundle = www.assetBundle;
			
			if (onLoaded != null)
				onLoaded(bundle);
			
			www.Dispose();
			running = false;
		}
	}

	private void Update() {
		if (!running) DestroyImmediate (gameObject);
	}
}
