// Stand-in for the web-view plug-in (WebViewObject): there is no browser here; it keeps the page it
// was asked to show and whether it is visible, and a page's script reaches the game through CallFromJS.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public string url;
	public bool visible;
	public int marginLeft, marginTop, marginRight, marginBottom;
	System.Action<string> callback;

	public void Init (System.Action<string> cb) { callback = cb; }
	public void LoadURL (string address) { url = address; }
	public void SetVisibility (bool v) { visible = v; }
	public void SetMargins (int left, int top, int right, int bottom) { marginLeft = left; marginTop = top; marginRight = right; marginBottom = bottom; }

	/// <summary>What the page's script sends: to the callback given to Init, else as CallFromJS to this object.</summary>
	public void EvaluateFromPage (string message)
	{
		if (callback != null) callback (message);
		else gameObject.SendMessage ("CallFromJS", message);
	}
}
