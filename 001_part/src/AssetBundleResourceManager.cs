/*
 * Builds the download URL and cache version of an asset bundle; callers pass the pair to
 * AssetBundleManager, which keys its bundles by both. Master resources take both from
 * DataManager.masterResourceMap. Cards and cut-ins build the file name from the idol id and all
 * share DataManager.getMasterVersion, so they change version together.
 */
using UnityEngine;
using idol.Const;

/// <summary>
/// Turns master resource ids, and idol ids for cards and cut-ins, into asset bundle URLs and
/// versions.
/// </summary>
public static class AssetBundleResourceManager {

	public static string getPath (long masterResourceId)
	{
		// The dictionary indexer throws KeyNotFoundException for an id missing from the map; it
		// does not return null.
		return DataManager.AssetbundleBaseURL + DataManager.masterResourceMap [masterResourceId].resourcePath;
	}

	public static int getVersion (long masterResourceId)
	{
		return DataManager.masterResourceMap [masterResourceId].masterVersion;
	}

	// カードはアイドルIDから
	public static string getCardPath (long idolId)
	{
		// PadLeft only lengthens, so an id with more digits than ID_DIGITS is kept whole.
		return DataManager.AssetbundleBaseURL + ResourceConst.CARD_PATH + idolId.ToString ().PadLeft (ResourceConst.ID_DIGITS, '0') + ResourceConst.EXTENSION;
	}

	public static int getCardVersion (long idolId)
	{
		return DataManager.getMasterVersion;
	}

	public static string getCutPath (long idolId)
	{
		return DataManager.AssetbundleBaseURL + ResourceConst.CUT_PATH + idolId.ToString ().PadLeft (ResourceConst.ID_DIGITS, '0') + ResourceConst.EXTENSION;
	}

	public static int getCutVersion (long idolId)
	{
		return DataManager.getMasterVersion;
	}
}
