/*
 * Downloads an asset bundle on a temporary child GameObject and, on success, switches to the scene
 * named package; errors are only logged.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleLoader : MonoBehaviour
{
	private string filePath;
	GameObject obj;
	GameObject parent;
	
	public static AssetBundleLoader Load(string filePath, GameObject parent, GameObject callerObject )
	{
		AssetBundleLoader loader = new GameObject( "AssetLoader" ).AddComponent<AssetBundleLoader>();
		loader.gameObject.transform.parent = callerObject.transform;

		loader.filePath = filePath;
		loader.parent = parent;
		return loader;
	}
	
	private IEnumerator Start()
	{

		using (WWW www = new WWW(filePath))
		{
			yield return www;
			
			if (www.error != null)
			{
				Debug.LogError(www.error);
				yield break;
			}
			
		    AssetBundle bundle = www.assetBundle;
			// Loading the bundle above is what makes its scenes loadable by name.
			Application.LoadLevel("package");
		}
	}
}
