using System.Collections;
using UnityEngine;
using idol.entity;

/// <summary>
/// On "cutInSprite": before a live, shows the cut-in of a member of the selected team for
/// cutInTime seconds, then starts the live (MusicManager.startCommunication).
/// </summary>
public class CutInManager : MonoBehaviour {

	public float cutInTime = 1.5f;

	public void setTeamMember (int memberNo)
	{
		UserTeam team = DataManager.userTeamList [DataManager.myUser.selectTeamNo - 1];
		UserIdol[] members = { team.userIdol1, team.userIdol2, team.userIdol3, team.userIdol4 };
		StartCoroutine (cutIn (members [memberNo].idolId));
	}

	private IEnumerator cutIn (long idolId)
	{
		string url = AssetBundleResourceManager.getCutPath (idolId);
		int version = AssetBundleResourceManager.getCutVersion (idolId);
		yield return StartCoroutine (AssetBundleManager.downloadAssetBundle (url, version));

		AssetBundle bundle = AssetBundleManager.getAssetBundle (url, version);
		if (bundle) {
			GetComponent<UITexture> ().mainTexture = (Texture2D)bundle.mainAsset;
			GetComponent<UITexture> ().enabled = true;
			AssetBundleManager.Unload (url, version, false);
		}
		yield return new WaitForSeconds (cutInTime);
		GetComponent<UITexture> ().enabled = false;
		GameObject.Find ("MusicManager").GetComponent<MusicManager> ().startCommunication ();
	}
}
