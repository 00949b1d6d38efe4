/*
 * Pulses the alpha of every UIWidget found under this object in Start, stepping 0.02 per frame
 * down past 0, then up past 1.5, and back.
 */
using UnityEngine;

public class FadePanel : MonoBehaviour {

	public float duration = 1.0f;

	private float mStart;
	private UIWidget[] mWidgets;
	private bool isFadeOut;
	public float alpha;

	void Start () {
		
		isFadeOut = true;
		mStart=Time.realtimeSinceStartup;
		mWidgets=GetComponentsInChildren<UIWidget>();
		
	}
	
	void Update () {
		

		if(isFadeOut){

			//透明化
			alpha-=0.02f;
			foreach(UIWidget w in mWidgets){

				Color c=w.color;
				c.a=alpha;
				w.color=c;

			}
			
			if(alpha<0f){

				isFadeOut=false;

			}


		}else{

			//不透明化
			alpha+=0.02f;
			foreach(UIWidget w in mWidgets){
				
				Color c=w.color;
				c.a=alpha;
				w.color=c;
				
			}

			
			// Rising from 0 to 1.5 takes 75 frames.
			if(alpha>1.5f){

				isFadeOut=true;

			}
			
		}

	}

	
}//endclass
