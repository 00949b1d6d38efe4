using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads asset bundles and keeps them by URL and version until they are unloaded; www is the
/// download in progress, whose progress LoadingManager shows.
/// </summary>
public static class AssetBundleManager {
	public static WWW www;
	private static Dictionary<string, AssetBundle> bundleDic = new Dictionary<string, AssetBundle> ();

	private static string keyName (string url, int version)
	{
		return url + "@" + version;
	}

	public static AssetBundle getAssetBundle (string url, int version)
	{
		AssetBundle bundle;
		bundleDic.TryGetValue (keyName (url, version), out bundle);
		return bundle;
	}

	public static IEnumerator downloadAssetBundle (string url, int version)
	{
		if (getAssetBundle (url, version) != null) {
			yield break;
		}
		// www は進捗表示用に最新のダウンロードを指す。並行するダウンロードはそれぞれ自分のものを読む
		WWW download = WWW.LoadFromCacheOrDownload (url, version);
		www = download;
		yield return download;
		if (download.error != null) {
			Debug.Log ("downloadAssetBundle error:" + download.error + " url:" + url);
		} else {
			bundleDic [keyName (url, version)] = download.assetBundle;
		}
	}

	public static void Unload (string url, int version, bool unloadAllObjects)
	{
		AssetBundle bundle = getAssetBundle (url, version);
		if (bundle != null) {
			bundle.Unload (unloadAllObjects);
			bundleDic.Remove (keyName (url, version));
		}
	}
}
