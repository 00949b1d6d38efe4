/*
 * Runs a reveal sequence. Start hides the character, label and star particles, and caches both
 * curtains. startAnimation opens the curtains and, one second later, calls onComplete. onComplete
 * reveals the label and character, grows the label, plays a sound and starts the stars, then
 * starts endAnimation, which sends "resultGacha" two seconds later.
 */
using UnityEngine;
using System.Collections;

public class MenuGachaAnimationOld : MonoBehaviour {

	// Use this for initialization
	void Start () {
		isPush = false;
		
		GameObject.Find ("Chara").GetComponent<UITexture>().color = Color.black;
		GameObject.Find ( "GetLabel" ).GetComponent<UILabel>().enabled = false;
		GameObject.Find ("Stars2").GetComponent<ParticleSystem>().enableEmission = false;
		
		// These lookups replace any curtains assigned in the inspector, and they must run before
		// startAnimation uses the curtain fields.
		cutain_left = GameObject.Find("curtain_left");
		cutain_right = GameObject.Find("curtain_right");
	}
	
	void action() {
		
	}
	
	IEnumerator startAnimation(){
		
		Debug.Log ("startAnimation");
		GameObject label = GameObject.Find ( "GetLabel" );
		label.transform.localScale = new Vector3 ( 1f, 1f, 1f );
		
		// Snapping to ±160 before tweening makes every run open from the same closed position.
		cutain_left.transform.localPosition = new Vector3 ( -160, 0, 0 );
		cutain_right.transform.localPosition = new Vector3 ( 160, 0, 0 );
		
		iTween.MoveTo ( cutain_left , iTween.Hash("x", -400, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic) );
		iTween.MoveTo ( cutain_right , iTween.Hash("x", 400, "time", 0.4f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic) );
		
		yield return new WaitForSeconds ( 1f );
		
		onComplete();
	}
	
	void onComplete(){
		Debug.Log ("onComplete");
		
		Debug.Log ("particle");
		
		GameObject label = GameObject.Find ( "GetLabel" );
		label.transform.localScale = new Vector3 ( 1f, 1f, 1f );
		label.GetComponent<UILabel>().enabled = true;
		
		GameObject.Find ("Chara").GetComponent<UITexture>().color = Color.white;
		
		
		// Grows the label from 1 to 48 over two seconds.
		iTween.ScaleTo ( label , iTween.Hash(
		   "x", 48,
		   "y", 48,
		   "time", 2f,
		   "islocal", true,
		   "easetype", iTween.EaseType.easeInOutElastic)  
		);
		
		NGUITools.PlaySound ( funfale, DataManager.SE_VOLUME );
		
		GameObject.Find ("Stars2").GetComponent<ParticleSystem>().enableEmission = true;
		// The two-second wait matches the label's two-second scale tween.
		StartCoroutine("endAnimation");
	}
	
	IEnumerator endAnimation(){
		yield return new WaitForSeconds ( 2f );
		// Only reaches methods on components of this GameObject.
		SendMessage("resultGacha");
	
	}
	
	public GameObject cutain_left;
	public GameObject cutain_right;
	
	
	bool isPush;
	public bool repeat;
	public AudioClip drumroll;
	public AudioClip funfale;
}
