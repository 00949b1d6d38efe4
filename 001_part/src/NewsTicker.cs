using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On "Label_news": shows each news title in turn, every interval seconds, through
/// MenuManager.setScrollNews.
/// </summary>
public class NewsTicker : MonoBehaviour {

	public float interval = 5.0f;
	private List<string> newsList = new List<string> ();
	private int index;
	private float nextTime;

	public void setList (List<string> list)
	{
		newsList = list;
		index = 0;
		nextTime = Time.time + interval;
	}

	void Update ()
	{
		if (newsList.Count > 1 && Time.time >= nextTime) {
			index = (index + 1) % newsList.Count;
			nextTime = Time.time + interval;
			GameObject.Find ("MenuManager").SendMessage ("setScrollNews", newsList [index]);
		}
	}
}
