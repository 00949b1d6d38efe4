/*
 * Once isStart is set, counts time until voiceClip's length is exceeded, then removes this
 * component; it plays nothing itself.
 */
using UnityEngine;

public class VoiceManager : MonoBehaviour {

	public AudioClip voiceClip;
	public bool isStart;
	private float voiceTimer;

	void Start () {
	
		isStart = false;
		voiceTimer = 0;

	}
	
	void Update () {


		if(voiceClip!=null && isStart){
		

		voiceTimer+=Time.deltaTime;
		if(voiceTimer>voiceClip.length){
			Destroy(this.gameObject.GetComponent(typeof(VoiceManager)));
		}
		
		}

	}
}
