/*
 * Persistent, lazily created singleton that starts bundle loaders as its children and keeps a
 * handle to the last level bundle so it can be unloaded later.
 */
using UnityEngine;

public class AssetBundleManager : MonoBehaviour {
	private static AssetBundleManager instance;

	private AssetBundle loadedLevel;

	public static AssetBundleManager Instance
	{
		get
		{
			if ( instance == null )
			{
				instance = new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
				DontDestroyOnLoad(instance.gameObject);
			}
			
			return instance;
		}
	}

	void OnApplicationQuit (){
		instance = null;
	}
	
	public void Load(string filePath, GameObject parent ) {
		AssetBundleLoader.Load(filePath, parent, gameObject);
	}

	public void LoadLevel(string filePath, AssetBundleLevelLoader.OnAssetBundleLoaded onLoaded, AssetBundleLevelLoader.OnAssetLoadingError onError){
		AssetBundleLevelLoader.Load (filePath, gameObject, (AssetBundle bundle) => {
			// Stored before the caller's callback so UnLoadLevel can release it; a second
			// LoadLevel overwrites the handle without unloading.
			loadedLevel = bundle;

			onLoaded( bundle );
		}, onError);
	}

	public void UnLoadLevel (){
		if(loadedLevel != null)
			loadedLevel.Unload (false);
		loadedLevel = null;
	}
}
