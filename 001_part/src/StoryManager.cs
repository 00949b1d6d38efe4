/*
 * Plays a scripted story: it takes the scene list handed over through DataManager, loads the
 * character cards, the backgrounds and one BGM asset bundle in turn, then fades in and shows the
 * lines one by one. The loads run as a chain: each coroutine decrements downloadCount, steps the
 * loading bar and calls the method that started it, so during loading one download runs at a time.
 * After the chain, Update reveals text a character at a time, nextMessage completes or advances
 * the line, and pushSkip leaves after the last one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using idol.entity;

public class StoryManager : MonoBehaviour {
	
	GameObject messageLabel;
	UILabel nameLabel;
	
	/// <summary>
	/// Ids in scene order where the value changes, so only consecutive repeats collapse: idols
	/// [3,3,5,3] give [3,5,3].
	/// </summary>
	List<long> allCharaIdList;
	List<long> allSceneIdList;
	/// <summary>
	/// Items left in the current load stage, also used as a 1-based index from the end of that
	/// stage's list; it is 0 after the BGM step, which stops DownloadCard calls from setStory from
	/// restarting the chain.
	/// </summary>
	int downloadCount;
	
	int messageCount;
	List<string> messageList;
	
	public List<StoryScene> storySceneList;
	int currentIdolid;
	int currentSceneid;
	
	/// <summary>
	/// Set only at the end of fadeIn, so nextMessage ignores input while loading and fading.
	/// </summary>
	bool standby;
	/// <summary>
	/// Seconds between revealed characters: a 10-character line takes at least 0.3 s, longer when
	/// frames are slower than this.
	/// </summary>
	float delay = 0.03f;
	float nextTime;
	string getMessage;
	bool isScrollMessage;
	int messageLength;
	GameObject loadingManager;
	
	void Awake(){
	}
	
	// Use this for initialization
	void Start () {
		
		
		if (GameObject.Find("LoadingWindow")){
			GameObject.Find("StoryCamera").GetComponent<Camera>().enabled = false;
			loadingManager = GameObject.Find("LoadingWindow");
			loadingManager.transform.GetChild(0).gameObject.SetActive(true);
		}
		GameObject.Find("CommonCamera").GetComponent<Camera>().enabled = true;
		
		messageLabel = GameObject.Find("messageLabel");
		nameLabel = GameObject.Find("nameLabel").GetComponent<UILabel>();
		messageCount = 0;
		
		allCharaIdList = new List<long>();
		allSceneIdList = new List<long>();
		
		// The list is taken over and the shared reference cleared; the code below reads element 0,
		// so it must hold at least one scene.
		storySceneList = DataManager.storySceneList;
		DataManager.storySceneList = null;
		
		standby = false;
		isScrollMessage = false;
		messageLength = 0;
		
		currentIdolid = 0;
		currentSceneid = 0;
		//idDown
		foreach(StoryScene ss in storySceneList){
			if(currentIdolid != ss.idolId){
				allCharaIdList.Add(ss.idolId);
				currentIdolid = ss.idolId;
			}
			if(currentSceneid != ss.bg){
				allSceneIdList.Add(ss.bg);
				currentSceneid = ss.bg;
			}
		}
		Debug.Log("allCharaIdList:"+allCharaIdList.Count);
		downloadCount = allCharaIdList.Count;
		
		// Reset to the first scene so the first setStory call sees no idol change and keeps the
		// card the chain loaded last.
		currentIdolid = storySceneList[0].idolId;
		currentSceneid = storySceneList[0].bg;

		GameObject.Find("LoadingProgressBar").GetComponent<LoadingManager>().isAssetbundle = false;
		GameObject.Find("LoadingProgressBar").GetComponent<LoadingManager>().setLoadiong(downloadCount+1);
		setDownload();
	}
	
	void Update (){
		// Adds one character per tick and keeps rewriting the label after the line is complete,
		// since nothing clears isScrollMessage.
		if(isScrollMessage && Time.time>nextTime){
			if(messageLength < getMessage.Length){
				//1文字をupdate 関数の呼び出し間隔ごと(Timeクラスで決まる)に表示していく
				messageLength++;

			}
			messageLabel.GetComponent<UILabel>().text = getMessage.Substring(0, messageLength);
			nextTime = Time.time + delay;
		}
	}
	
	//Storyに必要なカードダウンロード******************************************
	void setDownload(){
		Debug.Log("downloadCount:"+downloadCount);
		// Cards done: the counter is reloaded with the background count for the next stage.
		if(downloadCount==0){
			downloadCount = allSceneIdList.Count;
			setSceneDownload();
		}else{
			// Counts down from the end, so the first scene's card is loaded last and stays shown;
			// id 0 means no character and only steps the bar.
			if(allCharaIdList[downloadCount-1] != 0){
				StartCoroutine(DownloadCard(AssetBundleResourceManager.getCardPath(allCharaIdList[downloadCount-1]),AssetBundleResourceManager.getCardVersion(allCharaIdList[downloadCount-1])));
			}else{
				if(downloadCount>0){
					downloadCount--;
					GameObject.Find("LoadingProgressBar").GetComponent<LoadingManager>().incrementSliderValue();
					setDownload();
				}
			}
		}
	}
	//背景画像ダウンロード
	void setSceneDownload(){
		Debug.Log("downloadCount2:"+downloadCount);
		if(downloadCount==0){
			// The BGM stage has one item; DownloadBgm takes it to 0 and the next call starts
			// fadeIn.
			downloadCount = 1;
			setBgmDownload();
		}else{
		// Backgrounds also load from the end, so allSceneIdList[0], the first scene's bg, is left
		// on backScene; setStory never changes it.
		StartCoroutine(DownloadScene(AssetBundleResourceManager.getPath(allSceneIdList[downloadCount-1]),AssetBundleResourceManager.getVersion(allSceneIdList[downloadCount-1])));
		}

	}
	//BGM
	void setBgmDownload(){
		if(downloadCount==0){
			StartCoroutine("fadeIn");
		}else{
		StartCoroutine(DownloadBgm(AssetBundleResourceManager.getPath(80001),AssetBundleResourceManager.getVersion(80001)));
		}
	}
	//セットアップ *************************************************************
	void setStory() {
		Debug.Log("count:"+messageCount);
		GameObject card = GameObject.Find("CharaCard_story");
		StoryScene storyScene = storySceneList[messageCount];
		//立ち絵
		if(currentIdolid != storyScene.idolId){
			currentIdolid = storyScene.idolId;
			

			//抜け殻した感じで画像切り替え
			GameObject.Find("CharaCard_story").GetComponent<UITexture>().enabled = false;
			Debug.Log("storyScene.idolId:"+storyScene.idolId);
			
			if(storyScene.idolId != 0){
				StartCoroutine(DownloadCard(AssetBundleResourceManager.getCardPath(storyScene.idolId),AssetBundleResourceManager.getCardVersion(storyScene.idolId)));
			}else{
				card = GameObject.Find("CharaCard_story");
				card.GetComponent<UITexture>().enabled = false;
			}
		}

		Debug.Log("story id:"+storyScene.id);
		Debug.Log("text:"+storyScene.text);
		
		// Resets the reveal state that Update reads.
		getMessage = storyScene.text;
		messageLength = 0;
		messageLabel.GetComponent<UILabel>().text = string.Empty;
		nextTime = Time.time + delay;
		isScrollMessage = true;
		
		nameLabel.text = storyScene.characterName;
		
		Debug.Log("** storyScene.characterColor"+storyScene.characterColor);
		// Values other than 0, 1 or 2 leave the tint as it was.
		if(storyScene.characterColor==0){
			card.GetComponent<UITexture>().color = Color.white;
		}else if(storyScene.characterColor==1){
			Debug.Log("** black");
			card.GetComponent<UITexture>().color = Color.black;
		}else if(storyScene.characterColor==2){
			card.GetComponent<UITexture>().color = Color.gray;
		}


	}
	
	/// <summary>
	/// Needs standby; a call during a reveal shows the whole line, the next call advances, and
	/// going past the last scene leaves through pushSkip.
	/// </summary>
	void nextMessage() {
		//次のページへ 。吹き出しとキャラ画像切り替え。
		if (standby) {
			//まだ言葉を出している最中なら、全部出す
			if(messageLength < getMessage.Length){
				messageLength = getMessage.Length;
				messageLabel.GetComponent<UILabel>().text = getMessage.Substring(0, messageLength);
			}else{
				messageCount++;

				if (storySceneList.Count <= messageCount) {
					//画面遷移とか
					pushSkip();
				} else {
					setStory();
				}
			}
		}
	}
	/// <summary>
	/// Downloads the card. 立ち絵
	/// </summary>
	/// <returns>The card.</returns>
	/// <param name="url">URL.</param>
	/// <param name="version">Version.</param>
	private IEnumerator DownloadCard(string url,int version){
		
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url,version));
		
		AssetBundle bundle  = AssetBundleManager.getAssetBundle (url,version);
		
		// With no bundle the card keeps its previous state, but the chain still advances below.
		if (bundle) {
			
			Texture2D tex = (Texture2D)bundle.mainAsset;
			
			AssetBundleManager.Unload (url,version,false);
			
			GameObject card = GameObject.Find("CharaCard_story");
			card.GetComponent<UITexture>().mainTexture = tex;
			card.GetComponent<UITexture>().MakePixelPerfect();
			card.GetComponent<UITexture>().enabled = true;
			

		}
		AssetBundleManager.Unload (url,version,false);
		
		// Positive only during the loading chain; card changes during the story stop here.
		if(downloadCount > 0){
			downloadCount--;
			GameObject.Find("LoadingProgressBar").GetComponent<LoadingManager>().incrementSliderValue();
			setDownload();
		}
	}
	
	//背景画像ダウンロード
	private IEnumerator DownloadScene(string url,int version){
		
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url,version));
		
		AssetBundle bundle  = AssetBundleManager.getAssetBundle (url,version);
		
		if (bundle) {
			Texture2D tex = (Texture2D)bundle.mainAsset;
			AssetBundleManager.Unload (url,version,false);
			
			GameObject card = GameObject.Find("backScene");
			
			
			card.GetComponent<UITexture>().mainTexture = tex;
			card.GetComponent<UITexture>().enabled = true;
		}
		AssetBundleManager.Unload (url,version,false);
		
		if(downloadCount > 0){
			downloadCount--;
			GameObject.Find("LoadingProgressBar").GetComponent<LoadingManager>().incrementSliderValue();
			setSceneDownload();
		}
	}
	
	private IEnumerator DownloadBgm(string url,int version){
		
		
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url,version));
		AssetBundle bundle  = AssetBundleManager.getAssetBundle (url,version);
		
		if (bundle) {
			AudioClip bgmClip = (AudioClip)bundle.mainAsset;
			Debug.Log("bgm:"+bgmClip.name);
			
			AudioSource audio = GameObject.Find("SceneManager").GetComponent<AudioSource>();
			audio.clip = bgmClip;
			audio.loop = true;
			audio.Play();
			
			AssetBundleManager.Unload (url,version,false);
		}
		
		if(downloadCount > 0){
			downloadCount--;
			GameObject.Find("LoadingProgressBar").GetComponent<LoadingManager>().incrementSliderValue();
			setBgmDownload();
		}
	}
	
	void pushSkip(){
		GameObject.Find("CommonCamera").GetComponent<Camera>().enabled = true;
		
		GameObject.Find("SceneManager").GetComponent<AudioSource>().clip = null;
		Resources.UnloadUnusedAssets ();
		// Jumped episodes destroy the story's parent object instead of changing scene; otherwise
		// the first scene's triggerType picks the target, 0 for GAME and 1 for MAIN, and any other
		// value leaves the story in place.
		if (DataManager.isJumpEpisode) {
			DataManager.isJumpEpisode = false;
			Destroy(gameObject.transform.parent.gameObject);
		} else {
			//要素によってシーン移行する
			if (storySceneList [0].triggerType == 0) {
				SceneManager.changeScene (SceneManager.GAME);
			} else if (storySceneList [0].triggerType == 1) {
				SceneManager.changeScene (SceneManager.MAIN);
			}
		}
	}
	
	private IEnumerator fadeIn(){
		GameObject.Find("CommonCamera").GetComponent<Camera>().enabled = false;
		GameObject.Find("StoryCamera").GetComponent<Camera>().enabled = true;
		GameObject.Find("LoadingProgressBar").GetComponent<LoadingManager>().endCount = 0;
		GameObject.Find("LoadingProgressBar").GetComponent<LoadingManager>().count = 0;
		loadingManager.transform.GetChild(0).gameObject.SetActive(false);
		Debug.Log("fadein");
		
		float alpha = 1;
		UISprite UISprite = GameObject.Find("BlackBack").GetComponent<UISprite>();
		// 24 steps of 0.04 from alpha 1 end at 0.04 after about 0.36 s, after which the sprite is
		// disabled.
		for(int i=1;i<25;++i){
			yield return new WaitForSeconds(0.015f);
			alpha -= 0.04f;
			UISprite.color = new Color(255,255,255,alpha);
			
		}
		
		standby = true;
		UISprite.enabled = false;
		// Scene 0 is shown only now that standby is set.
		setStory();
	}
}
