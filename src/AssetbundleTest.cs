/*
 * Test component that loads the bundle manager's hashtable on Start. Each click of its "test"
 * button requests the same bundle path ten times, and each response instantiates the bundle's
 * "character" prefab at the origin.
 */
using UnityEngine;
using LitJson;
using System.Xml.Serialization;

public class AssetBundleTest : MonoBehaviour 
{		
	void Start()
	{
		AssetBundleManager.Instance.LoadHashtable();
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(0, 100, 100, 20), "test"))
		{
			for (int i = 0; i < 10; i++)
			{
				AssetBundlePkg pkg2 = AssetBundleManager.Instance.Load("hero/hero_aixi.unity3d");
				pkg2.assetBundleResponds += AssetBundlePkgRespond;
			}
		}
	}

	void AssetBundlePkgRespond(AssetBundlePkg pkg)
	{
		if (pkg.Key == "hero/hero_aixi.unity3d")
		{
			GameObject prefab = pkg.Bundle.Load("character") as GameObject;
			Instantiate(prefab, new Vector3(0, 0, 0), Quaternion.identity);
		}
		// Removes one subscription of this handler from the package's delegate.
		pkg.assetBundleResponds -= AssetBundlePkgRespond;
	}
		
	void Update () {
			
	}
}
