/*
 * Builds a scrollable NGUI grid of the player's idol cards and handles taps on them. Its behaviour
 * depends on the mode read from the MenuOfficeManager object: Comp, Team, UpGrade, Sell or View.
 * setIdolItem re-sorts DataManager.userIdolList through the static sortUserIdolList, clears the
 * grid and creates one card per idol, choosing each card's icon, tint, label and click handler.
 * rePositonList then lays the grid out a frame later. Taps reach addSelectList, which keeps a
 * multi-selection of up to 10 with a running sale total, selectIdolItem, which forwards to
 * MenuOfficeManager or opens SelectUnitWindow, or selectIdolStatus. Start must run first, because
 * it creates the per-team lists and finds the AtlasManager that card building needs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using idol.entity;

public class MemberListManager : MonoBehaviour {
  /// <summary>
  /// Prefab instantiated for every idol card and for the remove card, so it must carry
  /// teamPosition, UIButtonMessage, IdolStatus and a BoxCollider.
  /// </summary>
  public GameObject idolItem;
  /// <summary>
  /// Receives the removeTeamIdol or removePartnerIdol message when the remove card is tapped.
  /// </summary>
  public GameObject target;
  /// <summary>
  /// Stored by setIdolItem and handed on to SetSelectUnitWindow.setWindow when an ordinary card is
  /// tapped.
  /// </summary>
  public string selectFunctionName;
  /// <summary>
  /// In Comp mode, false means cards are being picked as material: selected idols are dimmed and
  /// the base idol is disabled. It also chooses the clip size and lets team-icon cards forward
  /// their taps.
  /// </summary>
  public bool isSelectBase;
	/// <summary>
	/// Sent with removeTeamIdol when the remove card is tapped in Team mode.
	/// </summary>
	public GameObject selectUserItem;
  /// <summary>
  /// When true, setIdolItem puts a remove card at the top of the grid.
  /// </summary>
  public bool setRemove;
  /// <summary>
  /// User idol ids chosen through addSelectList, capped at 10. listInit and resetAllSelect replace
  /// it with a new list instead of clearing it.
  /// </summary>
  public List<long> selectUserIdolList;
	/// <summary>
	/// Keyed by team number; Start creates keys 1 to 5. Team mode reads the entry for
	/// DataManager.myUser.selectTeamNo, so any other team number makes the lookup throw.
	/// </summary>
	public Dictionary<int,List<long>> selectUserIdolTeamList = new Dictionary<int, List<long>>();
  //組み合わせベースのアイドル
	public long selectBaseUserIdolId;
	/// <summary>
	/// Sum of idolLvList[lv-1].sellPrice over the selected idols, kept in step by addSelectList and
	/// shown in Label_SellCount.
	/// </summary>
	public int sellPrice;
	/// <summary>
	/// Level, HP, Appeal and Mental sort descending; Element sorts ascending.
	/// </summary>
	public enum SortTypeEnum{Level = 0, HP = 1, Appeal = 2, Mental = 3, Element = 4, Rare = 5}; 
  /// <summary>
  /// Chooses both the sort order and the text on each card's Label_lv. Start sets it to Rare.
  /// </summary>
  public SortTypeEnum nowSelectType;
	/// <summary>
	/// Has an entry for every SortTypeEnum value, so getTypeLabel never misses a key.
	/// </summary>
	public static readonly Dictionary<SortTypeEnum,string> typeConstDictionary = new Dictionary<SortTypeEnum,string>{
    {SortTypeEnum.Level,   "レベル"},
    {SortTypeEnum.Rare,   "レア度"},
    {SortTypeEnum.HP,   "HP"},
    {SortTypeEnum.Appeal,   "アピール"},
    {SortTypeEnum.Element,   "属性"},
    {SortTypeEnum.Mental,   "メンタル"},
  };
  //使用不可のアイドルの色
  private Color noSelectColor = new Color (0.2f, 0.2f, 0.2f, 1);
	/// <summary>
	/// Assigned in Start; setIdolItem uses it for every card's atlas and frame, so building the
	/// list before Start would throw.
	/// </summary>
	private AtlasManager atlasmanager;

	void Start(){
		// listInit needs a GameObject named Label_SellCount in the scene; GameObject.Find returns
		// null otherwise, and setting its text would throw.
		listInit ();
    isSelectBase = false;
    setRemove = false;
    selectUserIdolTeamList[1] = new List<long>();
    selectUserIdolTeamList[2] = new List<long>();
    selectUserIdolTeamList[3] = new List<long>();
    selectUserIdolTeamList[4] = new List<long>();
    selectUserIdolTeamList[5] = new List<long>();
    nowSelectType = SortTypeEnum.Rare;
		atlasmanager = GameObject.Find ("AtlasManager").GetComponent<AtlasManager> ();
	}

	public string getTypeLabel(){
		// Supplies the text of Label_sort when the list is built.
		return typeConstDictionary [nowSelectType];
	}
  private void setRemoveValue(bool val){
    setRemove = val;
  }
  //初期化
  public void listInit(){
    // A new list is assigned, so a reference to the previous list keeps its old ids.
    selectUserIdolList = new List<long>();
    sellPrice = 0;
    GameObject.Find("Label_SellCount").GetComponent<UILabel>().text = "合計移籍金\n" + 0;
  }

  //リムーブリスト初期化
  private void setRemoveItem(){
    // The remove card reuses the idol prefab but has isRemove set and no IdolStatus.userIdol;
    // selectIdolItem checks isRemove before anything that needs idol data.
    GameObject uigrid =  this.gameObject.transform.FindChild("Menu").FindChild("UIGrid_IdolList").gameObject;
    GameObject temp = (GameObject)Instantiate(idolItem);
    temp.transform.parent = uigrid.transform;
    temp.transform.localPosition = new Vector3(0, 0, 0);
    temp.transform.localScale = new Vector3(1, 1, 1); 
    temp.GetComponent<teamPosition>().isRemove = true;
    temp.GetComponent<teamPosition>().list_id = 99999;
    temp.GetComponent<UIButtonMessage>().target = this.gameObject;
    // Blanks the level label so the remove card shows no stats.
    temp.transform.GetChild(0).FindChild ("Label_lv").GetComponent<UILabel> ().text = string.Empty;
  }

  //リスト初期化
	private void setIdolItem(string functionName){
		GameObject.Find ("SortWindow").transform.localPosition = new Vector3 (-800, 0, -400);
    
		Debug.Log ("functionName:" + functionName);
		GameObject uigrid = this.gameObject.transform.FindChild ("Menu").FindChild ("UIGrid_IdolList").gameObject;
		GameObject uipanel = uigrid.transform.parent.gameObject;
		GameObject.Find ("Label_sort").GetComponent<UILabel> ().text = getTypeLabel ();
    // sortUserIdolList rebuilds DataManager.userIdolList from userIdolMap, so the loop below sees
    // the freshly sorted order.
    sortUserIdolList (nowSelectType);
    UILabel currentMemberLabel = GameObject.Find("MemberCount").GetComponentInChildren<UILabel>();
    // Shows owned count over capacity, e.g. "所属数\n42/100".
    currentMemberLabel.text = "所属数\n" + DataManager.userIdolMap.Count + "/" + DataManager.myUser.maxIdolSize;
    // The sale total label is shown only in Sell mode.
    if(GameObject.Find("MenuOfficeManager").GetComponent<MenuOfficeManager>().modeType == MenuOfficeManager.ModeTypeEnum.Sell){
      GameObject.Find("Label_SellCount").GetComponent<UILabel>().enabled = true;
    }else{
      GameObject.Find("Label_SellCount").GetComponent<UILabel>().enabled = false;
    }
    selectFunctionName = functionName;
		// Counts only cards actually created, while i counts every idol. If the 2nd idol has no
		// master data, the 3rd idol's card is named "_3" but gets list_id 1.
		int list_id = 0;
    GameObject mom = GameObject.Find ("MenuOfficeManager");
		foreach (Transform child in uigrid.transform) {
			// Destroy takes effect at the end of the frame, so the old cards still sit under the
			// grid now; this is why rePositonList waits a frame before laying out.
			GameObject.Destroy (child.gameObject);
		}

    uipanel.transform.localPosition = new Vector3(0,40,0);
    //リムーブの有無でサイズ調整
    if((GameObject.Find("MenuOfficeManager").GetComponent<MenuOfficeManager>().modeType ==   MenuOfficeManager.ModeTypeEnum.Comp && !isSelectBase) 
       || GameObject.Find("MenuOfficeManager").GetComponent<MenuOfficeManager>().modeType ==   MenuOfficeManager.ModeTypeEnum.Sell){
      Debug.Log("set");
      // Comp while not choosing the base, and Sell, get the shorter clip area (centre y -30,
      // height 510). Every other case gets centre y -70 and height 580. rePositonList applies the
      // same rule again after its frame wait.
      uipanel.GetComponent<UIPanel>().clipRange = new Vector4(0, -30, 660, 510);
    }else{
      uipanel.GetComponent<UIPanel>().clipRange = new Vector4(0, -70, 660, 580);
    }
    //外すボタンを生成時リスト最初に表示
    if(setRemove)
    {
      Debug.Log("setRemove");
      // Created before any idol card so it is the grid's first child and sorts to the top.
      setRemoveItem();
    }
    //アイドルリスト初期化
		if (DataManager.userIdolList != null) {
			int i = 0;
      
			Debug.Log ("List:" + DataManager.userIdolList.Count);
			Debug.Log ("Map:" + DataManager.userIdolMap.Count);
			foreach (UserIdol myUserIdol in DataManager.userIdolList) {
				i++;
				// Idols without master data get no card at all and do not advance list_id.
				Idol idolData = DataManager.getIdolData ((long)myUserIdol.idolId);
				if (idolData != null) {
					GameObject instance = (GameObject)Instantiate (idolItem);
					// Suffix uses i, the position in the sorted list, giving each card a distinct
					// name.
					instance.name = instance.name + "_" + i;
					instance.transform.parent = uigrid.transform;
					instance.transform.localPosition =new Vector3 (0,0,0);
					instance.transform.localScale =new Vector3 (1,1,1);
					// Click handlers read the idol back from this IdolStatus.
					instance.GetComponent<IdolStatus> ().userIdol = myUserIdol;
					instance.GetComponent<teamPosition> ().list_id = list_id;
					instance.GetComponent<teamPosition>().isRemove = false;
					// Every card reports taps to this object by default; UpGrade mode redirects
					// some of them to MenuOfficeManager.
					instance.GetComponent<UIButtonMessage>().target = this.gameObject;
					instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponentInChildren<UISprite> ().atlas = atlasmanager.setAtlas (idolData.atlasNo);
					// The idol id is zero-padded to 8 digits, e.g. id 1234 gives "icon_00001234".
					instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().spriteName = "icon_" + idolData.id.ToString ().PadLeft (8, '0');
          instance.transform.GetChild (0).FindChild ("Sprite_frame").gameObject.GetComponent<UISprite> ().spriteName = atlasmanager.serElementFrameName (idolData.getElementLabel ());
          instance.transform.GetChild (0).FindChild ("Sprite_frame_back").gameObject.GetComponent<UISprite> ().spriteName = atlasmanager.serElementFrameName (idolData.getElementLabel ()) + "_back";
          instance.transform.GetChild (0).FindChild ("Sprite_rare").GetComponentInChildren<UISprite> ().spriteName = "star" + idolData.rare.ToString();
          // Star strip width grows with rarity: rare 3 gives a scale of 60 by 20.
          instance.transform.GetChild (0).FindChild ("Sprite_rare").transform.localScale = new Vector3((idolData.rare * 20), 20, 1);

          //ソートにあわせて文字列を変化させる
          if(nowSelectType == MemberListManager.SortTypeEnum.Appeal){
            instance.transform.GetChild (0).FindChild ("Label_lv").GetComponent<UILabel> ().text = "アピール " + idolData.idolLvList[myUserIdol.lv-1].attack;
          }else if(nowSelectType == MemberListManager.SortTypeEnum.Mental){
            instance.transform.GetChild (0).FindChild ("Label_lv").GetComponent<UILabel> ().text = "メンタル " + idolData.idolLvList[myUserIdol.lv-1].defence;
          }else if(nowSelectType == MemberListManager.SortTypeEnum.HP){
            instance.transform.GetChild (0).FindChild ("Label_lv").GetComponent<UILabel> ().text = "HP:" + idolData.idolLvList[myUserIdol.lv-1].hp;
          }else if(nowSelectType == MemberListManager.SortTypeEnum.Rare){
            instance.transform.GetChild (0).FindChild ("Label_lv").GetComponent<UILabel> ().text = "LV " + myUserIdol.lv;
          }else{
						instance.transform.GetChild (0).FindChild ("Label_lv").GetComponent<UILabel> ().text = "LV " + myUserIdol.lv;
          }
          //新衣装マークを非表示
          instance.transform.GetChild (0).FindChild ("Sprite_new").GetComponent<UISprite> ().enabled = false;
          instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = Color.white;
					// Without MenuOfficeManager no mode rules apply, and each card keeps the
					// prefab's click function.
					if(mom != null){
            //態勢組み合わせの場合、素材対象外選択はできないように
            if(mom.GetComponent<MenuOfficeManager>().modeType ==   MenuOfficeManager.ModeTypeEnum.Comp){
              // Selected idols show the team icon. When picking material they are also dimmed, and
              // if one is also the base its icon becomes the disable icon. With isSelectBase true,
              // no click function is changed here.
              if(myUserIdol.selected){
                setIconStatus(instance,"icon_team");
                if(!isSelectBase){
                  instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = noSelectColor;
                  //ベースアイドルを使用済み素材アイドルと重複したときの措置
                  if(myUserIdol.id == selectBaseUserIdolId){
                    instance.transform.GetChild (0).FindChild ("Sprite_new").GetComponent<UISprite> ().enabled = true;
                    setIconStatus(instance,"icon_disable");
                    instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = noSelectColor;
                  }
                }
              }else{
                if(!isSelectBase){
                  if(myUserIdol.id == selectBaseUserIdolId){
                    setIconStatus(instance,"icon_disable");
                    instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = noSelectColor;
                  }else{
                    // Only unselected, non-base idols become toggleable material while the base is
                    // not being chosen.
                    instance.GetComponent<UIButtonMessage> ().functionName = "addSelectList";                   
                  }
                }
              }
            //チーム編成の場合、使用中のアイドルは選択できないように
            }else if(mom.GetComponent<MenuOfficeManager>().modeType ==   MenuOfficeManager.ModeTypeEnum.Team){

              // The checks run once per member id of the current team, so a later id can replace
              // the icon an earlier one set. With an empty team list, no card gets the member,
              // leader or allowPlay checks.
              foreach(long id in selectUserIdolTeamList[DataManager.myUser.selectTeamNo]){
                  Debug.Log("myteam:" + id);
                if(myUserIdol.id == id){
                  setIconStatus(instance,"icon_team");
                  instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = noSelectColor;
                  // When the stored STORY value equals 3300, member cards also stop sending tap
                  // messages.
                  if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 3300){
                    instance.GetComponent<UIButtonMessage>().enabled = false;
                  }
                }else if(mom.GetComponent<MenuOfficeManager>().nowTeamPosition.member_id == 0){
                  if(!myUserIdol.idol.leader){
                    setIconStatus(instance,"icon_disable");
                    instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = noSelectColor;
                  }
                }else if(!myUserIdol.idol.allowPlay){
                  setIconStatus(instance,"icon_disable");
                  instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = noSelectColor;
                }
              }

              //コスト超過判定
              if(DataManager.myUser.maxTeamCost < mom.GetComponent<MenuOfficeManager>().teamCostDic[DataManager.myUser.selectTeamNo-1] + idolData.teamCost){
                if(!instance.transform.GetChild (0).FindChild ("Sprite_new").GetComponent<UISprite> ().enabled){
                  setIconStatus(instance,"icon_costover");
                }
                instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = noSelectColor;
              }

            //育成の場合、育成先のアイドルが存在しないときは選択できないように
            }else if(mom.GetComponent<MenuOfficeManager>().modeType ==   MenuOfficeManager.ModeTypeEnum.UpGrade){
              // Idols with no upgrade entries are disabled, and their taps go straight to
              // MenuOfficeManager.selectIdolItem, skipping this object's routing.
              if(idolData.idolUpgradeList.Count == 0){
                setIconStatus(instance,"icon_disable");
                instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = noSelectColor;
                instance.GetComponent<UIButtonMessage>().target = mom;
                instance.GetComponent<UIButtonMessage> ().functionName = "selectIdolItem";
              }else if(instance.GetComponent<IdolStatus>().userIdol.lv < idolData.idolUpgradeList[0].reqLv || DataManager.myUser.lv < idolData.idolUpgradeList[0].reqPlayerLv){
                instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = Color.gray;            
              }else{
                foreach(IdolUpgrade idolUpgrade in idolData.idolUpgradeList){
                  // A target slot of 0 is skipped. Any nonzero target idol the player does not own
                  // grays the card.
                  if(idolUpgrade.targetIdolId1 != 0 && DataManager.getUseridolDataFromIdolId(idolUpgrade.targetIdolId1) == null){
                    instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = Color.gray;
                  }
                  if(idolUpgrade.targetIdolId2 != 0 && DataManager.getUseridolDataFromIdolId(idolUpgrade.targetIdolId2) == null){
                    instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = Color.gray;
                  }
                  if(idolUpgrade.targetIdolId3 != 0 && DataManager.getUseridolDataFromIdolId(idolUpgrade.targetIdolId3) == null){
                    instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = Color.gray;
                  }
                  if(idolUpgrade.targetIdolId4 != 0 && DataManager.getUseridolDataFromIdolId(idolUpgrade.targetIdolId4) == null){
                    instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = Color.gray;
                  }
                  if(idolUpgrade.targetIdolId5 != 0 && DataManager.getUseridolDataFromIdolId(idolUpgrade.targetIdolId5) == null){
                    instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = Color.gray;
                  }
                }
              }
            //移籍の場合、選択リストに入れる
            }else if(mom.GetComponent<MenuOfficeManager>().modeType ==   MenuOfficeManager.ModeTypeEnum.Sell){
              // Idols already flagged selected get an empty function name, so their taps call
              // nothing; the rest toggle in and out of the sale selection.
              if(myUserIdol.selected){
                setIconStatus(instance,"icon_team");
                instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = noSelectColor;
                instance.GetComponent<UIButtonMessage> ().functionName = string.Empty;
              }else{
                instance.GetComponent<UIButtonMessage> ().functionName = "addSelectList";
              }
            }else if(mom.GetComponent<MenuOfficeManager>().modeType ==   MenuOfficeManager.ModeTypeEnum.View){
              instance.GetComponent<UIButtonMessage> ().functionName = "selectIdolStatus";
            }
          }
          int number = 0;
          // Re-marks ids still held in selectUserIdolList, so a rebuild keeps existing selections
          // dimmed and numbered.
          foreach(long id in selectUserIdolList){
            number++;
            if(id == myUserIdol.id){
              instance.transform.GetChild (0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite> ().color = noSelectColor;
              instance.transform.GetChild (0).FindChild ("SelectNumber").GetComponentInChildren<UILabel> ().enabled = true;
              instance.transform.GetChild (0).FindChild ("SelectNumber").GetComponentInChildren<UISprite> ().enabled = true;
            }
          }
					list_id++;
				}
			}
      // Turns every card's collider back on, undoing setActiveAllIcon(false) from selectIdolItem.
      setActiveAllIcon(true);
			// Started by name, so the string must match the coroutine's method name.
			StartCoroutine("rePositonList");
		}else{
      Debug.Log("所属アイドルなし");
    }
	}

	IEnumerator rePositonList(){

		// Waiting one frame lets the destroyed cards leave the grid before it is laid out again.
		yield return 0;
    UIGrid uigrid = this.gameObject.transform.FindChild ("Menu").FindChild ("UIGrid_IdolList").gameObject.GetComponent<UIGrid>();
    // With sorting off, UIGrid keeps child order, which is the order the cards were created in.
    uigrid.sorted = false;
    uigrid.repositionNow = true;
		//リムーブの有無でサイズ調整
    if((GameObject.Find("MenuOfficeManager").GetComponent<MenuOfficeManager>().modeType ==   MenuOfficeManager.ModeTypeEnum.Comp && !isSelectBase) 
       || GameObject.Find("MenuOfficeManager").GetComponent<MenuOfficeManager>().modeType ==   MenuOfficeManager.ModeTypeEnum.Sell){
      uigrid.transform.parent.GetComponent<UIPanel>().clipRange = new Vector4(0, -30, 660, 510);
    }else{
      uigrid.transform.parent.GetComponent<UIPanel>().clipRange = new Vector4(0, -70, 660, 580);
    }
    // Clears MenuOfficeManager's isSelectMenu once the list has been laid out.
    GameObject.Find("MenuOfficeManager").GetComponent<MenuOfficeManager>().isSelectMenu = false;
	}

	/// <summary>
	/// Drops every selection and zeroes the total. A card counts as marked when the first UILabel
	/// found in its children is enabled; that label and the first UISprite found are then hidden,
	/// and the character is tinted white again.
	/// </summary>
	private void resetAllSelect(){
    selectUserIdolList = new List<long>();
    sellPrice = 0;
		GameObject.Find("Label_SellCount").GetComponent<UILabel>().text = "合計移籍金\n" + 0;
		GameObject uigrid = this.gameObject.transform.FindChild ("Menu").FindChild ("UIGrid_IdolList").gameObject;
		foreach (Transform child in uigrid.transform) {
			if(child.gameObject.GetComponentInChildren<UILabel>().enabled){
				child.gameObject.GetComponentInChildren<UILabel>().enabled = false;
				child.gameObject.GetComponentInChildren<UISprite>().enabled = false;
				child.GetChild(0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite>().color = Color.white;
			}
		}
  }

  //全てのアイドルクリック判定をON,OFF
  //カードクリック後、リスト生成するまでクリック不能(重複防ぎ)
  private void setActiveAllIcon(bool val){
    // Every grid child needs a BoxCollider, or GetComponent returns null and this throws.
    GameObject uigrid = this.gameObject.transform.FindChild ("Menu").FindChild ("UIGrid_IdolList").gameObject;
    foreach (Transform child in uigrid.transform) {
      child.gameObject.GetComponent<BoxCollider>().enabled = val;
    }
  }

  //アイコン状態表示
  private void setIconStatus(GameObject obj,string name){
    // Besides the Comp base case, this is how Sprite_new gets enabled. MakePixelPerfect resizes
    // the sprite to the new icon's native size.
    obj.transform.GetChild (0).FindChild ("Sprite_new").GetComponent<UISprite> ().enabled = true;
    obj.transform.GetChild (0).FindChild ("Sprite_new").GetComponent<UISprite> ().spriteName = name;
    obj.transform.GetChild (0).FindChild ("Sprite_new").GetComponent<UISprite>().MakePixelPerfect ();
  }

	/// <summary>
	/// Toggles one idol in or out of the sale or material selection, reading the current state from
	/// whether SelectNumber's label is shown. Prices come from idolLvList[lv-1], e.g. selecting
	/// idols worth 300 and 500 gives 800, and deselecting the first leaves 500.
	/// </summary>
	private void addSelectList(GameObject select){
    //選択したアイドルのインスタンス
		UserIdol selectIdol = select.GetComponent<IdolStatus>().userIdol;
		Idol idol = DataManager.getIdolData (selectIdol.idolId);
		//選択したアイドルオブジェクト
		GameObject obj = select.transform.GetChild(0).FindChild("SelectNumber").gameObject;
		if(obj.GetComponentInChildren<UILabel>().enabled){
			selectUserIdolList.Remove(selectIdol.id);
			obj.GetComponentInChildren<UILabel>().enabled = false;
			obj.GetComponentInChildren<UISprite>().enabled = false;
			select.transform.GetChild(0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite>().color = Color.white;
			sellPrice -= idol.idolLvList[selectIdol.lv - 1].sellPrice;
			GameObject.Find("Label_SellCount").GetComponent<UILabel>().text = "合計移籍金\n" + sellPrice;
		}else if(selectUserIdolList.Count<10){
			selectUserIdolList.Add(selectIdol.id);
			Debug.Log("count:" + selectUserIdolList.Count);
			obj.GetComponentInChildren<UILabel>().enabled = true;
			obj.GetComponentInChildren<UISprite>().enabled = true;
			select.transform.GetChild(0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite>().color = this.noSelectColor;
			sellPrice += idol.idolLvList[selectIdol.lv - 1].sellPrice;
			GameObject.Find("Label_SellCount").GetComponent<UILabel>().text = "合計移籍金\n" + sellPrice;
		}else{
			GameObject.Find("NaviManager").GetComponent<NaviManager>().SetNaviWindow("１０人までしか選択できません");
		}
  }

	/// <summary>
	/// Routes a tap in this order: remove card, team-icon card (while not choosing the base),
	/// numbered card, dimmed card, and otherwise opens SelectUnitWindow. The first three cases
	/// after the remove card hand the card to MenuOfficeManager.selectIdolItem.
	/// </summary>
	private void selectIdolItem(GameObject selectObj){

    UserIdol selScript = selectObj.GetComponent<IdolStatus>().userIdol;
    if(selectObj.GetComponent<teamPosition>().isRemove)
    {
      //引継ぎウィンドウで外すを選択した時の動作
      //引継ぎ用画面の場合は、相手オブジェクトのアバターを参照することに変更
			if(GameObject.Find("MenuOfficeManager").GetComponent<MenuOfficeManager>().modeType ==   MenuOfficeManager.ModeTypeEnum.Team){
				// Team mode sends the stored selectUserItem; other modes send the tapped remove
				// card itself.
				target.SendMessage("removeTeamIdol",selectUserItem);
			}else{
				target.SendMessage("removePartnerIdol",selectObj);
			}
    }else if(selectObj.transform.GetChild(0).FindChild ("Sprite_new").GetComponent<UISprite>().spriteName == "icon_team" && !isSelectBase){
      //編成中をタップした時の動作
      GameObject.Find("MenuOfficeManager").SendMessage ("selectIdolItem", selectObj);
    }else if(selectObj.transform.GetChild(0).FindChild("SelectNumber").GetComponentInChildren<UILabel>().enabled){
      //売却対象の時の動作
      GameObject.Find("MenuOfficeManager").SendMessage ("selectIdolItem", selectObj);
    }else if(selectObj.transform.GetChild(0).FindChild ("Sprite_chara").gameObject.GetComponent<UISprite>().color == noSelectColor){
      // The tint is compared with noSelectColor exactly, so gray or white cards fall through to
      // the window below.
      GameObject.Find("MenuOfficeManager").SendMessage ("selectIdolItem", selectObj);
    }else{
			if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 3300){
				// When the stored STORY value equals 3300, the tutorial arrow is placed at a fixed
				// position.
				GameObject.Find("SceneManager").GetComponent<TutorialManager>().setArrow(120,-25,0);
			}
      // Colliders stay off until the next setIdolItem call re-enables them.
      setActiveAllIcon(false);
      GameObject selectUnit = GameObject.Find ("SelectUnitWindow");
      selectUnit.GetComponent<SetSelectUnitWindow> ().setWindow (selScript,GameObject.Find ("MenuOfficeManager"),selectFunctionName,selectObj);
    }
  }

	private void selectIdolStatus(GameObject selectIdolObj){
		// View-mode handler; passes the card's user idol to SceneManager.viewIdolData.
		SceneManager.viewIdolData(selectIdolObj.GetComponent<IdolStatus>().userIdol);
	}

  public static void sortUserIdolList(SortTypeEnum type){
    // A new list is built from the map's values each call. Assigning ui.idol here lets the
    // comparers and Team mode's leader and allowPlay checks read master data.
    DataManager.userIdolList = new List<UserIdol>();
    foreach (UserIdol ui in DataManager.userIdolMap.Values) {
      Idol idol = DataManager.getIdolData(ui.idolId);
      ui.idol = idol;
      DataManager.userIdolList.Add(ui);
    }
		if (type == SortTypeEnum.Level) {
			DataManager.userIdolList.Sort (delegate(UserIdol myUserIdol1, UserIdol myUserIdol2) {
				// Returning second minus first puts higher values first, e.g. lv 30 against lv 20
				// gives -10, so the lv 30 idol comes first. Ties go to sortUsderIdolSecondKey.
				int a = myUserIdol2.lv - myUserIdol1.lv;
				if (a == 0)	a = sortUsderIdolSecondKey (myUserIdol1, myUserIdol2);
				return a;
			}
			);
		}else if (type == SortTypeEnum.Appeal) {
			DataManager.userIdolList.Sort (delegate(UserIdol myUserIdol1, UserIdol myUserIdol2) {
				int a = myUserIdol2.idol.idolLvList[myUserIdol2.lv-1].attack - myUserIdol1.idol.idolLvList[myUserIdol1.lv-1].attack;
				if (a == 0)	a = sortUsderIdolSecondKey (myUserIdol1, myUserIdol2);
				return a;
			}
			);
		}else if (type == SortTypeEnum.HP) {
      DataManager.userIdolList.Sort (delegate(UserIdol myUserIdol1, UserIdol myUserIdol2) {
				int a = myUserIdol2.idol.idolLvList[myUserIdol2.lv-1].hp - myUserIdol1.idol.idolLvList[myUserIdol1.lv-1].hp;
				if (a == 0)	a = sortUsderIdolSecondKey (myUserIdol1, myUserIdol2);
				return a;
			}
			);
    }else if (type == SortTypeEnum.Mental) {
      DataManager.userIdolList.Sort (delegate(UserIdol myUserIdol1, UserIdol myUserIdol2) {
				int a = myUserIdol2.idol.idolLvList[myUserIdol2.lv-1].defence - myUserIdol1.idol.idolLvList[myUserIdol1.lv-1].defence;
				if (a == 0)	a = sortUsderIdolSecondKey (myUserIdol1, myUserIdol2);
				return a;
			}
			);
    }else if (type == SortTypeEnum.Rare) {
      DataManager.userIdolList.Sort (delegate(UserIdol myUserIdol1, UserIdol myUserIdol2) {
				int a = myUserIdol2.idol.rare - myUserIdol1.idol.rare;
				if (a == 0)	a = sortUsderIdolSecondKey (myUserIdol1, myUserIdol2);
				return a;
			}
			);
    }else if (type == SortTypeEnum.Element) {
      DataManager.userIdolList.Sort (delegate(UserIdol myUserIdol1, UserIdol myUserIdol2) {
				// Element alone sorts ascending, first minus second.
				int a = myUserIdol1.idol.element - myUserIdol2.idol.element;
				if (a == 0)	a = sortUsderIdolSecondKey (myUserIdol1, myUserIdol2);
				return a;
			}
			);
    }
  }
  /// <summary>
  /// Tie-breaker chain: element, personId and orderNo ascending; rare, lv, skillLv and ex
  /// descending. It returns 0 only when all of these match, and List.Sort is not stable, so such
  /// idols can appear in either order.
  /// </summary>
  public static int sortUsderIdolSecondKey(UserIdol myUserIdol1, UserIdol myUserIdol2){
    int a = myUserIdol1.idol.element - myUserIdol2.idol.element;
    if (a == 0)	a = myUserIdol1.idol.personId - myUserIdol2.idol.personId;
    if (a == 0)	a = myUserIdol2.idol.rare - myUserIdol1.idol.rare;
    if (a == 0)	a = myUserIdol1.idol.orderNo - myUserIdol2.idol.orderNo;
    if (a == 0)	a = myUserIdol2.lv - myUserIdol1.lv;
    if (a == 0)	a = myUserIdol2.skillLv - myUserIdol1.skillLv;
    if (a == 0) a = myUserIdol2.ex - myUserIdol1.ex;
    return a;
  }
}
