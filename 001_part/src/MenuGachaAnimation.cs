/*
 * Plays a card-flurry animation on its own camera. startAnimation resets the scene, switches to
 * gachaCamera and spawns 12 cards 0.25 s apart, each flying in from a random side; whiteOut starts
 * fading in the White object once the fourth card is reached. condition moves from Start to
 * Standby in endAnimation. A pushDisplay tap works only in Standby; it sets End and calls
 * backMain, which restores the menu cameras, asks MenuGachaManager for resultGacha and destroys
 * the cards.
 */
using UnityEngine;
using System.Collections;

public class MenuGachaAnimation : MonoBehaviour {

	public GameObject gachaCamera;
	public AudioClip pageSE;
	public int countAnime;

	public GameObject gachaPersonalItem;

	// Use this for initialization
	void Start () {
		gachaCamera = GameObject.Find("gachaCamera");

	}



		/// <summary>
		/// Start while cards play, Standby while waiting for a tap, End once the result has been
		/// asked for.
		/// </summary>
		public enum ConditionEnum
		{
			Start, Standby, End
		}
		public ConditionEnum condition;

		/// <summary>
		/// Resets the scene: stars off, result label hidden at normal scale, and the loading effect
		/// moved to y = -1000 with its coroutines stopped.
		/// </summary>
		void init()
		{
		condition = ConditionEnum.Start;
			//パラメータの初期化
		    GameObject.Find("Stars").GetComponent<ParticleSystem>().enableEmission = false;
			// ガチャ取得結果表示ラベル初期化
			GameObject goLabel = GameObject.Find("GetLabel");
			goLabel.transform.localScale = new Vector3(1f, 1f, 1f);
			goLabel.GetComponent<UILabel>().enabled = false;
			countAnime = 0;
			//エフェクトを消す
			GameObject loading_fx = GameObject.Find("loading_fx");
			loading_fx.transform.localPosition = new Vector3(0 , -1000, 0);
		    loading_fx.GetComponent<EffectManager>().StopAllCoroutines();
		}


    void pushDisplay(){
		Debug.Log("push");

		// Taps before Standby are ignored, and End is set first so that a second tap does nothing.
		if (condition == ConditionEnum.Standby) {
			condition = ConditionEnum.End;//=2
			backMain();
		}

	}

	private IEnumerator startAnimation(int effectNo)
	{
		init();

		switchCamera(true);


		// 参照
		GameObject uigrid = this.gameObject.transform.FindChild("CharaCardList2").gameObject;

		foreach(Transform child in uigrid.transform)
		{
			Destroy(child.gameObject);
		}
		
		// Frees assets left unused by the destroyed cards.
		Resources.UnloadUnusedAssets();

		int page= 0;
		int random = 0;
		int profilePage = 0;
		for (int i = 0; i < 12; i++)
		{

			// whiteOut runs as its own coroutine, so its 1.2 s wait overlaps the spawning: it
			// starts at about 0.75 s, and the fade begins at about 1.95 s.
			if(i == 3){
				StartCoroutine("whiteOut");
			}


			GameObject parsonPrefab = Instantiate(gachaPersonalItem) as GameObject;
			parsonPrefab.transform.parent = uigrid.transform;
			parsonPrefab.transform.localScale = new Vector3(1,1,1);
			Transform label = parsonPrefab.transform.FindChild("back");
			profilePage++;
			// Cycles 1 to 5, so the profiles run profile_001 to profile_005 and then start again.
			if (profilePage > 5)profilePage = 1;

			label.FindChild("backProfile").GetComponent<UISprite>().spriteName = "profile_" + profilePage.ToString("000");
			label.FindChild("backProfile").GetComponent<UISprite>().enabled = true;

			// Random.Range(1, 6) gives 1 to 5, so random > 4 is a 1 in 5 chance; at most three
			// cards get page_002, and card 10 is forced if none has one yet.
			if(effectNo == 2){//青青パステル
				
				random = Random.Range(1, 6);
				if( i == 10 && page == 0){
					label.FindChild("backSprite").GetComponent<UISprite>().spriteName = "page_002";
					page++;
				} else if(random > 4 && page < 3 ){
					page++;
					label.FindChild("backSprite").GetComponent<UISprite>().spriteName = "page_002";
				}

			}else if(effectNo == 3){
				// Cards after index 5 take page_002 while fewer than three have it, and random
				// hits add more, up to eight in total.
				random = Random.Range(1, 6);
				if(i > 5 && page < 3 ){
					label.FindChild("backSprite").GetComponent<UISprite>().spriteName = "page_002";
					page++;
				} else if(random > 4 && page < 8 ){
					page++;
					label.FindChild("backSprite").GetComponent<UISprite>().spriteName = "page_002";
				}


			}else if(effectNo == 4){//運営情熱
				random = Random.Range(1, 6);
				if(i > 5 && page < 3 ){
					label.FindChild("backSprite").GetComponent<UISprite>().spriteName = "page_002";
					page++;
				} else if(random > 4 && page < 8 ){
					page++;
					label.FindChild("backSprite").GetComponent<UISprite>().spriteName = "page_002";
				}
			}

			//　カードが左右ランダムで飛んでくる
			random = Random.Range(1, 6);
			// A roll of 4 or 5 (2 in 5) brings the card in from the left at -1000, tilted 0 to -15
			// degrees; otherwise it comes from the right.
			if(random > 3){
				parsonPrefab.transform.localPosition = new Vector3( -1000 , 0, 0);
				parsonPrefab.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-15,0));
			}else{
				parsonPrefab.transform.localPosition = new Vector3( 1000 , 0, 0);
				parsonPrefab.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0,15));
			}
			
			// Each card lands within 15 units of the centre in 0.5 s.
			iTween.MoveTo( parsonPrefab , 
			              iTween.Hash("x", Random.Range(-15,15) , "y", Random.Range(-15,15), "time", 0.5f , "islocal" , true , "easetype" , iTween.EaseType.easeOutCubic));
			
			NGUITools.PlaySound(pageSE, DataManager.SE_VOLUME);
			
			yield return new WaitForSeconds(0.25f);
		}//for

		
	}//startAnime


	private IEnumerator whiteOut(){
		yield return new WaitForSeconds(0.6f);
		yield return new WaitForSeconds(0.6f);
		
		GameObject.Find("Stars").GetComponent<ParticleSystem>().enableEmission = true;
		// Drives a value from 0 to 1 over 1 s, calling UpdateHandler and onComplete on White.
		iTween.ValueTo( GameObject.Find("White") , 
		               iTween.Hash("from",0, "to",1, "time",1f,"onupdate", "UpdateHandler","oncomplete", "onComplete"));
	}

		/// <summary>
		/// Only this sets Standby, which pushDisplay needs before it will move on to the result.
		/// </summary>
		private void endAnimation()
		{
		//結果画面表示待機
			condition = ConditionEnum.Standby;//=1
			
		}
		// ガチャ演出が終わった際呼ばれるメソッド
		private void backMain()
		{
			GameObject.Find("Stars").GetComponent<ParticleSystem>().enableEmission = false;

			switchCamera(false);

			GameObject.Find("MenuGachaManager").SendMessage("resultGacha");

			GameObject uigrid = this.gameObject.transform.FindChild("CharaCardList2").gameObject;
			
			foreach(Transform child in uigrid.transform)
			{
				Destroy(child.gameObject);
			}
			
			Resources.UnloadUnusedAssets();
		}
	//カメラのON OFFスイッチ
		private void switchCamera(bool value)
		{
			// Only one view is active at a time: gachaCamera alone, or the three menu cameras.
			GameObject.Find("gachaCamera").GetComponent<Camera>().enabled = value;
			GameObject.Find("Camera").GetComponent<Camera>().enabled = !value;
			GameObject.Find("CommonCamera").GetComponent<Camera>().enabled = !value;
			GameObject.Find("MenuCamera").GetComponent<Camera>().enabled = !value;
		}






}
