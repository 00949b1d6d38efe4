/*
 * Plays a card reveal on a separate camera. startAnimation resets the scene, switches to the gacha
 * camera and downloads idol's card, which drops in with a rainbow behind it. In Comp mode,
 * CompAnime then shows stars, a growing label and a fanfare and moves to Standby; in the other
 * mode, idol2 is handed to the White object and a two-second 0-to-1 value tween runs on it. A tap
 * in Standby moves to End, switches the cameras back and notifies MenuOfficeManager.
 */
using UnityEngine;
using System.Collections;

using idol.entity;

public class MenuOfficeAnimation : MonoBehaviour {

	public GameObject gachaCamera;
	public GameObject charaCard;
	public GameObject rainbow;
	public AudioClip funfale;
	
	public int countAnime;

	private ConditionEnum condition;
	public Idol idol;
	public Idol idol2;
	public GameObject back_1;
	public GameObject back_2;
	
	void Start () {

		gachaCamera = GameObject.Find("gachaCamera");
		init();
	}
	
	/// <summary>
	/// Puts everything back to its starting state. Runs from Start and again at each
	/// startAnimation, so a repeat run begins with no leftover cards, stars or label; the
	/// background follows the office mode.
	/// </summary>
	private void init() {
		if (GameObject.Find ("MenuOfficeManager").GetComponent<MenuOfficeManager>().modeType == 
			MenuOfficeManager.ModeTypeEnum.Comp) {
			back_1.SetActive(true);
			back_2.SetActive(false);
		} else {
			back_2.SetActive(true);
			back_1.SetActive(false);
		}
		deleteCharaCard();
		deleteCharaCard2();
		
		condition = ConditionEnum.Start;
		GameObject.Find("Stars").GetComponent<ParticleSystem>().enableEmission = false;
		GameObject.Find("Lightbeam").GetComponent<MeshRenderer>().enabled = false;
		GameObject label = GameObject.Find("GetLabel");
		label.GetComponent<UISprite>().enabled = false;
		countAnime = 0;
		gachaCamera.transform.localPosition = new Vector3 (0f,0f,0f);
	}
	
	private void pushDisplay() {
		
		Debug.Log ("push");
		
		if (condition == ConditionEnum.Standby) {
			
			// Moving to End before the cleanup makes repeat taps do nothing.
			condition = ConditionEnum.End;
			
			Resources.UnloadUnusedAssets();
			backMain();
		}
	}
	
	private void startAnimation() {
		init();
		
		StartCoroutine(DownloadCard(AssetBundleResourceManager.getCardPath(idol.id), AssetBundleResourceManager.getCardVersion(idol.id)));
		
		switchCamera(true);
	}
	
	IEnumerator CompAnime() {
		yield return new WaitForSeconds(1f);
		
		GameObject.Find("Stars").GetComponent<ParticleSystem>().enableEmission = true;
		GameObject label = GameObject.Find("GetLabel");
		// Remembers the label's set scale, shrinks it to 1, then springs it back up to that scale
		// over 2 s.
		float xsixe = label.transform.localScale.x;
		float ysixe = label.transform.localScale.y;
		label.transform.localScale = new Vector3(1,1,1);
		label.GetComponent<UISprite>().enabled = true;
		iTween.ScaleTo(label, 
		               iTween.Hash("x", xsixe ,"y", ysixe, "time", 2f, "islocal", true, "easetype", iTween.EaseType.easeInOutElastic));
		NGUITools.PlaySound(funfale,DataManager.SE_VOLUME);
		
		// Reaching Standby here is what lets pushDisplay end the scene.
		endAnimation();
	}
	
	IEnumerator whiteOut() {
		// Waits 1.2 s in all before the stars and the value tween start.
		yield return new WaitForSeconds(0.6f);
		yield return new WaitForSeconds(0.6f);
		GameObject.Find("Stars").GetComponent<ParticleSystem>().enableEmission = true;
		GameObject white = GameObject.Find("White");
		iTween.ValueTo(white, 
		               iTween.Hash("from", 0,"to", 1, "time", 2f, "onupdate", "UpdateHandler", "oncomplete", "onComplete"));
	}
	
	private void endAnimation() {
		condition = ConditionEnum.Standby;
	}
	
	private void backMain() {
		Debug.Log ("*** end back");
		GameObject.Find("Stars").GetComponent<ParticleSystem>().enableEmission = false;
		switchCamera(false);
		GameObject.Find("MenuOfficeManager").SendMessage("resultCompAnimation");
	}
	
	private void switchCamera(bool value) {
		// true shows only the gacha camera and turns off the main, common and menu cameras plus
		// the UI input of two of them; false reverses this.
		GameObject.Find("gachaCamera").GetComponent<Camera>().enabled = value;
		GameObject.Find("Camera").GetComponent<Camera>().enabled = !value;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = !value;
		GameObject.Find("CommonCamera").GetComponent<Camera>().enabled = !value;
		GameObject.Find("CommonCamera").GetComponent<UICamera>().enabled = !value;
		GameObject.Find("MenuCamera").GetComponent<Camera>().enabled = !value;
	}
	
	IEnumerator DownloadCard(string url, int version) {
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url, version));
		
		AssetBundle bundle = AssetBundleManager.getAssetBundle(url, version);
		if (bundle) {
			Texture2D tex =  (Texture2D) bundle.mainAsset;
			
			AssetBundleManager.Unload(url, version, false);
			
			GameObject card = (GameObject)Instantiate(charaCard);
			card.transform.parent = GameObject.Find ("CharaCardList").transform;
			// The card starts at y 1500 and drops to y -500 in 0.5 s, matching the wait below
			// before the rainbow appears.
			card.transform.localPosition = new Vector3(0f,1500f,1100f);
			card.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			card.GetComponent<UITexture>().mainTexture = tex;
			card.GetComponent<UITexture>().MakePixelPerfect();
			card.GetComponent<UITexture>().enabled = true;
			iTween.MoveTo(card, 
              iTween.Hash("x",0f , "y", -500, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "onComplete"));
		}
		AssetBundleManager.Unload(url, version, false);
		
		yield return new WaitForSeconds(0.5f);
		
		GameObject rainbowPrefab = (GameObject)Instantiate(rainbow);
		rainbowPrefab.transform.parent = GameObject.Find ("CharaCardList").transform;
		rainbowPrefab.transform.localScale = new Vector3(1f, 1f ,1f);
		rainbowPrefab.transform.localPosition = new Vector3(0, -1000, 1500);
		
		// Comp mode plays the get animation; otherwise idol2 is loaded into White for the
		// white-out.
		if (GameObject.Find ("MenuOfficeManager").GetComponent<MenuOfficeManager>().modeType == 
			MenuOfficeManager.ModeTypeEnum.Comp) {
			StartCoroutine("CompAnime");
		} else {
			GameObject.Find ("White").GetComponent<WhiteOut>().loadChara(idol2);
			StartCoroutine("whiteOut");
		}
	}
		
	
	public void deleteCharaCard() {
		Debug.Log("card dell");
		
		GameObject charaCardList = GameObject.Find ("CharaCardList").gameObject;
		// Destroy takes effect at the end of the frame, so the loop still visits every child.
		foreach (Transform child in charaCardList.transform) {
			Destroy(child.gameObject);
		}
	}
	
	public void deleteCharaCard2() {
		Debug.Log("card dell");
		
		GameObject charaCardList = GameObject.Find ("CharaCardList2").gameObject;
		foreach (Transform child in charaCardList.transform) {
			Destroy(child.gameObject);
		}
	}
	
	/// <summary>
	/// Start lasts until CompAnime calls endAnimation, Standby until a tap, then End.
	/// </summary>
	public enum ConditionEnum {
		Start,
		Standby,
		End,
	}
}
