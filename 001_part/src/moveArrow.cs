/*
 * Makes an enabled sprite oscillate sideways, stepping 0.002 units at most once per frame once
 * 0.01 seconds have passed.
 */
using UnityEngine;

public class moveArrow : MonoBehaviour {
	public const float INTERVAL = 0.01f;
	public float timer = 0f;
	private bool	rev = false;
	private int		count = 0;

	public UISprite			sprite;

	// Use this for initialization
	void Awake () {
		sprite = GetComponent<UISprite>();
	}

	void Update(){
		if(sprite.enabled){
			timer += Time.deltaTime;
			if(timer > INTERVAL){
				timer = 0f;
				setMove();
			}
		}
	}

	/// <summary>
	/// Count swings between -1 and 11, so each sweep is 12 steps (0.024 units), except the first
	/// rightward sweep, which is one step.
	/// </summary>
	void setMove(){
		if(rev){
			transform.Translate(Vector3.left*0.002f);
			count++;
			if(count>10) rev = false;
		}
		else{
			transform.Translate(Vector3.right*0.002f);
			count--;
			if(count<0) rev = true;
		}
	}
}
