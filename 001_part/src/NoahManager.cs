/*
 * Wraps the Noah SDK singleton for the scene, with each public method forwarding one request to
 * Noah.Instance: connecting with the keys held in NoahHandler, committing an action, tying the
 * current user's code to the SDK, placing or closing banners, opening the offer list and shop, and
 * reading or spending points. The only state kept here is isCommit, which Start clears and
 * connectAndCommitOffer sets. Banners at the bottom are placed by first asking the SDK for the
 * banner's size. Offer and shop screens are opened in an orientation picked from the device's
 * current screen orientation.
 */
using UnityEngine;
using NoahUnity;

public class NoahManager : MonoBehaviour {

	/// <summary>
	/// True once a connection has been requested together with an action id; connect() does not
	/// clear it, so only Start resets it.
	/// </summary>
	public bool isCommit;

	// Use this for initialization
	   
	public void Start () {
	    isCommit = false;
	}
	
	// Update is called once per frame
	public void Update () {
	   
	}
	
	public void connect()
	{
		Debug.Log("** noah connect");
		Noah.Instance.Connect(NoahHandler.consumer_key, NoahHandler.secret_key);
	}
	
	public void connectAndCommitOffer()
	{
		Debug.Log("** noah connect and offer");
		// Marks that this connection also passes NoahHandler.action_id, unlike connect().
		isCommit = true;
		
		// **** Connect 할 당시 commit 할 경우
		
		Noah.Instance.Connect(NoahHandler.consumer_key, NoahHandler.secret_key, NoahHandler.action_id);
	}
	
	public void commit()
	{
		Noah.Instance.Commit(NoahHandler.action_id);
	}
	
	public void setGUID()
	{
		// Skips the call entirely when no user is loaded, so no GUID is sent.
		if(DataManager.myUser != null)
		{
			Debug.Log("*** setGUID");
			Noah.Instance.SetGUID(DataManager.myUser.userCode.ToString());
		}
	}
	
	public void showBannerStandard()
	{
		// The y position is Screen.height minus the banner's height, e.g. a 1920-pixel-high screen
		// and a 100-pixel banner give y = 1820.
		Vector2 standard = Noah.Instance.GetBannerSize(Noah.BannerSize.STANDARD);
		Noah.Instance.ShowBannerView(Noah.BannerSize.STANDARD, 0.0f, Screen.height - standard.y);
		
		// The effect is set after the banner is shown; the wide variant sets none.
		Noah.Instance.SetBannerEffect(Noah.BannerEffect.ANIMATE_UP);
	}
	
	public void showBannerWide()
	{
		Vector2 wide = Noah.Instance.GetBannerSize(Noah.BannerSize.WIDE);
		Noah.Instance.ShowBannerView(Noah.BannerSize.WIDE, 0, Screen.height - wide.y);
	}
	
	public void showBannerLargePortrait()
	{
		// Large banners are placed at the origin rather than offset by their size.
		Noah.Instance.ShowBannerView(Noah.BannerSize.LARGE_PORTRAIT, 0, 0);
	}
	
	public void showBannerLargeLandscape()
	{
		Noah.Instance.ShowBannerView(Noah.BannerSize.LARGE_LANDSCAPE, 0, 0);
	}
	
	public void showBannerStandardCenter()
	{
		// On any platform other than Android this method does nothing.
		if(Application.platform == RuntimePlatform.Android)
		{
			Vector2 standardCenter = Noah.Instance.GetBannerSize(Noah.BannerSize.STANDARD_CENTER);
			Noah.Instance.ShowBannerView(Noah.BannerSize.STANDARD_CENTER, 0, Screen.height - standardCenter.y);
			
			Noah.Instance.SetBannerEffect(Noah.BannerEffect.ANIMATE_UP);
		}
	}
	
	public void showBannerStandardx2()
	{
		Vector2 standard = Noah.Instance.GetBannerSize(Noah.BannerSize.STANDARD_X2);
		Noah.Instance.ShowBannerView(Noah.BannerSize.STANDARD_X2, 0, Screen.height - standard.y);
	}
	
	public void showBannerWidex2()
	{
		Vector2 wide = Noah.Instance.GetBannerSize(Noah.BannerSize.WIDE_X2);
		Noah.Instance.ShowBannerView(Noah.BannerSize.WIDE_X2, 0, Screen.height - wide.y);
	}
	
	public void showannerLargePortraitx2()
	{
		Noah.Instance.ShowBannerView(Noah.BannerSize.LARGE_PORTRAIT_X2, 0, 0);
	}
	
	public void showBannerLargeLandscapex2()
	{
		Noah.Instance.ShowBannerView(Noah.BannerSize.LARGE_LANDSCAPE_X2, 0, 0);
	}
	
	public void showBannerStandardCenterx2()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			Vector2 standardCenter = Noah.Instance.GetBannerSize(Noah.BannerSize.STANDARD_CENTER_X2);
			Noah.Instance.ShowBannerView(Noah.BannerSize.STANDARD_CENTER_X2, 0, Screen.height - standardCenter.y);
		}
	}
	
	/// <summary>
	/// Closes whichever banner is showing; it takes no size argument.
	/// </summary>
	public void closeBanner()
	{
		Noah.Instance.CloseBanner();
	}
	
	public void setBannerEffectDownward()
	{
		Noah.Instance.SetBannerEffect(Noah.BannerEffect.ANIMATE_DOWN);
	}
	
	public void setBannerEffectUpward()
	{
		Noah.Instance.SetBannerEffect(Noah.BannerEffect.ANIMATE_UP);
	}
	
	// **** Tags 이벤트 추가 - 테스트
	public void showBannerStandardTag()
	{
		Vector2 standard = Noah.Instance.GetBannerSize(Noah.BannerSize.STANDARD);
		// The extra argument is a comma-separated tag list sent with the banner request.
		Noah.Instance.ShowBannerView(Noah.BannerSize.STANDARD, 0, Screen.height - standard.y, "debug,standard");
	}
	
	public void showBannerWideTag()
	{
		Vector2 wide = Noah.Instance.GetBannerSize(Noah.BannerSize.WIDE);
		Noah.Instance.ShowBannerView(Noah.BannerSize.WIDE, 0, Screen.height - wide.y, "debug,wide");
	}
	
	
	public void openOfferList()
	{
		Noah.Orientation orientation = Noah.Orientation.LANDSCAPE;

		// Only the two portrait orientations select PORTRAIT; landscape, auto-rotation and unknown
		// values all fall back to LANDSCAPE.
		if (UnityEngine.Screen.orientation == ScreenOrientation.Portrait || UnityEngine.Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			orientation = Noah.Orientation.PORTRAIT;
		}

		// Requires DataManager.myUser to be set, since its userCode is read directly.
		Noah.Instance.Offer(DataManager.myUser.userCode.ToString(), orientation);
	}
	
	public void openShopPortrait() // 자동전환
	{
		Noah.Orientation orientation = Noah.Orientation.LANDSCAPE;

		if (UnityEngine.Screen.orientation == ScreenOrientation.Portrait || UnityEngine.Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			orientation = Noah.Orientation.PORTRAIT;
		}
		
		// Always opens the shop with the fixed id "test".
		Noah.Instance.Shop("test", orientation);
	}
	
	public void openShopWithTag()
	{
		Noah.Orientation orientation = Noah.Orientation.LANDSCAPE;

		if (UnityEngine.Screen.orientation == ScreenOrientation.Portrait || UnityEngine.Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			orientation = Noah.Orientation.PORTRAIT;
		}
		
		Noah.Instance.Shop("test", orientation, "debug,shop");
	}
	
	public void openShopReverse()
	{
		// Same selection as the other shop methods, but choosing the reversed pair of
		// orientations.
		Noah.Orientation orientation = Noah.Orientation.LANDSCAPE_REVERSE;

		if (UnityEngine.Screen.orientation == ScreenOrientation.Portrait || UnityEngine.Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			orientation = Noah.Orientation.PORTRAIT_REVERSE;
		}
		
		Noah.Instance.Shop("test", orientation);
	}
	
	public void openShopSensorPortrait()
	{
		// Picks the sensor-driven pair, so the SDK screen may rotate within portrait or landscape.
		Noah.Orientation orientation = Noah.Orientation.SENSOR_LANDSCAPE;

		if (UnityEngine.Screen.orientation == ScreenOrientation.Portrait || UnityEngine.Screen.orientation == ScreenOrientation.PortraitUpsideDown)
		{
			orientation = Noah.Orientation.SENSOR_PORTRAIT;
		}
		
		Noah.Instance.Shop("test", orientation);
	}
	
	public void showPurchasedItemsList()
	{
		Noah.Instance.GetPurchased();
	}
	
	public void showCurrentPoints()
	{
		Noah.Instance.GetPoint();
	}
	
	public void use10Points()
	{
		// Spends a fixed amount of 10 points per call.
		Noah.Instance.UsePoint(10);
	}
	
	public void showReviewDialog()
	{
		Noah.Instance.Review();
	}
	
	// **** Debug Tags
	public void showReviewDialogWithTag()
	{
		// Passes a tag list alongside the review request.
		Noah.Instance.Review("debug,revielw");
	}
	
	public void checkNewOffer()
	{
		// HasNewOffer's result is turned into text by string concatenation, e.g. "new offer =
		// True".
		string message = "new offer = "+ Noah.Instance.HasNewOffer();
	}
}
