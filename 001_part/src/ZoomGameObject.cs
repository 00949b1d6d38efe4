/*
 * Pops the object: zoom scales it to 100 with an elastic ease over 0.2 s, then compTween settles
 * it to 80 linearly.
 */
using UnityEngine;

public class ZoomGameObject : MonoBehaviour {

	void zoom(){
		iTween.ScaleTo( gameObject,iTween.Hash( "x", 100, "y", 100,"time",0.2f,
		               "islocal" , true,
		               "easetype", iTween.EaseType.easeOutElastic,     
		               "oncomplete", "compTween" ) );
	}
	void compTween(){
		iTween.ScaleTo( gameObject,iTween.Hash( "x", 80, "y", 80,"time",0.2f,
		               "islocal" , true,
		               "easetype", iTween.EaseType.linear
		             ) );
	}
}
