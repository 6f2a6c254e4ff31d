/*
 * Serializable holder grouping an AssetBundle, a list of objects, a name and a count.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AssetBundleData {

	public int loadCount;
	public List<Object> obj = new List<Object>();
	public AssetBundle bundle = new AssetBundle();
	
	public string name = string.Empty;
	
}
