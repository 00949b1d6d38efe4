/*
 * Plays a white-out reveal for a single idol card. loadChara downloads the card texture into an
 * off-screen card under CharaCardList2, then picks and downloads a random voice. Two flags gate
 * the finish: isLoading is set once the voice step ends, and isEndAnimation is set by onComplete.
 * Update calls onComplete2 on the first frame both are true. onComplete2 fades the White sprite
 * out, and onComplete3 then starts the stars, pops the GetLabel and tells Movie the animation has
 * ended; any touch or click forwards pushDisplay to Movie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using idol.Const;
using idol.entity;

public class WhiteOut : MonoBehaviour {
	
	public List<UserIdol> userIdolList;
	public UserIdol userIdol;
	
	public GameObject charaCard;

	public AudioClip funfale;
	public AudioClip funfale2;

	/// <summary>
	/// Set when the voice step finishes, whether a voice was found, loaded or neither.
	/// </summary>
	private bool isLoading;
	/// <summary>
	/// Set by onComplete; together with isLoading it gates the fade-out in Update.
	/// </summary>
	private bool isEndAnimation;
	private int loadCount;
	private AudioClip voiceClip;
	
	public void init(){
		isLoading = false;
		isEndAnimation = false;
		loadCount = 0;
		deleteCharaCard();
		voiceClip = null;
	}
	void Update () {
		if(Input.touchCount > 0) {
			GameObject.Find("Movie").SendMessage("pushDisplay");
		}
		// Loading and the animation can end in either order, so the check waits for both; clearing
		// them keeps onComplete2 from starting a second fade on the next frame.
		if(isLoading && isEndAnimation){
			isLoading = false;
			isEndAnimation = false;
			onComplete2 ();
		}
		if (Input.GetMouseButtonDown(0)) {
			GameObject.Find("Movie").SendMessage("pushDisplay");
		}
	}
	public void loadChara (Idol idol) {
		StartCoroutine (DownloadCard (AssetBundleResourceManager.getCardPath (idol.id), AssetBundleResourceManager.getCardVersion (idol.id), idol.idolVoiceList));
	}

	/// <summary>
	/// Receives each value iTween tweens from 1 to 0 in onComplete2 and applies it as this sprite's
	/// alpha.
	/// </summary>
	void UpdateHandler(float value)
	{
		this.GetComponent<UISprite>().alpha = value;
	}


    private void onComplete()
    {
		isEndAnimation = true;
        deleteCharaCard();
		// Parks the first card of the second list off to the side so it is out of view until
		// setCharaCard places it; a card not loaded yet is parked off screen by DownloadCard.
		if(GameObject.Find("CharaCardList2").transform.childCount > 0){
			GameObject.Find("CharaCardList2").transform.GetChild(0).localPosition = new Vector3(0f,-500f,1100f);
		}

	}
    private void onComplete2()
    {
		iTween.ValueTo(GameObject.Find("White"), iTween.Hash("from", 1, "to", 0, "time", 2.0f, "onupdate", "UpdateHandler",  "oncomplete", "onComplete3"));

	}
    private void onComplete3()
    {
		GameObject.Find("Stars").GetComponent<ParticleSystem>().enableEmission = true;
		GameObject GetLabel = GameObject.Find("GetLabel");
		// The label's editor-set scale is saved, snapped to 1 and then tweened back to the saved
		// size, giving an elastic pop-in.
		float x = GetLabel.transform.localScale.x;
		float y = GetLabel.transform.localScale.y;
		GetLabel.transform.localScale = new Vector3(1f,1f,1f);
		GetLabel.GetComponent<UISprite>().enabled = true;
		iTween.ScaleTo(GetLabel, iTween.Hash("x", x,  "y", y, "time", 2.0f,"islocal",true,  "easetype", iTween.EaseType.easeInOutElastic));


		NGUITools.PlaySound(funfale2, DataManager.SE_VOLUME);
		GameObject.Find("Movie").SendMessage("endAnimation");

	}

	IEnumerator DownloadCard (string url,int version, List<IdolVoice> idolVoiceList) {
		yield return StartCoroutine (AssetBundleManager.downloadAssetBundle(url,version));
		
		AssetBundle bundle = AssetBundleManager.getAssetBundle(url,version);
		if (bundle) {
			Texture2D tex = (Texture2D)bundle.mainAsset;
			AssetBundleManager.Unload(url,version,false);
			
			GameObject card = (GameObject)Instantiate(charaCard);
			card.transform.parent = GameObject.Find("CharaCardList2").transform;
			// Parked far outside the view until onComplete or setCharaCard moves it into place.
			card.transform.localPosition = new Vector3(5000f,2500f,1800f);
			card.GetComponent<UITexture>().mainTexture = tex;
			card.GetComponent<UITexture>().MakePixelPerfect();
			card.GetComponent<UITexture>().enabled = true;
		}
		AssetBundleManager.Unload(url,version,false);
		loadVoice(idolVoiceList);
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
			// Random.Range with int bounds excludes the upper one, so with three type-1 voices the
			// index is 0, 1 or 2; the id at that index then keys masterResourceMap for the path
			// and version.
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

		deleteCharaCard();
		GameObject uigrid = GameObject.Find("CharaCardList2").gameObject; 
		int i = 0;
		foreach(Transform child in uigrid.transform){
			child.transform.localPosition = new Vector3(0f,100f,2000f);
			// Every card but the last turns a half turn; the last turns only 90 degrees. With
			// three idols, children 0 and 1 spin 180 and child 2 spins 90, while depth offsets 0,
			// 1 and 2 stack later cards on top.
			if(i!=userIdolList.Count-1){
				iTween.RotateAdd(child.gameObject, iTween.Hash( "y", 180,  "time", 1.0f,  "easetype", iTween.EaseType.spring));
			}else{
				iTween.RotateAdd(child.gameObject, iTween.Hash( "y", 90,  "time", 1.0f,  "easetype", iTween.EaseType.spring));
			}
			child.GetComponent<UITexture>().depth += i;
			i++;
			yield return new WaitForSeconds(0.5f);
			Debug.Log("i:"+i +" vs "+userIdolList.Count);
		}
	}
	public void deleteCharaCard(){
		Debug.Log("card dell");
		// Only children of CharaCardList are destroyed; the cards built by DownloadCard live under
		// CharaCardList2.
		GameObject uigrid = GameObject.Find("CharaCardList").gameObject; 
		foreach(Transform child in uigrid.transform){
			Destroy(child.gameObject);
		}
	}

}
