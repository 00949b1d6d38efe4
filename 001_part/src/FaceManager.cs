/*
 * Animates a face by swapping the main texture of an eye material and a mouth material found by
 * name on this renderer. Each frame, Update compares eyeState and mouthState case-insensitively.
 * It then either sets a fixed texture or runs a timed cycle: a blink coroutine every five seconds
 * in NORMAL, and an open/close mouth toggle every 0.2 seconds in SING. Nothing runs while no eye
 * material was found.
 */
using System;
using System.Collections;
using UnityEngine;

public class FaceManager : MonoBehaviour {
	public const float INTERVAL_EYE = 5;
	public const float INTERVAL_MOUTH = 0.2f;

	public Texture2D eye_001;
	public Texture2D eye_002;
	public Texture2D eye_003;
	public Texture2D eye_004;

	public Texture2D mouth_001;
	public Texture2D mouth_002;

	public float timer;
	public float timer2;

	public string eyeState;
	public string mouthState;

	private Material eyeMaterial = null;
	private Material mouthMaterial = null;

	void Start () {

		//基本的には0.2秒間隔でくちパクのパターンを処理する為タイマーを使用
		timer = 0;
		timer2 = 0;

		//目は通常とウインク、カワイイしぐさ
		eyeState = "NORMAL";
		mouthState = "CLOSE";

		// "eye" is tested first, so a material whose name holds both words becomes the eye
		// material; with several matches the last one wins.
		foreach (Material m in renderer.materials) {
			if (m.name.Contains ("eye")) {
				this.eyeMaterial = m;
				continue;
			} else if (m.name.Contains ("mouth")) {
				this.mouthMaterial = m;
			}
		}
		
	}
	
	void Update () {
	if(this.eyeMaterial!=null){//アイドルに目のオブジェクトがない場合(０８版以前の画像データの場合は目が貼り付いている状態)

		//目パチ関連
		timer+=Time.deltaTime;
	 	if(eyeState.ToUpper()=="NORMAL"){

			// timer keeps counting in the other eye states, so after more than five seconds in
			// WINK, a return to NORMAL blinks on the very next frame.
			if(timer>INTERVAL_EYE){
				timer=0;
				StartCoroutine("blinkEyes");
			}

		}else if(eyeState.ToUpper()=="WINK"){

			eyeMaterial.mainTexture = this.eye_002;

		}else if(eyeState.ToUpper()=="CLOSE"){

			eyeMaterial.mainTexture = this.eye_003;

		}else if(eyeState.ToUpper()=="SMILE"){

			eyeMaterial.mainTexture = this.eye_004;
		
		}

		//くちパク関連
		

		timer2+=Time.deltaTime;
		if(mouthState.ToUpper()=="SING"){

			if(timer2>INTERVAL_MOUTH){
				timer2=0;
				sing();
			}

		}else if(mouthState.ToUpper()=="OPEN"){

			mouthMaterial.mainTexture = this.mouth_001;

		}else if(mouthState.ToUpper()=="CLOSE"){

			mouthMaterial.mainTexture = this.mouth_002;

		}
	}//end if

	}

	IEnumerator blinkEyes(){

		eyeMaterial.mainTexture = this.eye_003;
		yield return new WaitForSeconds(0.1f);
		eyeMaterial.mainTexture = this.eye_001;

	}

	private void sing(){

		if(mouthMaterial.mainTexture==this.mouth_002){
			mouthMaterial.mainTexture = this.mouth_001;
		}else{
			mouthMaterial.mainTexture = this.mouth_002;
		}

	}
	

}//endclass
