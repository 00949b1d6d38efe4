/*
 * Runs the menu scene. It tracks which menu window is on screen and slides between the top,
 * option, policy, support and transfer windows. It opens help and legal pages through the WebView
 * object and handles the account-transfer round trip. Each push method calls
 * SceneManager.slideWindow with nowMenuWindow as the source, then records the new window and
 * whether it is the top list. tweenMenuOut and tweenMenuIn hand that same pair to MenuManager,
 * which Awake looks up, so Awake must run before them. The transfer flow is selectRestart sending
 * the typed credentials with connectRestart, then onCompleteRestart storing the reply.
 */
using UnityEngine;
using idol.response.setup;

public class MenuEtcManager : MonoBehaviour
{
	public GameObject policyWindow;
	public GameObject topWindow;
    public GameObject optionWindow;
    public GameObject MessageWindow;
    public GameObject supportWindow;

    public GameObject    transferWindow;

    /// <summary>
    /// Window currently shown. Every slide uses it as the source, so each push method must
    /// overwrite it after sliding, or the next slide starts from the wrong window.
    /// </summary>
    private GameObject nowMenuWindow;
    /// <summary>
    /// True only while topWindow is shown; MenuManager.tweenMenuOut receives it together with
    /// nowMenuWindow.
    /// </summary>
    private bool isMenuList;

    private MenuManager menuManager;

    // Use this for initialization
    void Awake ()
    {
        SceneManager.isPlaying = false;
        isMenuList = true;
        // Starts on topWindow so the first slide has a source window.
        nowMenuWindow = topWindow;

        menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();

        // Users with role 0 lose the cache and easy-save buttons. GameObject.Find returns only
        // active objects, so if these buttons were already inactive Find would return null and
        // SetActive would throw.
        if (DataManager.myUser.role == 0) { 
            GameObject.Find("Button_cache").SetActive(false);
            GameObject.Find("Button_easySave").SetActive(false);
        }
    }

    void Start()
    {
        // GetInt returns 0 for a missing key, so the menu hint (tutorial entry 4600) shows on the
        // first visit only; storing 1 suppresses it afterwards.
        if (PlayerPrefs.GetInt(PlayerPrefsManager.MENU_MESSAGE) == 0)
        {
            GameObject.Find("NaviManager").SendMessage("SetNaviWindow", TutorialMessageManager.tutorialMessageDic[4600]);
            PlayerPrefs.SetInt(PlayerPrefsManager.MENU_MESSAGE, 1);
        }
    }

    private void pushOption()
    {
        SceneManager.slideWindow(nowMenuWindow, optionWindow);

        isMenuList = false;
        nowMenuWindow = optionWindow;

        // Both labels are refilled from DataManager.myUser on every open, so they always reflect
        // the current account.
        optionWindow.transform.FindChild("ID").FindChild ("Label_id")
                    .GetComponent<UILabel>().text = DataManager.myUser.userCode;
               optionWindow.transform.FindChild("ID").FindChild("Label_pass")
                    .GetComponent<UILabel>().text = DataManager.myUser.password;
    }

    private void resetEasySave()
    {
        GameObject.Find("SceneManager").SendMessage("deleteAllResourceList");
        PlayerPrefs.SetInt(PlayerPrefsManager.MASTER_VERSION, 0);
    }

    private void PushTop()
    {
        SceneManager.slideWindow(nowMenuWindow, topWindow);
        isMenuList = true;
        nowMenuWindow = topWindow;
    }

    public void PushHelp()
    {
        UnityEngine.GameObject.Find("WebView").SendMessage("ActivateWebView", DataManager.getResUrl() + "/static_page/html/help.html");
    }

    public void pushPolicy()
    {
        SceneManager.slideWindow(nowMenuWindow, policyWindow);

        isMenuList = false;
        nowMenuWindow = policyWindow;

        Debug.Log("DataManager.configDataMap:" + DataManager.configDataMap.Count);
        foreach (string str in DataManager.configDataMap.Keys)
        {
            Debug.Log("key:"+str);
        }

        foreach (string str in DataManager.configDataMap.Values)
        {
            Debug.Log("value:" + str);
        }
    }

    private void PushTitle()
    {
        SceneManager.changeScene(SceneManager.TITLE);
    }

    private void OpenWindow(string title, string message)
    {
        // The message window starts at 1% scale and at z -10, in front of the menu, then grows to
        // full size over 0.2 seconds.
        MessageWindow.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        MessageWindow.transform.localPosition = new Vector3(0, 0, -10);
        MessageWindow.transform.FindChild("UIPanel_Window").FindChild("Title").gameObject.GetComponent<UILabel>().text = title;

        GameObject.Find("MessageLabel").GetComponent<UILabel>().text = message;
        iTween.ScaleTo(MessageWindow, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
    }

    private void CloseWindow()
    {
        iTween.ScaleTo(MessageWindow, iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0.01f,
        "time", 0.2f, "islocal", true, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "onComplete"));
    }

    /// <summary>
    /// Turns input on the main menu on or off by toggling the BoxCollider of each direct child of
    /// MainMenu; every direct child must carry a BoxCollider or GetComponent returns null and the
    /// loop throws.
    /// </summary>
    private void SwitchMenuButton(bool check)
    {
        GameObject menu = GameObject.Find("MainMenu");
        foreach (Transform child in menu.transform)
        {
            child.GetComponent<BoxCollider>().enabled = check;
        }
    }

    private void onCompleteTweenWindow()
    {
        // Parks the message window far off screen at (-2000, -1000) so it is out of view.
        MessageWindow.transform.localPosition = new Vector3(-2000, -1000, 0);
    }

    public void tweenMenuOut()
    {
        menuManager.tweenMenuOut(nowMenuWindow,isMenuList);
    }

    public void tweenMenuIn()
    {
        menuManager.tweenMenuIn(nowMenuWindow);
    }

    /// <summary>
    /// The stored value is inverted relative to the argument: check true writes Reverse = 0, false
    /// writes Reverse = 1.
    /// </summary>
    private void reverseCheck(bool check)
    {
        if (check)
        {
            PlayerPrefs.SetInt("Reverse", 0);
            Debug.Log("set reverse");
        }
        else
        {
            PlayerPrefs.SetInt("Reverse", 1);
            Debug.Log("unset reverse");
        }
    }

    public void resetSetup()
    {
        // Clears the setup flag and empties Unity's asset bundle cache, so cached bundles are
        // downloaded again.
        PlayerPrefs.SetInt("setup", 0);
        Caching.CleanCache();
    }


    public void pushNews(GameObject obj)
    {
        UnityEngine.GameObject.Find("WebView").SendMessage("ActivateWebView", "/web/information");

        // Opening news hides both parts of the unread badge, the count label and its sprite.
        GameObject.Find("Label_unreadInfoCount").GetComponent<UILabel>().enabled = false;
        GameObject.Find("sprite_count").GetComponentInChildren<UISprite>().enabled = false;
    }

    public void pushSupport(GameObject obj)
    {
        // The support window shows only the user code, filled before the slide.
        supportWindow.transform.FindChild("ID").FindChild("Label_id")
                    .GetComponent<UILabel>().text = DataManager.myUser.userCode;

        SceneManager.slideWindow(nowMenuWindow,supportWindow);
        isMenuList = false;
        nowMenuWindow = supportWindow;
    }

    public void pushKiyaku(GameObject obj)
    {
        UnityEngine.GameObject.Find("WebView").SendMessage("ActivateWebView", DataManager.getResUrl()+"/static_page/html/riyou.html");
    }

    public void pushTokutei(GameObject obj)
    {
        UnityEngine.GameObject.Find("WebView").SendMessage("ActivateWebView", DataManager.getResUrl() + "/static_page/html/tokutei.html");
    }

    public void pushSikin(GameObject obj)
    {
        UnityEngine.GameObject.Find("WebView").SendMessage("ActivateWebView", DataManager.getResUrl() + "/static_page/html/kessai.html");
    }

    public void pushTransfer(GameObject obj)
    {
        SceneManager.slideWindow(nowMenuWindow, transferWindow);
        isMenuList = false;
        nowMenuWindow = transferWindow;
    }    

    private void selectRestart(){
        // The list carries the typed ID first and the password second.
        System.Collections.Generic.List<string> strs = new System.Collections.Generic.List<string>();

        strs.Add(GameObject.Find("Input_ID").GetComponentInChildren<UILabel>().text);
        strs.Add(GameObject.Find("Input_PASS").GetComponentInChildren<UILabel>().text);
        gameObject.SendMessage("connectRestart", strs);
    }

    /// <summary>
    /// Saves the new credentials and sets the story step to 3400 before going back to the title, so
    /// the next launch loads the transferred account past the tutorial. A refused transfer changes
    /// nothing.
    /// </summary>
    private void onCompleteRestart(SetupResponse res)
    {
        if (res == null) return;
        UnityEngine.GameObject.Find("NaviManager").SendMessage("SetNaviWindow", "引き継ぎに成功しました");

        PlayerPrefs.SetInt(PlayerPrefsManager.STORY, 3400);
        // PlayerPrefs stores only int, float and string values, so the user id is cast to int.
        PlayerPrefs.SetInt(PlayerPrefsManager.USER_ID, (int)res.userId);
        PlayerPrefs.SetString(PlayerPrefsManager.PASSWORD,res.password);
        SceneManager.changeScene(SceneManager.TITLE);

        Debug.Log("onCompleteRestart");
    }

    public void pushSupportWeb(GameObject obj)
    {
        Application.OpenURL(DataManager.configDataMap["SUPPORT_URL"]);
    }

}
