using System;

using UnityEngine;

public class WebViewManager : MonoBehaviour
{

	WebViewObject webViewObject;
	GameObject infoObj;
	public bool isWebView;
	public string url = DataManager.getHostUrl() +"/web";

	void Start ()
	{// ゲーム開始時に読み込んでおく

		infoObj = gameObject.transform.FindChild ("Info").gameObject;
		
		// Info is moved down when the screen is taller than 640:960; 1080x2160 gives scale 0.75
		// and margY (2160-1620)/(1080/640)/2 = 160.
		float dis = 640.0f/960.0f;
		Debug.Log("Screen.height:"+Screen.height);
		float nowDis = (float)Screen.width / (float)Screen.height;
		
		float scale = nowDis/dis;
		Debug.Log("scale:"+scale);
		Debug.Log("scale height:"+Screen.height *scale);
		
		float margY = 0;
		if(scale<1){
			margY = (Screen.height - Screen.height*scale)/((float)Screen.width/640.0f) /2;
		}
		Debug.Log("size:"+margY);
		
		
		infoObj.transform.localPosition -= new Vector3 (0, margY, 0);
		infoObj.SetActive(false);

		webViewObject = gameObject.GetComponent<WebViewObject> ();
	}


	void Update ()
	{

	
	}
	
	public string convertUrl(string url){
		if(url.IndexOf("http://")==-1){
			url = DataManager.getHostUrl() + url;
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor){
				int questIndex = url.IndexOf ("?");
				bool flag = (questIndex == -1) ? false : true;
				string rewriteSesion = util.HttpJson.getSessionUrlReWriteString ();

				if (flag) {
					// The rewrite string goes before the query, so /p?a=1 becomes /p<rewrite>?a=1,
					// and sid is then joined with & or ? to match.
					url = url.Insert(questIndex, rewriteSesion);
				} else {
					url = url + rewriteSesion;
				}
				// Logs only the part before the first '?' or ';', leaving session values out of
				// the log.
				Debug.Log("rewriteSession url="+url.Split('?', ';')[0]);

				if(flag){
					url = url + "&";
				}else{
					url = url + "?";
				}
				url = url + "sid="+util.HttpJson.sid;
				if(url.Contains("/web/information")){
					url = convertUrl2(url);
				}
			}
		}
		return url;
	}
	
	public string convertUrl2(string url){
		url = url + "&userId=" +DataManager.myUser.id;
		Debug.Log("Info url="+url.Split('?', ';')[0]);
		return url;
	}
	
	public void ActivateWebView (string url)
	{
		isWebView = true;
		GameObject.Find("MenuManager").SendMessage("SwitchMenuButton",false);
		GameObject.Find ("CommonCamera").transform.localPosition = new Vector3(-5000,0,0);
		GameObject.Find("MenuCamera").GetComponent<Camera>().enabled=false;
		GameObject.Find("Camera").GetComponent<Camera>().enabled =false;

		if(SceneManager.nowMenuSceneName==SceneManager.MENU_HOME){
			GameObject.Find ("chara_0").GetComponent<UIButtonMessage> ().enabled = false;
			GameObject.Find("Button_news").GetComponent<UIButtonMessage>().enabled=false;
			
			GameObject.Find("Button_news").GetComponent<UIButtonSound>().enabled=false;

			GameObject.Find ("Button_stage").GetComponent<UIButton> ().isEnabled = false;
			GameObject.Find ("Button_Home_vote").GetComponent<UIButton>().isEnabled = false;
			GameObject.Find("Button_present").GetComponentInChildren<UIButton>().isEnabled = false;
		}
		url = convertUrl(url);
		Debug.Log ("WebView Open  URL:" + url.Split('?', ';')[0]);
		
		webViewObject.Init (null);

		webViewObject.LoadURL (url);
		
		webViewObject.SetVisibility (true);
		// An 80-unit bottom margin at 640 width, scaled to the screen: 1080 wide gives 135.
		int mar = 80 * Screen.width / 640; 
		Debug.Log("mar:"+mar);
		webViewObject.SetMargins (0, 0, 0, mar );
		infoObj.SetActive(true);

	}
	
	public void DeactivateWebView ()
	{ // 閉じるボタンを押した際は、閉じる
		isWebView = false;
		GameObject.Find("MenuManager").SendMessage("SwitchMenuButton",true);
		GameObject.Find ("CommonCamera").transform.localPosition = new Vector3(0,0,0);
		GameObject.Find("MenuCamera").GetComponent<Camera>().enabled=true;
		GameObject.Find("Camera").GetComponent<Camera>().enabled =true;

		if(SceneManager.nowMenuSceneName==SceneManager.MENU_HOME){
			GameObject.Find ("chara_0").GetComponent<UIButtonMessage> ().enabled = true;
			GameObject.Find("Button_news").GetComponent<UIButtonMessage>().enabled=true;
			
			GameObject.Find("Button_news").GetComponent<UIButtonSound>().enabled=true;
			
			GameObject.Find ("Button_stage").GetComponent<UIButton> ().isEnabled = true;
			GameObject.Find ("Button_Home_vote").GetComponent<UIButton>().isEnabled = true;
			GameObject.Find("Button_present").GetComponentInChildren<UIButton>().isEnabled = true;
		}

		webViewObject.SetVisibility (false);
		infoObj.SetActive(false);

	}
	
	/// <summary>
	/// Only the exact message "click" closes the view; others are ignored.
	/// </summary>
	public void CallFromJS (string message)
	{
		if (message.Equals ("click")) {
			Debug.Log ("click");
			DeactivateWebView ();
		}
	}
}
