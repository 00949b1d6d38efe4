/*
 * Plays a timed reward sequence when action is called: Chara slides up, two icons rise from below
 * and light up, a rainbow appears, then a fanfare plays while GetLabel grows and a flash is
 * attached to Chara. The Chara, Movie and GetLabel objects must already exist in the scene.
 */
using UnityEngine;
using System.Collections;

public class MenuTraningAnimation : MonoBehaviour
{
		public GameObject iconObj;
		public GameObject effectObj;
		public GameObject rainbowObj;
		public GameObject flashObj;

		public AudioClip funfale;
		// Use this for initialization
		void Start ()
		{

		}

		void action ()
		{
				StartCoroutine ("startAnimation");
		}

		IEnumerator startAnimation ()
		{
				yield return new WaitForSeconds (1f);
				iTween.MoveTo (GameObject.Find ("Chara"), iTween.Hash ("y", -120f, 
						"time", 1.0f, 
						"islocal", true, 
						"easetype", iTween.EaseType.easeOutCubic));
				
				yield return new WaitForSeconds (2f);

				// Icons start at x 0 and 140, 800 units down, and rise to y -120 over one second,
				// 0.2 seconds apart.
				for (int i = 0; i < 2; i++) {
						GameObject iconClone = Instantiate (iconObj)as GameObject;
			
						iconClone.transform.parent = GameObject.Find ("Movie").transform;
						iconClone.transform.localScale = new Vector3 (96, 96, 1);
						iconClone.transform.localPosition = new Vector3 (0 + i * 140, -800, -2.5f);
								
						iconClone.GetComponentInChildren<UISprite> ().depth = 0;
						iTween.MoveTo (iconClone, iTween.Hash ("y", -120f, 
								"time", 1.0f, 
								"islocal", true, 
								"easetype", iTween.EaseType.easeOutCubic));
						// setEffect waits one second, the length of the rise, so each icon's
						// lights turn on as it arrives.
						StartCoroutine ("setEffect", iconClone);
						yield return new WaitForSeconds (0.2f);
				}

				yield return new WaitForSeconds (1.5f);
				GameObject rainbowClone = Instantiate (rainbowObj)as GameObject;
				rainbowClone.transform.parent = GameObject.Find ("Movie").transform;
				rainbowClone.transform.localPosition = new Vector3 (1000f, 0f, 0f);

				yield return new WaitForSeconds (2.4f);

				NGUITools.PlaySound (funfale, DataManager.SE_VOLUME);
				GameObject label = GameObject.Find ("GetLabel");
				// Scale is reset to 1 so the elastic tween grows the label from 1 to 64.
				label.transform.localScale = new Vector3 (1f, 1f, 1f);
				label.GetComponent<UILabel> ().enabled = true;

				iTween.ScaleTo (label, iTween.Hash (
						"x", 64, "y", 64,
						"time", 2.0f, 
						"islocal", true, 
						"easetype", iTween.EaseType.easeInOutElastic));

				GameObject flashClone = Instantiate (flashObj)as GameObject;
				flashClone.transform.parent = GameObject.Find ("Chara").transform;
				flashClone.transform.localPosition = new Vector3 (0f, -3f, 120f);

		}

		IEnumerator setEffect (GameObject obj)
		{
				yield return new WaitForSeconds (1f);

				Transform light = obj.transform.FindChild ("lightEffect");
				// The object must have a lightEffect child; each of its children is activated.
				foreach (Transform child in light) {
						child.gameObject.SetActive (true);
				}
		}
}
