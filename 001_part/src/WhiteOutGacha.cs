/*
 * Runs the gacha result reveal for every idol in userIdolList. loadChara and DownloadCard call
 * each other, with loadCount as the cursor, to build one parked card per idol under the parent's
 * CharaCardList. After the last card, the voice of the last idol loaded is chosen and downloaded.
 * Update starts onComplete2 once loading has ended and onComplete has flagged the animation's end;
 * if loading is still running two seconds after onComplete, loadingMessage shows the loading_fx
 * effect. onComplete2 hides that effect and fades White out, and onComplete3 shows the GetLabel,
 * deals the cards, plays a fanfare chosen by rarity and the voice, and notifies Movie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using idol.Const;
using idol.entity;

public class WhiteOutGacha : MonoBehaviour {
	
	public List<UserIdol> userIdolList;
	public UserIdol userIdol;
	
	public GameObject gachaGetItem;

	public AudioClip funfale;
	public AudioClip funfale2;

	private bool isLoading;
	private bool isEndAnimation;
	/// <summary>
	/// Set by onComplete2; tells loadingMessage the reveal has already begun, so the loading effect
	/// stays hidden.
	/// </summary>
	private bool isEndChara;
	/// <summary>
	/// Index into userIdolList of the next card to load; init resets it to 0, which must happen
	/// before loadChara runs.
	/// </summary>
	private int loadCount;
	private AudioClip voiceClip;
	
	public void init(){
		isLoading = false;
		isEndAnimation = false;
		isEndChara = false;
		loadCount = 0;
		deleteCharaCard();
		voiceClip = null;
	}
	void Update () {
		if(Input.touchCount > 0) {
			GameObject.Find("Movie").SendMessage("pushDisplay");
		}
		// Only isEndAnimation is cleared, which is enough for a single call, since only onComplete
		// sets it again.
		if(isLoading && isEndAnimation){
			isEndAnimation = false;
			onComplete2 ();
		}
		if (Input.GetMouseButtonDown(0)) {
			GameObject.Find("Movie").SendMessage("pushDisplay");
		}
	}
	public void loadChara () {
		// Indexes userIdolList at loadCount, so the list needs at least loadCount+1 entries.
		Idol idol = DataManager.getIdolData(userIdolList[loadCount].idolId);
		Debug.Log("loadcount:"+loadCount);
		StartCoroutine (DownloadCard (AssetBundleResourceManager.getCardPath (idol.id), AssetBundleResourceManager.getCardVersion (idol.id), idol.idolVoiceList));
	}

	void UpdateHandler(float value)
	{
		this.GetComponent<UISprite>().alpha = value;
	}


    private void onComplete()
    {
		// Clears any cards under CharaCardList2 before the loading wait; onComplete3 clears that
		// list again.
		foreach (Transform child in transform.parent.FindChild("CharaCardList2")) {
			Destroy(child.gameObject);
		}
		isEndAnimation = true;
		StartCoroutine("loadingMessage");
	}
	/// <summary>
	/// Waits 2 s after the animation's end; if assets are still loading by then, it brings
	/// loading_fx into view at (1000,0,-1500) and plays its first animation.
	/// </summary>
	private IEnumerator loadingMessage(){
		yield return new WaitForSeconds(2);
		if(!isEndChara){
			GameObject.Find("loading_fx").transform.localPosition = new Vector3(1000f,0f,-1500f);
			GameObject.Find("loading_fx").GetComponent<EffectManager>().PlayAnimation(0);
		}
	}

    private void onComplete2()
    {
		isEndChara = true;
		// Moves loading_fx back below the view and stops the coroutines on its EffectManager
		// before the fade starts.
		GameObject.Find("loading_fx").transform.localPosition = new Vector3(0f,-1000f,0f);
		GameObject.Find("loading_fx").GetComponent<EffectManager>().StopAllCoroutines();
		iTween.ValueTo(GameObject.Find("White"), iTween.Hash("from", 1, "to", 0, "time", 1.0f, "onupdate", "UpdateHandler",  "oncomplete", "onComplete3"));
	}
    private void onComplete3()
    {
		foreach (Transform child in transform.parent.FindChild("CharaCardList2")) {
			Destroy(child.gameObject);
		}
		GameObject.Find("loading_fx").transform.localPosition = new Vector3(0f,-1000f,0f);

		GameObject GetLabel = GameObject.Find("GetLabel");
		GetLabel.GetComponent<UILabel>().enabled = true;
		iTween.ScaleTo(GetLabel, iTween.Hash("x", 48, "y", 48, "time", 2f,"islocal",true,  "easetype", iTween.EaseType.easeInOutElastic));

		StartCoroutine ("setCharaCard");
		// Takes the highest rare among all drawn idols: rarities 1, 2 and 3 give 3, so funfale2
		// plays; if every idol is under 3, funfale plays.
		int israre = 0 ;
		foreach (UserIdol userIdol2 in userIdolList){
			Idol idol = DataManager.getIdolData(userIdol2.idolId);
			if(israre < idol.rare){
				israre = idol.rare;
			}
		}
		if(israre < 3){
			NGUITools.PlaySound(funfale, DataManager.SE_VOLUME);
		}else{
			NGUITools.PlaySound(funfale2, DataManager.SE_VOLUME);
		}
		if(voiceClip){
			NGUITools.PlaySound(voiceClip, DataManager.VOICE_VOLUME);
		}
		GameObject.Find("Movie").SendMessage("endAnimation");

	}

	IEnumerator DownloadCard (string url,int version, List<IdolVoice> idolVoiceList) {
		yield return StartCoroutine (AssetBundleManager.downloadAssetBundle(url,version));
		
		AssetBundle bundle = AssetBundleManager.getAssetBundle(url,version);
		if (bundle) {
			Texture2D tex = (Texture2D)bundle.mainAsset;
			AssetBundleManager.Unload(url,version,false);
			GameObject card = (GameObject)Instantiate(gachaGetItem);
			card.transform.parent = transform.parent.FindChild("CharaCardList");
			// Each card starts to the side at x=1000, with its back at 0.2 scale and the character
			// at 0.1, ready for setCharaCard to grow it in the center.
			card.transform.localPosition = new Vector3(1000f,0f,0f);
			card.transform.localScale = new Vector3(1f,1f,1f);
			card.transform.FindChild("back").localScale = new Vector3(0.2f,0.2f,0.2f);
			Transform chara = card.transform.FindChild("Chara");
			chara.GetComponentInChildren<UITexture>().mainTexture = tex;
			chara.GetComponentInChildren<UITexture>().MakePixelPerfect();
			chara.GetComponentInChildren<UITexture>().enabled = true;
			chara.FindChild("CharaCard").localPosition = new Vector3(0f,-480f,0f);
			chara.localScale = new Vector3(0.1f,0.1f,0.1f);
		}
		AssetBundleManager.Unload(url,version,false);
		loadCount++;
		Debug.Log("loadcount:"+loadCount +" vs "+userIdolList.Count);
		// Once the last idol's card is done, the voice is picked from that idol's list only;
		// otherwise the next idol loads. With two idols: load 0, count 1, load 1, count 2, then
		// voice.
		if( loadCount >= userIdolList.Count){
			loadVoice(idolVoiceList);
		}else{
			loadChara();
		}
	}
	private void loadVoice(List<IdolVoice> idolVoiceList){
		
		List<long> mlist = new List<long>();
		
		foreach (IdolVoice voice in idolVoiceList){
			if(voice.type == 1){
				Debug.Log("master voice:"+voice.masterResourceId);
				mlist.Add(voice.masterResourceId);
			}
		}
		if(mlist.Count > 0){
			// Random.Range with ints excludes its upper bound, so the pick covers every type-1
			// entry; the chosen id then keys masterResourceMap for the path and version.
			long tmpi = UnityEngine.Random.Range(0, mlist.Count);
			tmpi = mlist[(int)tmpi];
			StartCoroutine (DownloadVoice (DataManager.AssetbundleBaseURL + DataManager.masterResourceMap[tmpi].resourcePath,DataManager.masterResourceMap[tmpi].masterVersion));
		}else{
			isLoading = true;
		}
	}
	IEnumerator DownloadVoice (string url, int version) {
		yield return StartCoroutine (AssetBundleManager.downloadAssetBundle(url,version));
		
		AssetBundle bundle = AssetBundleManager.getAssetBundle(url,version);
		if (bundle) {
			voiceClip = (AudioClip)bundle.mainAsset;
			AssetBundleManager.Unload(url,version,false);
		}
		// A voice that fails to load leaves the reveal silent but lets it finish.
		isLoading = true;
	}

	public IEnumerator setCharaCard(){
		GameObject uigrid = GameObject.Find("CharaCardList").gameObject; 
		int i = 0;
		// Cards come in one at a time. Each moves to the center, its back grows to 1 and its
		// character to 0.75, and after 1 s each card except the last slides back out to x=1000,
		// leaving the final card shown. With two idols, the first card appears and leaves, and the
		// second stays.
		foreach(Transform child in uigrid.transform){
			child.transform.localPosition = new Vector3(0f,0f,0f);
			iTween.ScaleTo(child.FindChild("back").gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.8f,"islocal",true,  "easetype", iTween.EaseType.easeInOutBack));
			iTween.ScaleTo(child.FindChild("Chara").gameObject, iTween.Hash("x", 0.75f, "y", 0.75f, "z", 0.75f, "time", 1f,"islocal",true,  "easetype", iTween.EaseType.easeInOutBack));
			yield return new WaitForSeconds(1f);
			if(i!=userIdolList.Count-1){
				iTween.MoveTo (child.gameObject, iTween.Hash( "x", 1000, "time", 1.0f, "islocal",true,"easetype", iTween.EaseType.linear));
			}
			// Adding the index raises each later card's texture depth, so it draws over the
			// earlier ones.
			child.GetComponentInChildren<UITexture>().depth += i;
			i++;
			Debug.Log("i:"+i +" vs "+userIdolList.Count);
		}
	}
	public void deleteCharaCard(){
		Debug.Log("card dell");
		GameObject uigrid = GameObject.Find("CharaCardList").gameObject; 
		foreach(Transform child in uigrid.transform){
			Destroy(child.gameObject);
		}
	}

}
