/*
 * Runs a friend menu with four windows: a top menu, a friend list, an ID search and a list of
 * incoming requests. nowMenuWindow tracks the window in view, and each Push* method slides from it
 * to its target. Server work is sent through SendMessage to connect* methods on this same
 * GameObject. Results come back to setFriendList, setSearchFriend and the complete* handlers,
 * which edit the cached myFriendResponse and rebuild both grids through setFriendItem. Those
 * handlers read valueList, which the button handlers fill with a friend-record id and a
 * "true"/"false" flag before sending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using idol.entity;
using idol.response.gacha;
using idol.response.player;
using idol.response.friend;

public class MenuFriendManager : MonoBehaviour {
	
	public GameObject friendListWindow;
	public GameObject friendIdSearchWindow;
	public GameObject friendAcceptWindow;
	public GameObject topWindow;
	/// <summary>
	/// The window on screen now. Each Push* method slides from it and then replaces it, so it has
	/// to stay in step with what is shown.
	/// </summary>
	private GameObject nowMenuWindow;
	public GameObject friendItem;

	/// <summary>
	/// True only while the top window is shown; tweenMenuOut passes it on to MenuManager.
	/// </summary>
	private bool isMenuList;

	private MenuManager menuManager;

	/// <summary>
	/// The last friend list received. The complete* handlers edit its userFriendList in place and
	/// redraw from it, without fetching the list again.
	/// </summary>
	public FriendResponse myFriendResponse;

	/// <summary>
	/// Element 0 is the text of Label_userFriendId and element 1 is "true" or "false". The
	/// complete* handlers int.Parse element 0, so a push handler must fill it before the matching
	/// response arrives; selectRemove stores only element 0.
	/// </summary>
	public List<string> valueList;

	private AtlasManager atlasmanager;

	/// <summary>
	/// The list item waiting for the removal yes/no answer; set by pushRemove and read by
	/// selectRemove.
	/// </summary>
	private GameObject selectObj;

	/// <summary>
	/// The menu starts on topWindow. MenuManager is looked up here so that tweenMenuIn and
	/// tweenMenuOut can use it.
	/// </summary>
	void Awake () {
		SceneManager.isPlaying = false;
		nowMenuWindow = topWindow;
		isMenuList = true;
		menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();
	}

	void Start () {
		// setFriendItem uses atlasmanager to pick icon atlases and frames, so items cannot be
		// built before Start has run.
		atlasmanager = GameObject.Find("AtlasManager").GetComponent<AtlasManager>();

	}

	private void PushFriendList(){
		SceneManager.slideWindow(nowMenuWindow , friendListWindow);
		isMenuList = false;
		nowMenuWindow = friendListWindow;
	}

	private void PushTop(){
		// Only slides the offer window back if it is on screen, at x near 0; tweenMenuOut parks it
		// at -800.
		if(Mathf.Abs(GameObject.Find("FriendOfferWindow").transform.localPosition.x) < 10){
			SceneManager.slideBackWindow(GameObject.Find("FriendOfferWindow") , null);
		}
		// Closes SelectFriendWindow before the slide back to the top menu.
		pushReturn();
		Debug.Log("pushTop");
		SceneManager.slideWindow(nowMenuWindow , topWindow);
		isMenuList = true;
		nowMenuWindow = topWindow;
	}
	
	private void PushFriendIdSearch(){
		SceneManager.slideWindow(nowMenuWindow , friendIdSearchWindow);
		isMenuList = false;
		nowMenuWindow = friendIdSearchWindow;
	}

	private void PushAccept(){
		SceneManager.slideWindow(nowMenuWindow , friendAcceptWindow);
		isMenuList = false;
		nowMenuWindow = friendAcceptWindow;
	}

	// Friend Search
	private void sarchID(){
		// Sends the text of the label under InputID as the code to search for; the result comes
		// back to setSearchFriend.
		SendMessage("connectFriendSearch" , GameObject.Find("InputID").GetComponentInChildren<UILabel>().text);
	}

	/// <summary>
	/// Entry point for a friend-list response: caches it, fills both grids, then slides the current
	/// window in.
	/// </summary>
	private void setFriendList(FriendResponse getFriendResponse){

		myFriendResponse = getFriendResponse;
		Debug.Log("count:" + myFriendResponse.userFriendList.Count);

		setFriendItem(myFriendResponse);
		tweenMenuIn();
	}


	/// <summary>
	/// Rebuilds both grids from nothing. It clears each grid, then picks a grid for each record by
	/// state: friends go to the list and received requests to the accept window. Sent offers are
	/// not drawn at all.
	/// </summary>
	private void setFriendItem(FriendResponse friendResponse){

		if(friendResponse.success){
			Debug.Log("setFriendItem");
			GameObject UIGrid = null;
			UIGrid = friendAcceptWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
			foreach(Transform child in UIGrid.transform)
			{
				// Destroy takes effect at the end of the frame, so the old children are still
				// there this frame; that is why the grids are repositioned one frame later.
				Destroy(child.gameObject);
			}

			UIGrid = friendListWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
			foreach(Transform child in UIGrid.transform)
			{
				Destroy(child.gameObject);
			}

			foreach(UserFriend userFriend  in friendResponse.userFriendList){
				Debug.Log( "userFriend.friendState" + userFriend.friendState);
				if(userFriend.friendState == UserFriend.FRIEND_STATE_FRIEND){
					UIGrid = friendListWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;


				}else if(userFriend.friendState == UserFriend.FRIEND_STATE_RECIVE){
					UIGrid = friendAcceptWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
				}


				if(userFriend.friendState != UserFriend.FRIEND_STATE_OFFER){

				GameObject idolItem = Instantiate(friendItem) as GameObject;
				idolItem.transform.parent = UIGrid.transform;
				idolItem.transform.localPosition = new Vector3(0,0,0);
				idolItem.transform.localScale = new Vector3(1,1,1);
				
				Transform baseButton = idolItem.transform.FindChild("Button");
				
				// Sends every button's message to this component, so pushAcccept, pushCancel,
				// pushIdolStatus and the others land here.
				idolItem.GetComponent<UIButtonMessage>().target = gameObject;
					baseButton.FindChild("Button_accept").gameObject.GetComponent<UIButtonMessage>().target = gameObject;
					baseButton.FindChild("Button_cancel").gameObject.GetComponent<UIButtonMessage>().target = gameObject;
				baseButton.FindChild("Button_status").gameObject.GetComponent<UIButtonMessage>().target = gameObject;
				
				UserIdol userIdol = userFriend.targetUser.selectLeaderUserIdol;
				Idol idol = DataManager.getIdolData(userIdol.idolId);
				
				// Stores the leader idol on the item so that pushIdolMenu and pushIdolData can
				// read it back from the tapped object.
				idolItem.GetComponent<IdolStatus>().userIdol = userIdol;
					if(userFriend.friendState == UserFriend.FRIEND_STATE_FRIEND){
						idolItem.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "guestPass";
						idolItem.transform.FindChild("Sprite_lv").GetComponent<UISprite>().spriteName = "icon_friend_lv";
						idolItem.transform.FindChild("Sprite_rank").GetComponent<UISprite>().spriteName = "icon_friend_rank";
					}else{
						idolItem.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "guestPass_green";
						idolItem.transform.FindChild("Sprite_lv").GetComponent<UISprite>().spriteName = "icon_guest_lv";
						idolItem.transform.FindChild("Sprite_rank").GetComponent<UISprite>().spriteName = "icon_guest_rank";
						idolItem.transform.GetComponent<UIButtonMessage>().enabled = false;

					}

					baseButton.FindChild("Label_lastPlay").GetComponent<UILabel>().text = string.Empty;
					baseButton.FindChild("Label_userId").GetComponent<UILabel>().text = userFriend.targetUser.id.ToString();
					// Holds the friend-record id, which is not the user id. The button handlers
					// read it back as the key for server calls and for int.Parse.
					baseButton.FindChild("Label_userFriendId").GetComponent<UILabel>().text = userFriend.id.ToString();
					baseButton.FindChild("Label_name").GetComponent<UILabel>().text = userFriend.targetUser.name;
					baseButton.FindChild("Label_rank").GetComponent<UILabel>().text = userFriend.targetUser.lv.ToString();
					// Shows the level against the idol's level-table size, e.g. lv 12 with 50
					// entries reads "12/50".
					baseButton.FindChild("Label_lv").GetComponent<UILabel>().text = userIdol.lv + "/" + idol.idolLvList.Count;
					
					baseButton.FindChild("Sprite_chara").GetComponent<UISprite>().atlas = atlasmanager.setAtlas(idol.atlasNo);
					// Pads the idol id to eight digits, e.g. id 123 gives "icon_00000123".
					baseButton.FindChild("Sprite_chara").GetComponent<UISprite>().spriteName = "icon_" + (idol.id).ToString().PadLeft(8,'0') ;
					
					baseButton.FindChild("Sprite_frame").gameObject.GetComponent<UISprite>().spriteName = atlasmanager.serElementFrameName(idol.getElementLabel());
					baseButton.FindChild("Sprite_frame_back").gameObject.GetComponent<UISprite>().spriteName = atlasmanager.serElementFrameName(idol.getElementLabel()) + "_back";
					
					baseButton.FindChild("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star" + idol.rare;
					// The star strip widens with rarity, 20 units per star: rare 3 gives 60 by 20.
					baseButton.FindChild("Sprite_rare").transform.localScale = new Vector3(idol.rare * 20 , 20, 1);
				
					if(userFriend.checkFriend){
						baseButton.FindChild("Sprite_fav").GetComponent<UISprite>().enabled = true;
					}

					// Friends have no accept or decline buttons; only received requests keep them.
					if(userFriend.friendState == UserFriend.FRIEND_STATE_FRIEND){
						baseButton.FindChild("Button_accept").gameObject.SetActive(false);
						baseButton.FindChild("Button_cancel").gameObject.SetActive(false);
					}
					baseButton.FindChild("Button_status").GetComponent<UIButtonMessage>().functionName = "pushIdolStatus";
				}

			
			}

			// Started by name, so StopCoroutine("reposition") could stop both of these.
			StartCoroutine("reposition", friendListWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject);
			StartCoroutine("reposition", friendAcceptWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject);
			
			// Shows the player's own friend code for others to search.
			GameObject.Find("MyID").GetComponent<UILabel>().text = DataManager.myUser.friendCode;
		}else{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
		}

	}

	/// <summary>
	/// Yields one frame so the destroyed children are gone and the new ones are in place, then asks
	/// the UIGrid to lay them out again.
	/// </summary>
	IEnumerator reposition(GameObject uigrid) {
		// 画面に反映するためにUpdateの最後まで待つ
		yield return 0;
		uigrid.GetComponent<UIGrid>().repositionNow = true;
		Debug.Log("rep");
	}

	/// <summary>
	/// Three outcomes on success: no such player, the player's own code, or the found player's data
	/// shown in the offer window.
	/// </summary>
	private void setSearchFriend(FriendResponse friendResponse){
		if(friendResponse.success){

			if(friendResponse.noUser){
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("対象のプレイヤーが\n見つかりませんでした");
			}else if(friendResponse.myFriendCode){
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("自分のコードです");
			}else{
				SceneManager.viewOffer(friendResponse.userMeta);
			}

		}else{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
		}
	}

	/// <summary>
	/// Accepts a request by sending [friend-record id, "true"] to connectFriendAccept; pushCancel
	/// sends "false" to decline it. The button is a child of Button, so its parent holds the id
	/// label.
	/// </summary>
	void pushAcccept(GameObject obj){
		string label = obj.transform.parent.FindChild("Label_userFriendId").GetComponent<UILabel>().text;
		valueList = new List<string>(){ label , "true"};
		Debug.Log("value 0:"  + valueList[0]);
		Debug.Log("value 1:"  + valueList[1]);
		SendMessage("connectFriendAccept" , valueList );
	}
	void pushCancel(GameObject obj){
		string label = obj.transform.parent.FindChild("Label_userFriendId").GetComponent<UILabel>().text;
		valueList = new List<string>(){ label , "false"};
		Debug.Log("value 0:"  + valueList[0]);
		Debug.Log("value 1:"  + valueList[1]);
		SendMessage("connectFriendAccept" , valueList );
	}

	/// <summary>
	/// Refreshes the request badge from DataManager.myUser.friendReceiveOfferCount and turns the
	/// list colliders off. If the server reports no earlier change, it patches the local list and
	/// redraws.
	/// </summary>
	void completeAcceptFriend(FriendResponse friendResponse){
		if(friendResponse.success){
			

			if(DataManager.myUser.friendReceiveOfferCount > 0){
				GameObject.Find("Label_friendCount").GetComponent<UILabel>().enabled = true;
				GameObject.Find("Label_friendCount").GetComponent<UILabel>().text = DataManager.myUser.friendReceiveOfferCount.ToString();
				GameObject.Find("sprite_friendCount").GetComponent<UISprite>().enabled = true;
			}else{
				GameObject.Find("Label_friendCount").GetComponent<UILabel>().enabled = false;
				GameObject.Find("sprite_friendCount").GetComponent<UISprite>().enabled = false;
			}

			activeFriendItem(false);

			if(friendResponse.alreadyChangeState){
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("申請済みです");
				Debug.Log( "*** friend" );

			}else{

			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("完了しました");

			// The id saved by pushAcccept or pushCancel before the request was sent.
			int friendId = int.Parse(valueList[0]);
			
			UserFriend setUserFriend= new UserFriend();
			// fIndex counts the entries passed before the match, which gives the position for
			// writing the record back.
			int fIndex = 0;
			foreach(UserFriend userFriend  in myFriendResponse.userFriendList){
				if(userFriend.id == friendId){
					setUserFriend = userFriend;
					break;
				}
				fIndex ++;
			}
			Debug.Log("userFriend:" + setUserFriend.id);
			// An accepted request becomes a friend in place. A declined one is removed from the
			// list, so it drops out of the accept grid on redraw.
			if(valueList[1] == "true"){
				setUserFriend.friendState = UserFriend.FRIEND_STATE_FRIEND;
				myFriendResponse.userFriendList[fIndex] = setUserFriend;
			}else{
				myFriendResponse.userFriendList.Remove(setUserFriend);
			}
			
			// Redraws through SendMessage on this same object.
			SendMessage("setFriendItem" , myFriendResponse);
			pushReturn();
			}
		}else{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
		}
		
	}

	/// <summary>
	/// Called back by SetSelectUnitWindow, as set up in pushIdolMenu, with the chosen item. Taps
	/// are blocked while the yes/no window asks, and its answers call selectRemove or
	/// noSelectRemove here.
	/// </summary>
	void pushRemove(GameObject obj){
		activeFriendItem(false);
		selectObj = obj;
		GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviYesNoWindow("フレンド解除して\nよろしいでしょうか？", gameObject, "selectRemove", "noSelectRemove");
	}

	void selectRemove(){
		Debug.Log("selectObj:" + selectObj);
		// Reads the id from the item's Button child, because here selectObj is the item root
		// rather than a button.
		string dataKey = selectObj.transform.FindChild("Button").FindChild("Label_userFriendId").GetComponent<UILabel>().text;
		valueList = new List<string>(){ dataKey};
		SendMessage("connectFriendRemove" , dataKey );
	}
	/// <summary>
	/// The answer was no: the navi window slides back over SelectUnitWindow and list taps stay off.
	/// </summary>
	void noSelectRemove(){
		SceneManager.slideBackWindow(GameObject.Find("NaviManager"),GameObject.Find("SelectUnitWindow"));
		activeFriendItem(false);

	}

	/// <summary>
	/// Closes SelectUnitWindow, refreshes the badge, removes the entry whose id was stored by
	/// selectRemove, and redraws.
	/// </summary>
	void completeRemoveFriend(FriendResponse friendResponse){
		if(friendResponse.success){
			SceneManager.slideWindow(GameObject.Find("SelectUnitWindow"),null);
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("フレンド解除しました");
			
			if(DataManager.myUser.friendReceiveOfferCount > 0){
				GameObject.Find("Label_friendCount").GetComponent<UILabel>().enabled = true;
				GameObject.Find("Label_friendCount").GetComponent<UILabel>().text = DataManager.myUser.friendReceiveOfferCount.ToString();
				GameObject.Find("sprite_friendCount").GetComponent<UISprite>().enabled = true;
			}else{
				GameObject.Find("Label_friendCount").GetComponent<UILabel>().enabled = false;
				GameObject.Find("sprite_friendCount").GetComponent<UISprite>().enabled = false;
			}
			
			int friendId = int.Parse(valueList[0]);
			
			UserFriend setUserFriend= new UserFriend();
			int fIndex = 0;
			foreach(UserFriend userFriend  in myFriendResponse.userFriendList){
				if(userFriend.id == friendId){
					setUserFriend = userFriend;
					break;
				}
				fIndex ++;
			}
			Debug.Log("userFriend:" + setUserFriend.id);
			myFriendResponse.userFriendList.Remove(setUserFriend);

			SendMessage("setFriendItem" , myFriendResponse);
			activeFriendItem(false);

			pushReturn();

		}else{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
		}
		
	}


	/// <summary>
	/// Opens SelectUnitWindow for the item's idol and relabels its button for unfriending. The
	/// window is given this object, "pushRemove" and the item, so that choosing the button starts
	/// the removal.
	/// </summary>
	void pushIdolMenu(GameObject selectObj){
		
		UserIdol   userIdol = selectObj.GetComponent<IdolStatus>().userIdol;
		Idol idol = DataManager.getIdolData(userIdol.idolId);
		
		GameObject unitWindow = GameObject.Find("SelectUnitWindow");
		unitWindow.GetComponent<SetSelectUnitWindow>().setWindow(userIdol , gameObject , "pushRemove", selectObj);
		unitWindow.transform.FindChild("Button_select").gameObject.GetComponentInChildren<UILabel>().text = "フレンド解除";
		activeFriendItem(false);
	}
	void pushIdolData(GameObject selectObj){
	
		SceneManager.viewIdolData(selectObj.transform.parent.gameObject.GetComponent<IdolStatus>().userIdol);
		
	}

	/// <summary>
	/// Button_status sits inside the item's Button child. Passing its parent lets pushIdolData
	/// climb one more level, to the item root that holds IdolStatus.
	/// </summary>
	void pushIdolStatus(GameObject selectObj){
		
		GameObject thisParent = selectObj.transform.parent.gameObject;
		pushIdolData( thisParent);
		
	}

	void pushReturn(){
		SceneManager.slideWindow(GameObject.Find("SelectFriendWindow"),null);
	}

	/// <summary>
	/// Marks a friend as a favourite by sending [id, "true"] to connectFriendCheck; pushFavRemove
	/// sends "false". completeCheckFriend applies the flag to checkFriend.
	/// </summary>
	void pushFav(GameObject obj){
		string label = obj.transform.parent.FindChild("Label_userFriendId").GetComponent<UILabel>().text;
		valueList = new List<string>(){ label , "true"};
		Debug.Log("value 0:"  + valueList[0]);
		Debug.Log("value 1:"  + valueList[1]);
		SendMessage("connectFriendCheck" , valueList );
	}
	void pushFavRemove(GameObject obj){
		string label = obj.transform.parent.FindChild("Label_userFriendId").GetComponent<UILabel>().text;
		valueList = new List<string>(){ label , "false"};
		Debug.Log("value 0:"  + valueList[0]);
		Debug.Log("value 1:"  + valueList[1]);
		SendMessage("connectFriendCheck" , valueList );
	}

	/// <summary>
	/// If the server says the state had already changed, it only reports that. Otherwise it writes
	/// the stored flag into the cached record and redraws.
	/// </summary>
	void completeCheckFriend(FriendResponse friendResponse){
		if(friendResponse.success){
			
			if(friendResponse.alreadyChangeState){
				GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("登録済みです");
				
			}else{

				int friendId = int.Parse(valueList[0]);
				
				UserFriend setUserFriend= new UserFriend();
				int fIndex = 0;
				foreach(UserFriend userFriend  in myFriendResponse.userFriendList){
					if(userFriend.id == friendId){
						setUserFriend = userFriend;
						break;
					}
					fIndex ++;
				}
				Debug.Log("userFriend:" + setUserFriend.id);
				if(valueList[1] == "true"){
					setUserFriend.checkFriend = true;
				}else{
					setUserFriend.checkFriend = false;
				}
				myFriendResponse.userFriendList[fIndex] = setUserFriend;
			
				SendMessage("setFriendItem" , myFriendResponse);
				pushReturn();
			}
		}else{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("エラーが発生しました");
		}
		
	}






	/// <summary>
	/// Turns three colliders on or off per friend-list item (the item, its Button and
	/// Button_status) to block taps while a dialog is open; the accept grid is left alone.
	/// </summary>
	public void activeFriendItem(bool val){
		GameObject UIGrid = friendListWindow.transform.FindChild("Menu").FindChild("UIGrid").gameObject;
		foreach(Transform child in UIGrid.transform)
		{
			child.GetComponent<BoxCollider>().enabled = val;
			child.FindChild("Button").FindChild("Button_status").GetComponent<BoxCollider>().enabled = val;
			child.transform.FindChild("Button").GetComponent<BoxCollider>().enabled = val;
		}
	}

	/// <summary>
	/// Turns list taps back on after a dialog closes.
	/// </summary>
	public void returnStatus(){
		activeFriendItem(true);
	}




	/// <summary>
	/// Moves the offer window out to x = -800 over 0.2 s, then hands the current window and
	/// isMenuList to MenuManager.
	/// </summary>
	public void tweenMenuOut(){
		if(GameObject.Find("FriendOfferWindow").transform.localPosition.x < 10){
			iTween.MoveTo( GameObject.Find("FriendOfferWindow") , 
			              iTween.Hash("x",-800, "time",0.2f,"islocal",true , "easetype" , iTween.EaseType.easeOutCubic));
		}
		menuManager.tweenMenuOut(nowMenuWindow,isMenuList );
	}
	
	public void tweenMenuIn(){
		menuManager.tweenMenuIn(nowMenuWindow);

	}
}
