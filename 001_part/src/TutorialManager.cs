/*
 * Advances a tutorial whose step number is kept in PlayerPrefs under PlayerPrefsManager.STORY.
 * Each startTutorial call reads the step and shows the message stored under the same number in
 * TutorialMessageManager.tutorialMessageDic. It then writes the next step and moves the arrow,
 * locks or unlocks whatever that step needs. navi and arrow are cached in Start, so startTutorial
 * must run after it. A step with no branch, such as 0, 600 or 2750, changes nothing.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

	public NaviManager navi;

	public GameObject arrow;

	// Use this for initialization
	void Start () {
		navi = GameObject.Find("NaviManager").GetComponent<NaviManager>();

		arrow = GameObject.Find("TutorialArrow");

	}

	/// <summary>
	/// Each call runs at most one branch, so the stored step advances once per call.
	/// </summary>
	void startTutorial(){

		// Step 100 turns on the navi's tutorial mode and locks the scout button.
		if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 100){

			navi.isTutorial = true;

			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[100]);

			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 200);

			// Find returns null for a missing or inactive object, so the button is locked only
			// when found.
			if(GameObject.Find("Button_scout")){
				GameObject.Find("Button_scout").GetComponent<UIButton>().isEnabled = false;
			}
			
		
		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 200){
			
			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[200]);

			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 300);

			// Arrow coordinates are local to the arrow's parent; an angle of 90 turns it a quarter
			// turn about z.
			setArrow(-259, -380,90);


		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 300){
			
			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[300]);


			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 400);

			setArrow(0, 240,90);
			
			
		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 400){
			
			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[400]);


			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 500);


		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 500){

			// Step 500 hides the arrow left by earlier steps instead of moving it.
			arrow.GetComponent<UISprite>().enabled = false;
			
			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[500]);
			
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 600);
			
			
		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2300){
			
			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[2300]);
			
			// 2300 jumps straight to 2600; no 2400 or 2500 branch exists here.
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 2600);
			
			
		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2600){

			setArrow(52, -380,90);
			
			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[2600]);
			
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 2700);


		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2700){

			
			setArrow(60, -20, 90);
			

			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[2700]);
			
			// 2750 has no branch, so further calls do nothing while the step stays there.
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 2750);


		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2800){
					

		// Step 2800 re-enters tutorial mode, locks scout and gacha, and unlocks office. It writes
		// 3000, skipping the 2900 branch.
		navi.isTutorial = true;

			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[2800]);

		PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 3000);

			if(GameObject.Find("Button_scout")){
				GameObject.Find("Button_scout").GetComponent<UIButton>().isEnabled = false;
			}

			if(GameObject.Find("Button4_gacha")){
				GameObject.Find("Button4_gacha").GetComponent<UIButton>().isEnabled = false;
			
			}
			if(GameObject.Find("Button2_office")){
				GameObject.Find("Button2_office").GetComponent<UIButton>().isEnabled = true;
			}

		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 2900){
			setArrow(-210, 415,0);

			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[2900]);

			// 2900 also leads to 3000, so both paths reach the same next step.
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 3000);

		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 3000){

			
			setArrow(-155, -385,90);
			

			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[3000]);
			
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 3100);
			

		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 3100){
			
			
			setArrow(220, 210,0);
			
			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[3100]);
			
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 3200);

			// These five buttons are found without null checks, so all five objects must be active
			// when step 3100 runs.
			GameObject.Find("2_Menu_Traning").GetComponentInChildren<UIButton>().isEnabled = false;
			GameObject.Find("3_Menu_GradeUp").GetComponentInChildren<UIButton>().isEnabled = false;
			GameObject.Find("4_Menu_Member").GetComponentInChildren<UIButton>().isEnabled = false;
			GameObject.Find("5_Menu_Sell").GetComponentInChildren<UIButton>().isEnabled = false;
			GameObject.Find("6_Menu_UserBox").GetComponentInChildren<UIButton>().isEnabled = false;


			
		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 3200){


			setArrow(140, 145, 0);
			
			
			
			// Step 3200 blocks clicks on the team item, on members 0, 2 and 3, and on the data and
			// back buttons of SelectUnitWindow. Member1 is left clickable.
			GameObject.Find("TeamItem0").GetComponent<BoxCollider>().enabled = false;
			
			GameObject.Find("TeamItem0").transform.FindChild("Member0").FindChild("Back").FindChild("Chara_status").GetComponent<BoxCollider>().enabled = false;
			
			GameObject.Find("TeamItem0").transform.FindChild("Member2").FindChild("Back").FindChild("Chara_status").GetComponent<BoxCollider>().enabled = false;
			
			GameObject.Find("TeamItem0").transform.FindChild("Member3").FindChild("Back").FindChild("Chara_status").GetComponent<BoxCollider>().enabled = false;
			
			GameObject.Find("SelectUnitWindow").transform.FindChild("Button_data").GetComponent<UIButton>().isEnabled = false;
			
			GameObject.Find("SelectUnitWindow").transform.FindChild("Button_back").GetComponent<UIButton>().isEnabled = false;
			


			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[3200]);
			
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 3300);
			

		}else if(PlayerPrefs.GetInt(PlayerPrefsManager.STORY) == 3300){


			// Step 3300 hides the arrow and undoes every lock set in 3100 and 3200. It also
			// re-enables the main menu through MenuManager and turns on the home button.
			arrow.GetComponent<UISprite>().enabled = false;

			navi.SetNaviWindow(TutorialMessageManager.tutorialMessageDic[3300]);
			
			PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 3400);

			GameObject.Find("2_Menu_Traning").GetComponentInChildren<UIButton>().isEnabled = true;
			GameObject.Find("3_Menu_GradeUp").GetComponentInChildren<UIButton>().isEnabled = true;
			GameObject.Find("4_Menu_Member").GetComponentInChildren<UIButton>().isEnabled = true;
			GameObject.Find("5_Menu_Sell").GetComponentInChildren<UIButton>().isEnabled = true;
			GameObject.Find("6_Menu_UserBox").GetComponentInChildren<UIButton>().isEnabled = true;

			// The bool reaches any SwitchMenuButton(bool) handler on MenuManager.
			GameObject.Find("MenuManager").SendMessage("SwitchMenuButton", true);

			if(GameObject.Find("Button7_home")){
				GameObject.Find("Button7_home").GetComponent<UIButton>().isEnabled = true;
				GameObject.Find("Button7_home").GetComponent<UIButtonMessage>().enabled = true;
			}


			GameObject.Find("TeamItem0").GetComponent<BoxCollider>().enabled = true;
			
			GameObject.Find("TeamItem0").transform.FindChild("Member0").FindChild("Back").FindChild("Chara_status").GetComponent<BoxCollider>().enabled = true;
			
			GameObject.Find("TeamItem0").transform.FindChild("Member2").FindChild("Back").FindChild("Chara_status").GetComponent<BoxCollider>().enabled = true;
			
			GameObject.Find("TeamItem0").transform.FindChild("Member3").FindChild("Back").FindChild("Chara_status").GetComponent<BoxCollider>().enabled = true;
			
			GameObject.Find("SelectUnitWindow").transform.FindChild("Button_data").GetComponent<UIButton>().isEnabled = true;
			
			GameObject.Find("SelectUnitWindow").transform.FindChild("Button_back").GetComponent<UIButton>().isEnabled = true;

			
		}
	}

	public void setArrow(int x, int y, int angle){
		
		// Scale is set near zero first, so each call makes the arrow grow to 27 x 41 over 0.5 s.
		// Position and rotation jump at once, with z fixed at -100.
		arrow.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		arrow.GetComponent<UISprite>().enabled = true;
		iTween.ScaleTo(arrow, iTween.Hash("x", 27f, "y", 41f, "z", 1f,"time", 0.5f, "easetype", iTween.EaseType.easeInElastic));
		arrow.transform.localPosition = new Vector3(x, y, -100);
		arrow.transform.localRotation = Quaternion.Euler(0,0,angle);

	}

	/// <summary>
	/// Sets eleven message flags back to 0; the STORY step itself is not changed here.
	/// </summary>
	void resetParameter(){
		PlayerPrefs.SetInt(PlayerPrefsManager.SPECIAL_STAGE_MESSAGE, 0);
		PlayerPrefs.SetInt(PlayerPrefsManager.OFFICE_MESSAGE, 0);
		PlayerPrefs.SetInt(PlayerPrefsManager.OFFICE_POWERUP_MESSAGE, 0);
		PlayerPrefs.SetInt(PlayerPrefsManager.OFFICE_GRADEUP_MESSAGE, 0);
		PlayerPrefs.SetInt(PlayerPrefsManager.OFFICE_POWERUP_MESSAGE2, 0);
		PlayerPrefs.SetInt(PlayerPrefsManager.OFFICE_GRADEUP_MESSAGE2, 0);
		PlayerPrefs.SetInt(PlayerPrefsManager.OFFICE_MEMBER_MESSAGE, 0);
		PlayerPrefs.SetInt(PlayerPrefsManager.OFFICE_SELL_MESSAGE, 0);
		PlayerPrefs.SetInt(PlayerPrefsManager.USERBOX_MESSAGE, 0);
		PlayerPrefs.SetInt(PlayerPrefsManager.SHOP_MESSAGE, 0);
		PlayerPrefs.SetInt(PlayerPrefsManager.MENU_MESSAGE, 0);
	}

}
