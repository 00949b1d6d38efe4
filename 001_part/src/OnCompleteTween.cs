using UnityEngine;

public class OnCompleteTween : MonoBehaviour {
	
	public string targetName;
	public string functionName;
		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Called by name from an iTween "oncomplete"; relays to the object named targetName, which
	/// must exist in the scene.
	/// </summary>
	public void onComplete () {

		Debug.Log("on");
		
		
		GameObject.Find(targetName).SendMessage(functionName);
	}


}
