/*
 * Fills and runs a window that shows one user idol's status and lets the player choose it.
 * setWindow stores the caller object, the name of its callback and the chosen object, fills the
 * title and the status panel, then slides the window in. Select and Return both slide it back and
 * send returnStatus to the caller; Select then also sends the stored callback with the chosen
 * object. setIdolStatusWindow takes its panel as a parameter, so it can fill any panel with the
 * same child layout.
 */
using UnityEngine;
using idol.entity;
public class SetSelectUnitWindow : MonoBehaviour {


	public GameObject target;
	public string selectFunctionName;
	public GameObject selectIdolObj;


	/// <summary>
	/// Replaces the object that PushSelect and PushIdolData act on. It takes a single GameObject,
	/// so it can be reached by SendMessage.
	/// </summary>
	void setSelectObj(GameObject obj){
		selectIdolObj = obj;
	}

	void PushSelect(){

		// PushReturn runs first, so the caller receives returnStatus before the selection
		// callback.
		PushReturn();

		target.SendMessage(selectFunctionName, selectIdolObj);
	}

	void PushIdolData(){

		
		// The flag is set before the data view opens. IdolDataWindow must be active for Find to
		// locate it.
		GameObject.Find("IdolDataWindow").GetComponent<IdolStatusManager>().isBackStatusWindow = true;

		// selectIdolObj must carry an IdolStatus component, whose userIdol is shown.
		SceneManager.viewIdolData(selectIdolObj.GetComponent<IdolStatus>().userIdol);
		
		SceneManager.slideBackWindow(this.gameObject, null);
	}

	void PushReturn(){

		SceneManager.slideBackWindow(this.gameObject, null);

		target.SendMessage("returnStatus");


	}

	public void setWindow(UserIdol userIdol, GameObject _target, string _functionName, GameObject _selectObj){

		target = _target;
		selectFunctionName = _functionName;

		selectIdolObj = _selectObj;

		// Master idol data is looked up by the user idol's idolId; the title shows its name.
		Idol idolData = DataManager.getIdolData(userIdol.idolId);
		transform.FindChild("Label_title").GetComponent<UILabel>().text = idolData.name;

		GameObject idolStatusWindow = transform.FindChild("IdolStatusWindow").gameObject;
		setIdolStatusWindow(userIdol, idolStatusWindow);

		
		// Slides this window in with nothing to slide out; PushReturn passes null the other way.
		SceneManager.slideWindow(null, this.gameObject);
	}


	public void setIdolStatusWindow(UserIdol userIdol, GameObject window){


		Idol idolData = DataManager.getIdolData(userIdol.idolId);

		AtlasManager atlasManager = GameObject.Find("AtlasManager").GetComponent<AtlasManager>();


		window.transform.FindChild("Back").FindChild("Chara_status").GetComponentInChildren<UISprite>().atlas = atlasManager.setAtlas(idolData.atlasNo);

		// The sprite name is the idol id left-padded with zeros to 8 digits, so id 123 gives
		// icon_00000123.
		window.transform.FindChild("Back").FindChild("Chara_status").GetComponent<UISprite>().spriteName = "icon_" + idolData.id.ToString().PadLeft(8, '0');

		//属性に関する部分をAtlasManagerに集約する
		window.transform.FindChild("Back").FindChild("Sprite_frame").GetComponent<UISprite>().spriteName = atlasManager.serElementFrameName(idolData.getElementLabel());

		// The back frame name is the element frame name with _back appended.
		window.transform.FindChild("Back").FindChild("Sprite_frame_back").GetComponent<UISprite>().spriteName = atlasManager.serElementFrameName(idolData.getElementLabel()) + "_back";

		window.transform.FindChild("Back").FindChild("Sprite_rare").GetComponentInChildren<UISprite>().spriteName = "star" + idolData.rare.ToString();

		// The rarity strip is 20 units wide per star. For rare 3, the sprite is star3 and the
		// scale is 60 x 20.
		window.transform.FindChild("Back").FindChild("Sprite_rare").transform.localScale = new Vector3(idolData.rare * 20, 20,1);
		
		// An idol with skillId 0 shows the text 無し in place of a skill level.
		if(idolData.skillId == 0){

			window.transform.FindChild("Label_skillLv").GetComponent<UILabel>().enabled = true;
			window.transform.FindChild("Label_skillLv_header").GetComponent<UILabel>().enabled = true;
			window.transform.FindChild("Label_skillLv").GetComponent<UILabel>().text = "無し";
			
		}else{
			
			
			// An idol with a skill but no level entries gives role 1 an error message and leaves
			// the skill labels untouched. Any other role falls to the else branch and sees
			// skillLv.
			if(idolData.skill.skillLvList.Count == 0 && DataManager.myUser.role == 1){

				GameObject.Find("NaviManager").SendMessage("SetNaviWindow", "エラー\nLV別スキル情報が設定されていません");

			}else{
				
				window.transform.FindChild("Label_skillLv").GetComponent<UILabel>().enabled = true;
				window.transform.FindChild("Label_skillLv_header").GetComponent<UILabel>().enabled = true;
				
				window.transform.FindChild("Label_skillLv").GetComponent<UILabel>().text =  userIdol.skillLv.ToString();
				
			}
			
		}
		// With lv 0 every level and stat label is left as it was. Otherwise lv is 1-based: stats
		// come from idolLvList[lv - 1], so lv must lie between 1 and the list count.
		if(userIdol.lv != 0){

			window.transform.FindChild("Label_lv").GetComponent<UILabel>().enabled = true;

			window.transform.FindChild("Label_lv_header").GetComponent<UILabel>().enabled = true;

			// Shows the level over the list size; lv 5 with 40 entries gives 5/40.
			window.transform.FindChild("Label_lv").GetComponent<UILabel>().text = userIdol.lv.ToString() + "/" + idolData.idolLvList.Count;

			// Cost is optional, and the Transform's Unity bool check skips it when the panel has
			// no Label_cost. When Label_cost exists, Label_cost_header must exist too.
			if(window.transform.FindChild("Label_cost")){
				window.transform.FindChild("Label_cost").GetComponent<UILabel>().enabled = true;
				window.transform.FindChild("Label_cost_header").GetComponent<UILabel>().enabled = true;
				window.transform.FindChild("Label_cost").GetComponent<UILabel>().text = idolData.teamCost.ToString();
			}
			window.transform.FindChild("Label_hp").GetComponent<UILabel>().enabled = true;
			window.transform.FindChild("Label_hp_header").GetComponent<UILabel>().enabled = true;
			window.transform.FindChild("Label_hp").GetComponent<UILabel>().text = idolData.idolLvList[userIdol.lv - 1].hp.ToString();			
			
			window.transform.FindChild("Label_mental").GetComponent<UILabel>().enabled = true;
			// Mental shows defence and appeal shows attack; no header label is enabled for either
			// here.
			window.transform.FindChild("Label_mental").GetComponent<UILabel>().text = idolData.idolLvList[userIdol.lv - 1].defence.ToString();
			
			window.transform.FindChild("Label_appeal").GetComponent<UILabel>().enabled = true;
			window.transform.FindChild("Label_appeal").GetComponent<UILabel>().text = idolData.idolLvList[userIdol.lv - 1].attack.ToString();
			
			window.transform.FindChild("sprite_appeal").GetComponent<UISprite>().enabled = true;
			window.transform.FindChild("sprite_appeal").GetComponent<UISprite>().spriteName = atlasManager.serElementIconName(idolData.getElementLabel());
			
			// The mental icon is only switched on; its sprite name is never set here.
			window.transform.FindChild("sprite_mental").GetComponent<UISprite>().enabled = true;
			
		}
	}
}
