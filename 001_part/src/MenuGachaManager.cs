/*
 * Drives the scout menu. setgachaItem turns a GachaResponse into grid items, each showing a price,
 * the owned balance and a multi-pull button capped at 10 and by free idol slots. It then loads
 * each offer's image one after another before sliding the menu in. A button press opens a yes/no
 * dialog through NaviManager; confirming sends buyGacha to this GameObject with an int array.
 * onGachaResult refreshes the items and starts the effect, and resultGacha then shows one idol
 * directly or a grid of several. responce holds the latest response, gachaImageCount drives the
 * image chain, and isPlayingGacha blocks repeated sends until a result arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using System.Globalization;

/// <summary>
/// Several private methods here are reached only by name, through SendMessage, StartCoroutine
/// strings or NaviManager callbacks such as "yesGachaNomal", so renaming them silently cuts those
/// calls.
/// </summary>
public class MenuGachaManager : MonoBehaviour {

	//ウィンドウgameobject
	public GameObject gachaWindow;
	public GameObject selectGachaWindow;
	public GameObject topWindow;
	public GameObject resultWindow;
	
	//現在のメニューのウィンドウ
	private GameObject nowMenuWindow;
	
	//アイテム
	public GameObject gachaItem;
	
	/// <summary>
	/// True while topWindow is the current window and false while resultWindow is; tweenMenuOut
	/// passes it on to MenuManager.
	/// </summary>
	private bool isMenuList;
	private MenuManager menuManager;
	
	/// <summary>
	/// Set by the Push handlers from the pressed item's GachaStatus and read by the matching yes
	/// handler after the dialog closes.
	/// </summary>
	private idol.entity.Gacha selectGacha;
	/// <summary>
	/// Number of pulls for the continuous request, copied from GachaStatus.count when the multi
	/// button is pressed.
	/// </summary>
	private int selectGachaCount;
	
	/// <summary>
	/// Overwritten both by the initial list in setgachaItem and by each purchase result in
	/// onGachaResult, so the image chain, banners and result screens read whichever came last.
	/// </summary>
	private idol.response.gacha.GachaResponse responce;
	
	public GameObject idolItem;
	/// <summary>
	/// Raised just before buyGacha is sent and lowered on a local balance failure or when
	/// onGachaResult runs, so a second confirm in between does nothing.
	/// </summary>
	public bool isPlayingGacha = false;
	/// <summary>
	/// Scratch value recomputed for each item in turn; its final value after a loop belongs to the
	/// last item only.
	/// </summary>
	private int gachaCount;
	/// <summary>
	/// Index into responce.gachaList for the sequential image loader; it also selects the item
	/// named "GachaItem" plus that index.
	/// </summary>
	private int gachaImageCount = 0;
	
	public GameObject bannerItem;

	float timer;
	Transform panel;
	/// <summary>
	/// Banner panel x, captured at Start, on press and after each banner tween.
	/// </summary>
	float panel_memory_x;
	UISprite rightArrow,leftArrow;
	
	/// <summary>
	/// Grid holding the scout items; Update reads its parent's x to decide which scroll arrows to
	/// show.
	/// </summary>
	GameObject uigrid;

	/// <summary>
	/// Runs before Start, so nowMenuWindow and isMenuList already describe the top window before
	/// any tween or push.
	/// </summary>
	void Awake () {
		SceneManager.isPlaying = false;
		
		isPlayingGacha = false;
		nowMenuWindow = topWindow;
		isMenuList = true;
		uigrid	= GameObject.Find("Top").transform.FindChild("Etc").FindChild("Menu").FindChild("UIGrid").gameObject;

	}

	// Use this for initialization
	void Start () {
		// menuManager stays null when no MenuManager object exists; onGachaResult, resultGacha,
		// updateGachaItem and the tween methods use it unchecked, so those paths need it in the
		// scene.
		if(GameObject.Find("MenuManager")!=null){
			menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
		}
		
		// Resets the image chain so the first image loaded is for gachaList[0].
		gachaImageCount = 0;
		panel = GameObject.Find ("Top").transform.FindChild ("Title").transform.FindChild ("UIPanel_banner");
		rightArrow = GameObject.Find("sprite_right_gacha").GetComponent<UISprite> ();
		leftArrow = GameObject.Find("sprite_left_gacha").GetComponent<UISprite> ();
		panel_memory_x = panel.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () {

		// Each page is 640 wide, and the right arrow hides once the grid has scrolled within 100
		// of the last page; with 3 items the limit is -640*2+100 = -1180, so x = -1200 hides it.
		if (uigrid.transform.parent.localPosition.x <= -640 * (uigrid.transform.childCount - 1) + 100) {
			rightArrow.enabled = false;
		} else {
			rightArrow.enabled = true;
		}
		// The left arrow hides while the grid is within 100 of the first page, that is, x above
		// -100.
		if (uigrid.transform.parent.localPosition.x > -100) {
			leftArrow.enabled = false;
		} else {
			leftArrow.enabled = true;
		}
	}
	//スカウト演出
	IEnumerator actionGachaAnimation(){
		// The half-second wait lets the top window's 0.2 s slide-out in onGachaResult finish
		// before the movie starts with the response's effect number.
		yield return new WaitForSeconds(0.5f);
		GameObject.Find ("Movie").SendMessage("startAnimation",responce.effectNo);
	}
	/// <summary>
	/// Slides from whatever window is current back to the top and records that state for later
	/// tweens.
	/// </summary>
	private void PushTop(){
		SceneManager.slideWindow (nowMenuWindow, topWindow);
		isMenuList = true;
		nowMenuWindow = topWindow;
	}
	
	//ガチャデータを受け取りガチャアイテムを設置
	private void setgachaItem(idol.response.gacha.GachaResponse gachaResponce){
		// On failure only an error dialog is shown and the grid is left as it was.
		if(gachaResponce.success){
			responce = gachaResponce;
			// Needs at least one offer, because setGachaImage reads gachaList[0]; it finds items
			// by name only after its download has been awaited, by which time this loop has named
			// them.
			setGachaImage();
			// Counts only items that were found or created, so the "GachaItem" names follow
			// gachaList indices only while every offer gets an item.
			int c = 0;
			foreach(idol.entity.Gacha gacha in gachaResponce.gachaList) {
				//通常スカウト
				GameObject gachaPrefab = null;
				// Type 0 reuses an object already in the scene instead of a new instance; once it
				// is renamed to GachaItemN, a later type-0 offer finds nothing and is skipped
				// without taking a number.
				if(gacha.type == 0){
					gachaPrefab = GameObject.Find("GachaItem_nomal");
				}else{
					//他のスカウトは用意されたプレハブから作る
					gachaPrefab = Instantiate(gachaItem) as GameObject;
					// Positions and scales are reset after parenting so the UIGrid reposition
					// alone decides the layout.
					gachaPrefab.transform.parent = uigrid.transform;
					gachaPrefab.transform.localPosition = new Vector3(0,0,0);
					gachaPrefab.transform.localScale = new Vector3(1,1,1);
				}
				if(gachaPrefab){
					Debug.Log("***********i:"+c+" g:"+gacha.type);
					//スカウトのNoを割り振り
					gachaPrefab.name = "GachaItem"+c;
					c++;
					//取得PPと所有PPを表示
					if(gacha.friendPointPrice >0){
						gachaPrefab.transform.FindChild("Label_value_1").gameObject.GetComponent<UILabel>().text = "x "+gacha.friendPointPrice+" / "+DataManager.myUser.friendPoint;
						gachaPrefab.transform.FindChild("Mark_1").gameObject.GetComponent<UISprite>().spriteName = "friend";
					}
					//取得GOLDと所有GOLDを表示
					if(gacha.goldPrice >0){
						gachaPrefab.transform.FindChild("Label_value_1").gameObject.GetComponent<UILabel>().text = "x "+gacha.goldPrice+" / "+DataManager.myUser.gold;
						gachaPrefab.transform.FindChild("Mark_1").gameObject.GetComponent<UISprite>().spriteName = "candy";
					}
					//取得アイテムを表示
					if(gacha.itemPriceNumber >0){
						int userItemNo = DataManager.getUserItemData(gacha.itemPriceId).quantity;
						
						gachaPrefab.transform.FindChild("Label_value_1").gameObject.GetComponent<UILabel>().text = "x "+gacha.itemPriceNumber+" / "+userItemNo;
						// The atlas is chosen per item id, and the sprite name pads the id to five
						// digits: id 12 gives "item_00012".
						gachaPrefab.transform.FindChild("Mark_1").gameObject.GetComponent<UISprite>().atlas = GameObject.Find ("AtlasManager").GetComponent<AtlasManager>().setItemAtlas(gacha.itemPriceId);
						gachaPrefab.transform.FindChild("Mark_1").gameObject.GetComponent<UISprite>().spriteName = "item_"+gacha.itemPriceId.ToString().PadLeft(5,'0');
						Debug.Log("gacha.itemPriceId:"+gacha.itemPriceId);
					}
					// MakePixelPerfect sizes the mark to its sprite. Because c was already
					// incremented, c == 1 means the first item, and every later item's mark is
					// shrunk to 40%.
					gachaPrefab.transform.FindChild("Mark_1").gameObject.GetComponent<UISprite>().MakePixelPerfect();
					if(c != 1){
						gachaPrefab.transform.FindChild("Mark_1").localScale = gachaPrefab.transform.FindChild("Mark_1").localScale * 0.4f;
					}



					//取得確率と取得数を表示
					gachaPrefab.transform.FindChild("Label_item").gameObject.GetComponent<UILabel>().text = "Item:"+gacha.itemPriceNumber;
					//有効期限を表示
					CultureInfo culture = new CultureInfo("ja-JP");
					// End dates before 2001 are shown as having no expiry; others use the long
					// date pattern "D" in ja-JP.
					if(gacha.endDate.Year <2001){
						gachaPrefab.transform.FindChild("Label_date").gameObject.GetComponent<UILabel>().text = "期限なし";
					}else{
						gachaPrefab.transform.FindChild("Label_date").gameObject.GetComponent<UILabel>().text = "有効期限 "+gacha.endDate.ToString("D",culture);
					}
					
					//持ち枠を引いて残りのアイドル枠を計算
					//計算は持っていたら残りをPPかごーるどで割る
					gachaCount = DataManager.myUser.maxIdolSize - DataManager.userIdolMap.Count;
					if(gacha.friendPointPrice>0){
						if(gachaCount > DataManager.myUser.friendPoint/gacha.friendPointPrice){
							gachaCount = DataManager.myUser.friendPoint/gacha.friendPointPrice;
						}
					}else if(gacha.goldPrice>0){
						if(gachaCount > DataManager.myUser.gold/gacha.goldPrice){
							gachaCount = DataManager.myUser.gold/gacha.goldPrice;
						}
					}else if(gacha.itemPriceNumber>0){
						if(gachaCount > DataManager.getUserItemData(gacha.itemPriceId).quantity/gacha.itemPriceNumber){
							gachaCount = DataManager.getUserItemData(gacha.itemPriceId).quantity/gacha.itemPriceNumber;
						}
					}
					// Buttons are switched back on first so a reused item starts from a known
					// state before the rules below apply.
					gachaPrefab.transform.FindChild("Button_10").gameObject.SetActive(true);
					gachaPrefab.transform.FindChild("Button_nomal").GetComponent<UIButton>().isEnabled = true;
					// The multi-pull count is capped at 10. A count below 2, including a negative
					// one when idols exceed the slot limit, disables the button and restores its
					// fixed caption.
					if(gachaCount >10){
						gachaCount =10;
					}
					if(gachaCount < 2){
						//1以下10連続ボタンは押せない
						gachaPrefab.transform.FindChild("Button_10").GetComponent<UIButton>().isEnabled = false;
						gachaPrefab.transform.FindChild("Button_10").GetComponentInChildren<UILabel>().text = "10連続";
					}else{
						//10連続ボタン有効
						gachaPrefab.transform.FindChild("Button_10").GetComponent<UIButton>().isEnabled = true;
						gachaPrefab.transform.FindChild("Button_10").GetComponentInChildren<UILabel>().text = gachaCount +"連続";
					}
					// GachaStatus carries the offer and count to the Push handlers, which read it
					// from the pressed button's parent, so the buttons must stay direct children
					// of the item.
					gachaPrefab.GetComponent<GachaStatus>().gacha = gacha;
					gachaPrefab.GetComponent<GachaStatus>().count = gachaCount;
					//ボタン登録
					gachaPrefab.transform.FindChild("Button_nomal").GetComponent<UIButtonMessage>().target = gameObject;
					gachaPrefab.transform.FindChild("Button_10").GetComponent<UIButtonMessage>().target = gameObject;

					// rePositonList waits one frame before asking the grid to reposition, so each
					// new child is laid out after it has been parented.
					StartCoroutine("rePositonList",uigrid);
					//スカウト単体のみのもの
					if(gacha.allowSeveral == false){
						gachaPrefab.transform.FindChild("Button_10").gameObject.SetActive(false);
					}
				}

			}
			StartCoroutine("rePositonList",uigrid);
		}else{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
		}

	}
	/// <summary>
	/// The resource key is the offer id plus 60000, so offer 15 looks up 60015. With no entry, the
	/// chain skips that offer and moves on.
	/// </summary>
	private void setGachaImage(){
		if(DataManager.masterResourceMap.ContainsKey(responce.gachaList[gachaImageCount].id+60000)){
			string path = DataManager.masterResourceMap[responce.gachaList[gachaImageCount].id+60000].resourcePath;
			int version = DataManager.masterResourceMap[responce.gachaList[gachaImageCount].id+60000].masterVersion;
			// Only one download runs at a time; DownloadGachaImage advances gachaImageCount and
			// calls back here for the next offer.
			StartCoroutine(DownloadGachaImage(DataManager.AssetbundleBaseURL+path,version));					
			Debug.Log("gacha URL:"+DataManager.AssetbundleBaseURL+path);
		}else{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("スカウト画像が登録されていません");
			// The chain goes on to the next offer, as after a bundle that failed to load.
			gachaImageCount ++;
			if (gachaImageCount < responce.gachaList.Count) {
				setGachaImage ();
			} else {
				tweenMenuIn();
			}
		}

	}
	
	/// <summary>
	/// Waits for the bundle, puts its main asset on the matching item's texture and unloads the
	/// bundle with false. It then continues the chain, or ends it by tweening the menu in.
	/// </summary>
	IEnumerator DownloadGachaImage(string url,int version){
		
		yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url,version));
		AssetBundle bundle = AssetBundleManager.getAssetBundle (url,version);
		if (bundle) {
			// An offer without a grid item, such as a skipped second type-0 offer, just has its
			// image dropped.
			if (GameObject.Find ("GachaItem" + gachaImageCount)) {
				GameObject.Find ("GachaItem" + gachaImageCount).transform.FindChild ("texture").gameObject.GetComponent<UITexture> ().mainTexture = (Texture2D)bundle.mainAsset;
			}
			AssetBundleManager.Unload (url,version,false);
		}
		
		gachaImageCount ++;
		if (gachaImageCount < responce.gachaList.Count) {
			setGachaImage ();
		} else {
			tweenMenuIn();
			//チュートリアル中ならＯＫ出す
			if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2800 || PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2700 || PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2600){
				GameObject.Find("SceneManager").SendMessage("startTutorial");
				Transform gacha = GameObject.Find ("GachaItem0").transform;
				unSetGacha(gacha);
			}
		}
	}
	/// <summary>
	/// Disables both pull buttons and tints the item gray; updateGachaItem later re-enables
	/// Button_nomal on every item.
	/// </summary>
	private void unSetGacha(Transform gacha){
		gacha.FindChild ("Button_10").GetComponent<UIButton> ().isEnabled = false;
		gacha.FindChild ("Button_nomal").GetComponent<UIButton> ().isEnabled = false;
		gacha.FindChild ("texture").GetComponent<UITexture>().color = Color.gray;
		gacha.FindChild ("sprite_frame").GetComponent<UISprite>().color = Color.gray;
		gacha.FindChild ("Mark_1").GetComponent<UISprite>().color = Color.gray;
		
	}

	/// <summary>
	/// obj is the pressed button, and its parent holds GachaStatus. A dialog opens for the first
	/// positive price type only; with no positive price nothing happens.
	/// </summary>
	private void PushGachaNomal(GameObject obj){
		//親に渡されてくるボタンから親のGachaステータスを見てガチャのタイプを送る
		selectGacha = obj.transform.parent.gameObject.GetComponent<GachaStatus>().gacha;
			//PPで満たす場合
		if(selectGacha.friendPointPrice >0){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviYesNoWindow("スカウトを実行しますか？\n消費フレンドポイント "+selectGacha.friendPointPrice +"P\n現在の値 "+DataManager.myUser.friendPoint+"P",gameObject,"yesGachaNomal",string.Empty);
			return;
		}
		
		//GOLDぼ場合
		if(selectGacha.goldPrice > 0){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviYesNoWindow("スカウトを実行しますか？\n消費アイドロップ "+selectGacha.goldPrice+"個\n現在の値 "+DataManager.myUser.gold+"個",gameObject,"yesGachaNomal",string.Empty);
			return;
		}
		if(selectGacha.itemPriceNumber > 0){
			int itemCount = DataManager.getUserItemData(selectGacha.itemPriceId).quantity;
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviYesNoWindow("スカウトを実行しますか？\n消費"+DataManager.getItemData(selectGacha.itemPriceId).name+" "+selectGacha.itemPriceNumber +"枚 \n現在の値 "+itemCount+"個",gameObject,"yesGachaNomal",string.Empty);
			return;
		}

	
	}
	
	/// <summary>
	/// The dialog is closed before the double-press check, so a repeat confirm still dismisses it.
	/// </summary>
	private void yesGachaNomal(){
		//メッセージウィンドウ削除
		SceneManager.slideWindow(GameObject.Find("NaviManager"),null);
		
		//二回押し禁止
		if(!isPlayingGacha){
			Debug.Log("gacha play");
			isPlayingGacha = true;
			// Array order is id, count, itemPriceId, itemPriceNumber, goldPrice, friendPointPrice,
			// and the buyGacha receiver has to read the same order.
			var json_data = new int[]{selectGacha.id,1,selectGacha.itemPriceId,selectGacha.itemPriceNumber,selectGacha.goldPrice,selectGacha.friendPointPrice};
			Debug.Log("selectGacha.goldPrice:"+selectGacha.goldPrice);
			Debug.Log("DataManager.myUser.gold:"+DataManager.myUser.gold);
			// Only friend points and gold are compared here; an item shortage comes back as
			// donotHasCost in onGachaResult.
			if(selectGacha.friendPointPrice > DataManager.myUser.friendPoint){
				//フレンドポイントが不足
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("フレンドポイントが足りません");
				// Lowering the flag again lets the player retry after topping up.
				isPlayingGacha = false;
			}else if(selectGacha.goldPrice > DataManager.myUser.gold){
				//ゴールドが不足
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("アイドロップが足りません");
				isPlayingGacha = false;
			}else{
				//リクエスト送出
				SendMessage ("buyGacha",json_data);
			}
		}
	}
	
	
	/// <summary>
	/// The dialog shows unit price times the stored count: 3 pulls at 100 P shows 300 P.
	/// </summary>
	private void PushGachaContinuous(GameObject obj){
		//親に渡されてくるボタンから親のGachaステータスを見てガチャのタイプを送る
		selectGacha = obj.transform.parent.gameObject.GetComponent<GachaStatus>().gacha;
		//スカウトの連続数も渡す
		selectGachaCount = obj.transform.parent.gameObject.GetComponent<GachaStatus>().count;
		
		//PPで満たす場合
		if(selectGacha.friendPointPrice >0){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviYesNoWindow("スカウトを実行しますか？\n消費フレンドポイント "+selectGacha.friendPointPrice*selectGachaCount+"P\n現在の値 "+DataManager.myUser.friendPoint+"P",gameObject,"yesGachaContinuous",string.Empty);
			return;
		}
		
		//GOLDぼ場合
		if(selectGacha.goldPrice >0){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviYesNoWindow("スカウトを実行しますか？\n消費アイドロップ "+selectGacha.goldPrice*selectGachaCount+"個\n現在の値 "+DataManager.myUser.gold+"個",gameObject,"yesGachaContinuous",string.Empty);
			return;			
		}
		if(selectGacha.itemPriceNumber > 0){
			int itemCount = DataManager.getUserItemData(selectGacha.itemPriceId).quantity;
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviYesNoWindow("スカウトを実行しますか？\n消費"+DataManager.getItemData(selectGacha.itemPriceId).name+" "+selectGacha.itemPriceNumber*selectGachaCount +"枚 \n現在の値 "+itemCount+"個",gameObject,"yesGachaContinuous",string.Empty);
			return;
		}

	}
	
	private void yesGachaContinuous(){
		//メッセージウィンドウ削除
		SceneManager.slideWindow(GameObject.Find("NaviManager"),null);
		//二回押し禁止
		if(!isPlayingGacha){
			isPlayingGacha = true;
			// Same layout as the single request, with selectGachaCount in place of 1.
			var json_data = new int[]{selectGacha.id,selectGachaCount,selectGacha.itemPriceId,selectGacha.itemPriceNumber,selectGacha.goldPrice,selectGacha.friendPointPrice};
			
			if(selectGacha.friendPointPrice > DataManager.myUser.friendPoint){
				//フレンドポイントが不足
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("フレンドポイントが足りません");
				isPlayingGacha = false;
			}else if(selectGacha.goldPrice > DataManager.myUser.gold){
				//ゴールドが不足
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("アイドロップが足りません");
				isPlayingGacha = false;
			}else{
				//リクエスト送出
				SendMessage ("buyGacha",json_data);
			}
			
		}
	}
	//スカウトリザルト受信
	private void onGachaResult(idol.response.gacha.GachaResponse gachaResponce){
				// Cleared before anything else, so every outcome reopens the buttons for input.
				isPlayingGacha = false;
		GameObject.Find ("TutorialArrow").GetComponent<UISprite> ().enabled = false;
				if(gachaResponce.success){
			// Moving story 2750 to 2800 lets resultGacha and the image loader apply their
			// tutorial-only graying.
			if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2750){
				PlayerPrefs.SetInt(PlayerPrefsManager.STORY,2800);
			}
			responce = gachaResponce;
			// Relabels the items with the new balances and counts before the effect hides the
			// menu.
			updateGachaItem();
			
			//画像の差し込み・・・TOPに帰して後ろから演出読み込みを開始して差し込み
			GameObject.Find("White").GetComponent<WhiteOutGacha>().init();
				// Reads userIdolList[0] without a check, so a successful response must contain at
				// least one idol.
				GameObject.Find("White").GetComponent<WhiteOutGacha>().userIdol = responce.userIdolList[0];
				GameObject.Find("White").GetComponent<WhiteOutGacha>().userIdolList = responce.userIdolList;
			GameObject.Find("White").GetComponent<WhiteOutGacha>().loadChara();
			
			// The top window slides off to x -3000 and the menu buttons stay off until resultGacha
			// sends true.
			iTween.MoveTo(topWindow,iTween.Hash("x",-3000,"time",0.2f,"islocal",true,"easetype",iTween.EaseType.easeOutCubic));
			menuManager.SendMessage("SwitchMenuButton",false);
			//演出開始
			StartCoroutine("actionGachaAnimation");
		}else if(gachaResponce.maxInventorySize){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("所属アイドル数が一杯です");
		}else if(gachaResponce.notEnoughStoryNo){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("ゲーム進行度が足りません");
		}else if(gachaResponce.alreadyBuy){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("すでに実行済みです");
		}else if(gachaResponce.invalidAllowSeveral){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("複数回不可のスカウトです");
		}else if(gachaResponce.donotHasCost){
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("必要なアイテムが足りません");
		}else{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
		}
	}
	
	//リザルトに切り替え
	private void resultGacha(){
		// Turns the menu buttons back on after the effect.
		menuManager.SendMessage("SwitchMenuButton",true);
		// This runs after updateGachaItem has re-enabled every Button_nomal, so disabling the
		// second offer here holds through the tutorial step.
		if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2800){
			Transform gacha = GameObject.Find ("GachaItem1").transform;
			gacha.FindChild ("Button_nomal").GetComponent<UIButton> ().isEnabled = false;
				gacha.FindChild ("texture").GetComponent<UITexture>().color = Color.gray;
				gacha.FindChild ("sprite_frame").GetComponent<UISprite>().color = Color.gray;
				gacha.FindChild ("Background_kigen").GetComponent<UISprite>().color = Color.gray;
				gacha.FindChild ("Mark_1").GetComponent<UISprite>().color = Color.gray;
		}
		// A single idol skips the result grid and goes straight to the top window and its detail
		// view; more than one fills resultWindow.
		if(responce.userIdolList.Count==1){
			PushTop();
			
			SceneManager.viewIdolData(responce.userIdolList[0]);
		}else{
			SceneManager.slideWindow(null,resultWindow);
			nowMenuWindow = resultWindow;
			isMenuList = false;
			//複数の取得IDをだす
			StartCoroutine("setIdolItem");
			
		}
		//チュートリアル中ならキャラクターを見に行く方法を表示
		if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2800){
			GameObject.Find("SceneManager").GetComponent<TutorialManager>().setArrow(-225,305,0);
		}
		
		
	}
	//所属アイドルアイテムをセット ionum演出付き
	IEnumerator setIdolItem(){
			AtlasManager atlas = GameObject.Find ("AtlasManager").GetComponent<AtlasManager> ();
		int c = 0;
		GameObject uigridResult = GameObject.Find("Result").transform.FindChild("Menu").transform.FindChild("UIGrid").gameObject;
		foreach(Transform child in uigridResult.transform){
			Destroy(child.gameObject);
		}
			//取得したリストから取得したアイドルを表示する。
			if(responce.userIdolList!=null){
				foreach (idol.entity.UserIdol useridol in responce.userIdolList) {
					//all idolListからNoをキーにアイドルを取得
					//アイドルがnullでない
					idol.entity.Idol indolData = DataManager.getIdolData(useridol.idolId);
					if (indolData !=null) {

						Debug.Log ("userNo.:" + useridol.id +" /name:" + indolData.name + " /selected:" + useridol.selected);
						//アイドルボードアイテムを作る
						GameObject idolPrefab = Instantiate (idolItem) as GameObject;
						idolPrefab.transform.parent = uigridResult.transform;
						idolPrefab.transform.localPosition = new Vector3 (0, 0, 0);
						idolPrefab.transform.localScale = new Vector3(1,1,1);

						//IDを持たせる
						idolPrefab.GetComponent<IdolStatus>().userIdol = useridol;
						//リスト削除モード確認用
						idolPrefab.GetComponent<teamPosition> ().list_id = c;
						idolPrefab.GetComponent<teamPosition> ().isRemove = false;

						idolPrefab.GetComponent<UIButtonMessage>().target = gameObject;
						//ステータス
						idolPrefab.transform.GetChild(0).FindChild("Sprite_chara").gameObject.GetComponentInChildren<UISprite>().atlas = atlas.setAtlas(indolData.atlasNo);
						// The icon sprite pads the idol id to eight digits: 123 gives
						// "icon_00000123".
						idolPrefab.transform.GetChild(0).FindChild("Sprite_chara").gameObject.GetComponent<UISprite>().spriteName = "icon_"+indolData.id.ToString().PadLeft(8,'0');
						idolPrefab.transform.GetChild(0).FindChild("Sprite_frame").gameObject.GetComponent<UISprite>().spriteName = atlas.serElementFrameName(indolData.getElementLabel());
						
						idolPrefab.transform.GetChild(0).FindChild("Sprite_frame_back").gameObject.GetComponent<UISprite>().spriteName = atlas.serElementFrameName(indolData.getElementLabel())+"_back";
						idolPrefab.transform.GetChild(0).FindChild("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star"+indolData.rare;
						// The star sprite is stretched by rarity: rare 3 gives 60 by 20.
						idolPrefab.transform.GetChild(0).FindChild("Sprite_rare").transform.localScale = new Vector3(indolData.rare*20,20,1);
						idolPrefab.transform.GetChild(0).FindChild("Label_lv").GetComponent<UILabel>().text = "LV "+useridol.lv;



						if(responce.newIdolIdList.Contains(indolData.id)){
							idolPrefab.transform.GetChild(0).FindChild("Sprite_new").GetComponent<UISprite>().enabled = true;
						}
						
						//UIGridのポジション更新
						idolPrefab.GetComponent<BoxCollider> ().enabled = false;
						
						idolPrefab.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
						iTween.ScaleTo (idolPrefab, iTween.Hash ("x", 1, "y", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
						c++;
					}
					// The reposition and the 0.25 s wait run for every entry, including idols
					// skipped for missing data.
					StartCoroutine ("rePositonList", uigridResult);
					yield return new WaitForSeconds (0.25f);				
				}
				StartCoroutine("rePositonList",uigridResult);
			}
		
		//イベント無効解除
		foreach(Transform child in uigridResult.transform){
			child.GetComponent<BoxCollider>().enabled = true;
		}

	}

	//一つだけ取ったときは演出なしでトップに飛ばす
	public void reloadTop(){
		// Asks MenuManager to run its pushGacha handler by name.
		GameObject.Find("MenuManager").SendMessage("pushGacha");
	}
	//取得アイドルを選択したときパネルへ
	private void selectIdolItem(GameObject selectIdolObj){
		// The clicked object must carry IdolStatus, which setIdolItem assigns to each board item.
		SceneManager.viewIdolData(selectIdolObj.GetComponent<IdolStatus>().userIdol);
	}
	//バナー二用意された場所とidを使ってバナーを表示させる
	IEnumerator bannerLoad(){
		//eventList 落としてきたバナー処理とidも同時に取得 
		int c = 0;
		foreach(idol.entity.Event eventItem in DataManager.eventList){
			bool check = false;
			foreach(idol.entity.Gacha gachaItem in responce.gachaList){
				// There is no break, so duplicate offer ids still yield one banner per event.
				if(gachaItem.id == eventItem.id){
					check = true;
				}
			}
			
			if(check){
				WWW www = new WWW(DataManager.getResUrl()+"/web/img/event/banner/"+eventItem.id.ToString().PadLeft(5,'0')+".jpg");
				Debug.Log("url:"+DataManager.getResUrl()+"/web/img/event/banner/"+eventItem.id.ToString().PadLeft(5,'0'));
				yield return www;
				Debug.Log("load banner");
				//bannerの配置
				GameObject uigrid = GameObject.Find("Top").transform.FindChild("Title").transform.FindChild("UIPanel_banner").FindChild("UIGrid").gameObject;
				GameObject bannerPrefab = Instantiate(bannerItem) as GameObject ;
				// The object is named after the event's detailUrl.
				bannerPrefab.name = eventItem.detailUrl;
				bannerPrefab.transform.parent = uigrid.transform;
				bannerPrefab.transform.localPosition = new Vector3(c*360,0,0);
				bannerPrefab.transform.localScale = new Vector3(1,1,1);
				UIButtonMessage[] bt = bannerPrefab.GetComponentsInChildren<UIButtonMessage>();
				foreach(UIButtonMessage btm in bt){
					btm.target = gameObject;
				}
				//画像差し込み
				bannerPrefab.GetComponentInChildren<UITexture>().mainTexture = (Texture)www.texture;
				// Waits a frame so the new child is in place before Reposition runs.
				yield return 0;
				//UIGridのポジション更新
				uigrid.GetComponent<UIGrid>().Reposition();
				c++;
			}
		}
		setGachaImage();
	}
	//リスト再配置
	private IEnumerator rePositonList(GameObject uigrid){
		yield return 0;
		// sorted is turned off so children keep their creation order, and repositionNow asks
		// UIGrid to lay them out.
		uigrid.GetComponent<UIGrid> ().sorted = false;
		uigrid.GetComponent<UIGrid> ().repositionNow = true;
	}

	/// <summary>
	/// Works out the current banner from the panel x at 390 per banner and tweens to the next one,
	/// wrapping at the end. With 3 events, x = 0 gives (-780-0)/390 = -2, so now = 3-2 = 1. At x =
	/// -780, now = 3-0 = 3, which wraps to 0.
	/// </summary>
	void changeBanner(){
		// Banner taps are off during the move; onCompleteTweenBanner turns them back on.
		setBannerColider(false);
		Transform transform = GameObject.Find ("Top").transform.FindChild ("Title").transform.FindChild ("UIPanel_banner").transform;
		int now = 0;
		if (transform.localPosition.x > 0) {
			now = DataManager.eventList.Count -1;
		} else {
			now = Mathf.RoundToInt((((DataManager.eventList.Count - 1) * -390) - transform.localPosition.x)/390) * -1;
		}
		now = DataManager.eventList.Count -now;
		Debug.Log ("count:" + now);
		// Any result at or past the event count wraps to the first banner.
		if (now >= DataManager.eventList.Count) {
			now = 0;
		}
		// The clip window is 390 by 120 and centered on the target banner, so only that banner
		// shows.
		GameObject.Find ("Top").transform.FindChild ("Title").transform.FindChild ("UIPanel_banner").GetComponent<UIPanel> ().clipRange = new Vector4 (now * 390, 0, 390, 120);

		iTween.MoveTo (transform.gameObject, iTween.Hash ("x", -now*390, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic,"oncomplete","onComplete"));
	}

	void setBannerColider(bool value){
		
		// Every banner child must have a BoxCollider in its hierarchy.
		GameObject uigridResult = GameObject.Find("Top").transform.FindChild("Title").transform.FindChild("UIPanel_banner").transform.FindChild("UIGrid").gameObject;
		foreach(Transform child in uigridResult.transform){
			child.GetComponentInChildren<BoxCollider>().enabled = value;
		}
	}
	void onCompleteTweenBanner(){
		// Restores taps and records the resting x as the new reference.
		setBannerColider (true);
		panel_memory_x = panel.localPosition.x;
	}
	void pressBanner(){
		Debug.Log ("press");
		timer = 0;
		panel_memory_x = panel.localPosition.x;
	}


	//ガチャ情報更新
	private void updateGachaItem() {
		
		// GachaItem0 is refreshed first using friend points only, and its multi button also stays
		// off while the story value is below 3400.
		Transform topGachaPrefab = GameObject.Find("GachaItem0").transform;
		idol.entity.Gacha gacha = topGachaPrefab.GetComponent<GachaStatus>().gacha;
		
		topGachaPrefab.FindChild("Label_value_1").gameObject.GetComponent<UILabel>().text = "x "+gacha.friendPointPrice+" / "+DataManager.myUser.friendPoint;
		gachaCount = DataManager.myUser.maxIdolSize - DataManager.userIdolMap.Count;
		Debug.Log("gacha.friendPointPrice:"+gacha.name+":"+gacha.friendPointPrice);
		if(gacha.friendPointPrice>0  ){
			if(gachaCount > DataManager.myUser.friendPoint/gacha.friendPointPrice){
				gachaCount = DataManager.myUser.friendPoint/gacha.friendPointPrice;
			}
		}
		if(gachaCount >10){
			gachaCount =10;
		}
		if(gachaCount < 2 || PlayerPrefs.GetInt(PlayerPrefsManager.STORY) < 3400) {

			GameObject.Find("GachaItem0").transform.FindChild("Button_10").GetComponent<UIButton>().isEnabled = false;
			GameObject.Find("GachaItem0").transform.FindChild("Button_10").GetComponentInChildren<UILabel>().text = "10連続";
			} else {
			GameObject.Find("GachaItem0").transform.FindChild("Button_10").GetComponent<UIButton>().isEnabled = true;
			GameObject.Find("GachaItem0").transform.FindChild("Button_10").GetComponentInChildren<UILabel>().text = gachaCount +"連続";
			}
		topGachaPrefab.GetComponent<GachaStatus>().count = gachaCount;

		// Lets MenuManager refresh its own gacha count display.
		menuManager.SendMessage ("updateMenuGachaCount");
		// Every item under uigrid is relabeled and its multi-pull count recomputed from the new
		// balances, using the same price priority as setgachaItem.
		foreach (Transform gachaPrefab in uigrid.transform) {
			gacha = gachaPrefab.GetComponent<GachaStatus>().gacha;
			Debug.Log("gacha.friendPointPrice:"+gacha.name+":"+gacha.friendPointPrice);
			//取得PPと所有PPを表示
			if(gacha.friendPointPrice >0){
				gachaPrefab.transform.FindChild("Label_value_1").gameObject.GetComponent<UILabel>().text = "x "+gacha.friendPointPrice+" / "+DataManager.myUser.friendPoint;
				gachaPrefab.transform.FindChild("Mark_1").gameObject.GetComponent<UISprite>().spriteName = "friend";
			}
			//取得GOLDと所有GOLDを表示
			if(gacha.goldPrice >0){
				gachaPrefab.transform.FindChild("Label_value_1").gameObject.GetComponent<UILabel>().text = "x "+gacha.goldPrice+" / "+DataManager.myUser.gold;
				gachaPrefab.transform.FindChild("Mark_1").gameObject.GetComponent<UISprite>().spriteName = "candy";
			}
			//アイテム
			if(gacha.itemPriceNumber >0){
				int userItemNo = DataManager.getUserItemData(gacha.itemPriceId).quantity;
				
				gachaPrefab.transform.FindChild("Label_value_1").gameObject.GetComponent<UILabel>().text = "x "+gacha.itemPriceNumber+" / "+userItemNo;
				gachaPrefab.transform.FindChild("Mark_1").gameObject.GetComponent<UISprite>().atlas = GameObject.Find ("AtlasManager").GetComponent<AtlasManager>().setItemAtlas(gacha.itemPriceId);
				gachaPrefab.transform.FindChild("Mark_1").gameObject.GetComponent<UISprite>().spriteName = "item_"+gacha.itemPriceId.ToString().PadLeft(5,'0');
				Debug.Log("gacha.itemPriceId:"+gacha.itemPriceId);
			}
			//有効期限を表示
			CultureInfo culture = new CultureInfo("ja-JP");
			if(gacha.endDate.Year <2001){
				gachaPrefab.transform.FindChild("Label_date").gameObject.GetComponent<UILabel>().text = "期限なし";
			}else{
				gachaPrefab.transform.FindChild("Label_date").gameObject.GetComponent<UILabel>().text = "有効期限 "+gacha.endDate.ToString("D",culture);
			}
			
			//持ち枠を引いて残りのアイドル枠を計算
			//計算は持っていたら残りをPPかごーるどで割る
			gachaCount = DataManager.myUser.maxIdolSize - DataManager.userIdolMap.Count;
			if(gacha.friendPointPrice>0){
				if(gachaCount > DataManager.myUser.friendPoint/gacha.friendPointPrice){
					gachaCount = DataManager.myUser.friendPoint/gacha.friendPointPrice;
				}
			}else if(gacha.goldPrice>0){
				if(gachaCount > DataManager.myUser.gold/gacha.goldPrice){
					gachaCount = DataManager.myUser.gold/gacha.goldPrice;
				}
			}else if(gacha.itemPriceNumber>0){
				gachaCount = DataManager.getUserItemData(gacha.itemPriceId).quantity/gacha.itemPriceNumber;
			}
			if(gachaCount >10){
				gachaCount =10;
			}
			// Button_10 is changed only for offers that allow several pulls; the others have it
			// hidden below.
			if(gachaCount < 2){
				if(gachaPrefab.GetComponent<GachaStatus>().gacha.allowSeveral == true){
					Debug.Log("gachaprefab:"+gachaPrefab.name);
					//1以下10連続ボタンは押せない
					gachaPrefab.transform.FindChild("Button_10").GetComponent<UIButton>().isEnabled = false;
					gachaPrefab.transform.FindChild("Button_10").GetComponentInChildren<UILabel>().text = "10連続";
				}
			}else if(gachaPrefab.GetComponent<GachaStatus>().gacha.allowSeveral == true){
				//10連続ボタン有効
				gachaPrefab.transform.FindChild("Button_10").GetComponent<UIButton>().isEnabled = true;
				gachaPrefab.transform.FindChild("Button_10").GetComponentInChildren<UILabel>().text = gachaCount +"連続";

			}
			gachaPrefab.GetComponent<GachaStatus>().gacha = gacha;
			gachaPrefab.GetComponent<GachaStatus>().count = gachaCount;
			if(gachaPrefab.GetComponent<GachaStatus>().gacha.allowSeveral == true){
				gachaPrefab.transform.FindChild("Button_10").gameObject.SetActive(true);
			}
			// Button_nomal is re-enabled on every item, which undoes an earlier unSetGacha.
			gachaPrefab.transform.FindChild("Button_nomal").GetComponent<UIButton>().isEnabled = true;
			//スカウト単体のみのもの
			if(gacha.allowSeveral == false){
				gachaPrefab.transform.FindChild("Button_10").gameObject.SetActive(false);
			}

		}
	}

	public void tweenMenuOut(){
		// MenuManager gets the current window and whether it is the top list, so it can hide the
		// right one.
		menuManager.tweenMenuOut (nowMenuWindow,isMenuList);
	}
	public void tweenMenuIn(){
		// Called when the image chain ends, so the menu slides in only after every offer's image
		// has been tried.
		menuManager.tweenMenuIn (nowMenuWindow);
	}
}
