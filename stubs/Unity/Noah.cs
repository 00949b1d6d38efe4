// Stand-in for the ad SDK (NoahUnity.Noah) and its keys class NoahHandler: an ad service that is
// not rebuilt here. It shows nothing, connects to nothing and reports no offer.
using UnityEngine;

/// <summary>
/// Every method on the shared Instance adds its own name to calls and logs it, so overloads are
/// recorded alike. The answers are fixed: GetBannerSize gives a zero vector and both offer queries
/// give false.
/// </summary>
public static class NoahHandler
{
	public const string consumer_key = "";
	public const string secret_key = "";
	public const string action_id = "";
}

namespace NoahUnity
{
	public class Noah
	{
		public enum BannerSize { STANDARD, STANDARD_X2, WIDE, WIDE_X2, LARGE_PORTRAIT, LARGE_PORTRAIT_X2, LARGE_LANDSCAPE, LARGE_LANDSCAPE_X2, STANDARD_CENTER, STANDARD_CENTER_X2 }
		public enum BannerEffect { ANIMATE_UP, ANIMATE_DOWN }
		public enum Orientation { PORTRAIT, PORTRAIT_REVERSE, LANDSCAPE, LANDSCAPE_REVERSE, SENSOR_PORTRAIT, SENSOR_LANDSCAPE }

		public static readonly Noah Instance = new Noah ();
		/// <summary>Each call that reached the stand-in, by name.</summary>
		public readonly System.Collections.Generic.List<string> calls = new System.Collections.Generic.List<string> ();

		void Called (string name) { calls.Add (name); Debug.Log ("Noah." + name); }
		public void Connect (string consumerKey, string secretKey) { Called ("Connect"); }
		public void Connect (string consumerKey, string secretKey, string actionId) { Called ("Connect"); }
		public void Commit (string actionId) { Called ("Commit"); }
		public void SetGUID (string guid) { Called ("SetGUID"); }
		public Vector2 GetBannerSize (BannerSize size) { Called ("GetBannerSize"); return Vector2.zero; }
		public void ShowBannerView (BannerSize size, float x, float y) { Called ("ShowBannerView"); }
		public void ShowBannerView (BannerSize size, float x, float y, string tag) { Called ("ShowBannerView"); }
		public void SetBannerEffect (BannerEffect effect) { Called ("SetBannerEffect"); }
		public void CloseBanner () { Called ("CloseBanner"); }
		public void Offer (string guid, Orientation orientation) { Called ("Offer"); }
		public void Shop (string name, Orientation orientation) { Called ("Shop"); }
		public void Shop (string name, Orientation orientation, string tag) { Called ("Shop"); }
		public void Review () { Called ("Review"); }
		public void Review (string tag) { Called ("Review"); }
		public bool GetOfferFlag () { Called ("GetOfferFlag"); return false; }
		public bool HasNewOffer () { Called ("HasNewOffer"); return false; }
		public void GetPoint () { Called ("GetPoint"); }
		public void UsePoint (int point) { Called ("UsePoint"); }
		public void GetPurchased () { Called ("GetPurchased"); }
	}
}
