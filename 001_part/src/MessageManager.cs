/*
 * Fills in and animates this game's popup windows. SetMessageWindow and SetDialogWindow shrink the
 * parent transform to almost nothing, tween it back to full size, and write the title and message
 * labels. Both setGetWindow overloads build a "を 獲得しました" reward window from the first non-zero
 * field of a UserBox or Reward, then slide it with SceneManager.slideWindow. closeWindow and
 * slideOutGetWindow put this window in the first argument of slideWindow, while setGetWindow and
 * slideOutWindow put it in the second.
 */
using UnityEngine;

public class MessageManager : MonoBehaviour {
	private Camera camera;						//! メインカメラ
	
	/// <summary>
	/// Stays null if Start finds no "UIPanel_Clipped View" child. onCompleteOpen and
	/// onCompleteOpenDialog both call ResetPosition through it, so they need that child to exist.
	/// </summary>
	private GameObject uIPanel;
	// Use this for initialization
	void Start () {
		camera = GameObject.Find("CommonCamera").GetComponent<Camera>();
		if(transform.FindChild("UIPanel_Clipped View")){
			uIPanel = transform.FindChild("UIPanel_Clipped View").gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// ノティフィケーションウィンドウをセットする[変数:タイトル,メッセージ]
	public void SetMessageWindow(string title, string message){
		// Scale 0.001 is the start size, so the tween below grows the window from a near-invisible
		// point up to scale 1. The local position is reset to the origin with z at -10.
		this.transform.parent.transform.localScale = new Vector3(0.001f,0.001f,0.001f);
		this.transform.parent.transform.localPosition = new Vector3(0,0,-10);
		// iTween changes the parent's local scale to (1,1,1) over 0.4 seconds with an
		// ease-out-cubic curve. The message string is passed as the oncomplete parameter. The
		// labels are written just after the tween is queued, in the same call.
		iTween.ScaleTo(transform.parent.gameObject,iTween.Hash("x",1f, "y",1.0f, "z",1.0f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "onComplete", "oncompleteparams", message));
		this.transform.FindChild("UIPanel_Window").FindChild("Title").gameObject.GetComponent<UILabel>().text = title;
		this.transform.FindChild("UIPanel_Window").FindChild("MessageLabel").GetComponent<UILabel>().text = message;
	}
	
	private void onCompleteOpen(){
		Debug.Log ("open");
		uIPanel.GetComponent<UIDraggablePanel>().ResetPosition();
	}
	// ノティフィケーションウィンドウをセットする[変数:タイトル,メッセージ]
	public void SetDialogWindow(string title, string message){
		// Runs the same steps as SetMessageWindow and differs only in how the parent transform is
		// reached. A change to one of these methods should be copied to the other.
		this.transform.parent.localScale = new Vector3(0.001f,0.001f,0.001f);
		this.transform.parent.localPosition = new Vector3(0,0,-10);
		iTween.ScaleTo(transform.parent.gameObject,iTween.Hash("x",1f, "y",1.0f, "z",1.0f, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "onComplete", "oncompleteparams", message));
		this.transform.FindChild("UIPanel_Window").FindChild("Title").gameObject.GetComponent<UILabel>().text = title;
		this.transform.FindChild("UIPanel_Window").FindChild("MessageLabel").GetComponent<UILabel>().text = message;
	}
	
	public void onCompleteOpenDialog(){
		uIPanel.GetComponent<UIDraggablePanel>().ResetPosition();
	}
	
	public void onCompleteClose(){
		// Moves this object to local x -1000, with z kept at -10.
		gameObject.transform.localPosition = new Vector3 (-1000, 0, -10);
	}
	
	// ノティフィケーションウィンドウを閉じる
	public void closeWindow(){
		Debug.Log("close");
		// Makes the same call as slideInWindow, with the parent in the first argument.
		SceneManager.slideWindow(transform.parent.gameObject, null);
	}
	
	public void slideInWindow(){
		SceneManager.slideWindow(transform.parent.gameObject, null);
	}
	
	public void slideOutWindow(){
		SceneManager.slideWindow(null, transform.parent.gameObject);
	}
	
	public void slideOutGetWindow(){
		// The scene changes to MAIN only when a GameObject named TitleManager exists. Otherwise
		// the window just slides and the scene stays.
		SceneManager.slideWindow(gameObject, null);
		if(GameObject.Find("TitleManager")){
			SceneManager.changeScene(SceneManager.MAIN);
		}
	}
	
	// [変数:Item]
	public void setGetWindow(idol.entity.UserBox userBox){
		if(userBox.coin != 0){
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = userBox.coin.ToString() + " コイン\n" + "を 獲得しました";
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName = "loginRewardIcon_1";
		}else if(userBox.gold != 0){
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = "アイドロップ " + userBox.gold.ToString() + "個\n" + "を 獲得しました";
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName = "loginRewardIcon_2";
		}else if(userBox.ticket != 0){
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = "投票券 " + userBox.ticket.ToString() + "枚\n" + "を 獲得しました";
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName = "loginRewardIcon_3";
		}else if(userBox.friendPoint != 0){
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = "フレンドポイント " + userBox.friendPoint.ToString() + "P\n" + "を 獲得しました";
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName = "loginRewardIcon_5";
		}else if(userBox.itemId != 0){
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = DataManager.getItemData(userBox.itemId).name + "\n" + "を 獲得しました";
			// The atlas from AtlasManager is set before spriteName, so the name below is looked up
			// in that atlas.
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().atlas = GameObject.Find("AtlasManager").GetComponent<AtlasManager>().setItemAtlas(userBox.itemId);
			// The item id is left-padded with zeros to five digits, so itemId 12 gives
			// "item_00012".
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName  = "item_" + userBox.itemId.ToString().PadLeft(5, '0');
		}else if(userBox.idolId != 0){
			idol.entity.Idol idolData = DataManager.getIdolData(userBox.idolId);
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = idolData.name + " \n" + "を 獲得しました";
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().atlas = GameObject.Find("AtlasManager").GetComponent<AtlasManager>().setAtlas(idolData.atlasNo);
			// The idol id is padded to eight digits, so idolId 345 gives "icon_00000345". The
			// atlas comes from the idol's atlasNo.
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName  = "icon_" + userBox.idolId.ToString().PadLeft(8, '0');
		}
		
		// Runs in every case. If all six fields are zero, no label or sprite is changed, and the
		// window slides in showing whatever it held before.
		transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().MakePixelPerfect ();
		SceneManager.slideWindow(null, gameObject);
	}
	
	// [変数:Item]
	public void setGetWindow(idol.entity.Reward reward){
		if(reward.coin != 0){
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = reward.coin.ToString() + " コイン\n" + "を 獲得しました";
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName = "loginRewardIcon_1";
		}else if(reward.gold != 0){
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = "アイドロップ " + reward.gold.ToString() + "個\n" + "を 獲得しました";
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName = "loginRewardIcon_2";
		}else if(reward.ticket != 0){
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = "投票券 " + reward.ticket.ToString() + "枚\n" + "を 獲得しました";
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName = "loginRewardIcon_3";
		}else if(reward.friendPoint != 0){
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = "フレンドポイント " + reward.friendPoint.ToString() + "P\n" + "を 獲得しました";
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName = "loginRewardIcon_5";
		}else if(reward.itemId != 0){
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = DataManager.getItemData(reward.itemId).name + "\n" + "を 獲得しました";
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().atlas = GameObject.Find("AtlasManager").GetComponent<AtlasManager>().setItemAtlas(reward.itemId);
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName  = "item_" + reward.itemId.ToString().PadLeft(5, '0');
		}else if(reward.idolId != 0){
			idol.entity.Idol idolData = DataManager.getIdolData(reward.idolId);
			transform.FindChild ("Window").FindChild ("Title").GetComponent<UILabel> ().text = idolData.name + " \n" + "を 獲得しました";
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().atlas = GameObject.Find("AtlasManager").GetComponent<AtlasManager>().setAtlas(idolData.atlasNo);
			transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().spriteName  = "icon_" + reward.idolId.ToString().PadLeft(8, '0');
		}
		
		transform.FindChild ("Window").FindChild ("Sprite_chara").GetComponent<UISprite> ().MakePixelPerfect ();
		SceneManager.slideWindow(null, gameObject);
	}
}
