using UnityEngine;

/// <summary>
/// Holds the stage cameras as children: setActive turns on the one named positionName and off the
/// others, and plays its action (an animation of that name) over time seconds.
/// </summary>
public class CameraManager : MonoBehaviour {

	public string actionName;

	public void setActive (string positionName, string action, float time)
	{
		foreach (Transform child in transform) {
			child.GetComponent<Camera> ().enabled = child.name == positionName;
		}
		actionName = action;
		Animation animation = transform.FindChild (positionName).GetComponent<Animation> ();
		if (animation != null && animation.Play (action)) {
			animation [action].speed = time > 0f ? animation [action].length / time : 1f;
		}
	}
}
