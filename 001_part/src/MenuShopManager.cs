/*
 * Runs the shop menu: it switches between the top window and the idrop purchase list, fills that
 * list from a shop response, and starts purchases or gold spending through other scene objects.
 * Android routes through AndroidInAppManager and iPhone through GUI, while other platforms skip
 * the store query and post purchases to GUI directly. nowMenuWindow tracks the shown window so
 * slides and tweens start from it, and isMenuList records whether that window is the top list.
 * setShopItem fills the skus that PushIdropMenu later sends to the store.
 */
using UnityEngine;
using System.Collections.Generic;
using idol.entity;
using idol.response.shop;

public class MenuShopManager : MonoBehaviour
{
	public GameObject topWindow;
	public GameObject verifiWindow;
	public GameObject idropWindow;

	/// <summary>
	/// Set to topWindow in Awake and updated after each slide, so the next transition and
	/// tweenMenuOut start from the window actually shown.
	/// </summary>
	private GameObject nowMenuWindow;

	public GameObject shopItem;
	private bool isMenuList = false;
	private MenuManager menuManager;
	/// <summary>
	/// Product ids sent to the store query; setShopItem replaces them with the ids whose pfType
	/// matches the running platform.
	/// </summary>
	public string[] skus;


		void Awake ()
		{
		SceneManager.isPlaying = false;
		nowMenuWindow = topWindow;
		isMenuList = true;

		menuManager = GameObject.Find("MenuManager").GetComponent<MenuManager>();

		// The offer menu item stays visible only when a Noah connection exists and the offer flag
		// is on.
		if (!DataManager.isConnectNoah || !NoahUnity.Noah.Instance.GetOfferFlag()) {
				GameObject.Find("4_menuItem").SetActive(false);
		}

		Debug.Log("Awake");
		}
		
		void Update ()
		{	
		}

		private void PushTop ()
		{
				DataManager.isResume = true;
				isMenuList = true;
				SceneManager.slideBackWindow (nowMenuWindow, topWindow);
				nowMenuWindow = topWindow;
		}

		private void PushIdropMenu ()
		{
			// On mobile this only queries the store with skus and does not switch windows; other
			// platforms open the list at once.
			if (Application.platform == RuntimePlatform.Android) {
				GameObject.Find ("AndroidInAppManager").SendMessage ("queryInventory", skus);
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				GameObject.Find ("GUI").SendMessage ("requestProductData", skus);
			} else {
				changeIdropWindow ();
			}


		}

		void changeIdropWindow ()
		{	
			isMenuList = false;
			SceneManager.slideWindow (nowMenuWindow, idropWindow);
			nowMenuWindow = idropWindow;
		}

		private void PushIdrop (GameObject obj)
		{
				if (GameObject.Find ("MenuManager") != null) {
						GameObject.Find ("MenuManager").SendMessage ("setModalWindow", true);
				}

				DataManager.isResume = false;

				Debug.Log ("PurchaseProduct");
				// obj is the tapped list item, whose PurchaseStatus holds the Purchase assigned in
				// setShopItem.
				string productId = obj.GetComponent<PurchaseStatus> ().purchase.productId.ToString ();

				if (Application.platform == RuntimePlatform.Android) {
						GameObject.Find ("AndroidInAppManager").SendMessage ("PurchaseProduct", productId);
				} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
						GameObject.Find ("GUI").SendMessage ("PurchaseProduct", productId);
				} else {
						// With no store, the request goes to GUI with the user id and a fixed
						// receipt string.
						List<string> param = new List<string> ();
						param.Add (DataManager.myUser.id.ToString ());
						param.Add ("RECEIPT_DATA_PLACEHOLDER");
						GameObject.Find ("GUI").SendMessage ("connectPurchase", param);
				}
		}

		private void setShopItem (ShopResponse shopResponce)
		{
				if (shopResponce.success) {
						List<string> purchases = new List<string>();				
						// Every purchase gets a list entry, but only ids whose pfType fits the
						// device (0 Android, 1 iPhone) go into skus; pfTypes 0 and 1 on Android
						// give two entries and one sku, and other platforms end with no skus.
						foreach (Purchase purchase in shopResponce.purchaseList) {
								
								if(purchase.pfType == 0 && Application.platform == RuntimePlatform.Android){
										purchases.Add(purchase.productId.ToString());
								}else if(purchase.pfType == 1 && Application.platform == RuntimePlatform.IPhonePlayer){
										purchases.Add(purchase.productId.ToString());
								}
								
								GameObject grid = GameObject.Find ("Idrop").transform.FindChild ("Menu").FindChild ("UIGrid").gameObject;
						
								GameObject shopItemClone = Instantiate (shopItem)as GameObject;
					
								shopItemClone.transform.parent = grid.transform;
								shopItemClone.transform.localPosition = new Vector3 (0f, 0f, 0f);
								shopItemClone.transform.localScale = new Vector3 (1f, 1f, 1f);
								shopItemClone.GetComponent<PurchaseStatus> ().purchase = purchase;
								
								shopItemClone.transform.FindChild ("Label_name").GetComponent<UILabel> ().text = purchase.purchaseName;
								shopItemClone.transform.FindChild ("Label_count").GetComponent<UILabel> ().text = "個数　" + purchase.goldCount;
								Debug.Log("価格　"+purchase.realMoney.ToString());
								shopItemClone.transform.FindChild ("Label_money").GetComponent<UILabel> ().text = "価格　￥" + purchase.realMoney.ToString ();
								shopItemClone.transform.FindChild ("Label_comment").GetComponent<UILabel> ().text = purchase.comment;
								shopItemClone.GetComponent<UIButtonMessage> ().target = GameObject.Find ("MenuShopManager");
				          

								grid.GetComponent<UIGrid> ().Reposition ();		
						}
						tweenMenuIn ();				

						skus = purchases.ToArray ();

						//チュートリアル
						if (PlayerPrefs.GetInt (PlayerPrefsManager.SHOP_MESSAGE) == 0) { 
								GameObject.Find ("NaviManager").SendMessage ("SetNaviWindow", TutorialMessageManager.tutorialMessageDic [4400]);
								PlayerPrefs.SetInt (PlayerPrefsManager.SHOP_MESSAGE, 1);
						}

				} else {
						//エラー	
						GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("通信エラーが発生しました");
				}
		}

		public void PushAP ()
		{
				GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviYesNoWindow ("アイドロップ" + DataManager.configDataMap ["USE_GOLD_CP"] 
						+ "個を使用して\nAPを全回復しますか？", gameObject, "yesAP", string.Empty);
		}

		public void yesAP ()
		{
				List<string> param = new List<string> ();
				// First flag set means AP recovery and second means slot extension, as in yesIdol;
				// connectUseGold must be handled by a component on this object.
				param.Add ("true");
				param.Add ("false");
				param.Add ("回復しました");
				SendMessage ("connectUseGold", param);
		}

		public void PushIdol ()
		{
			int maxIdolSize = int.Parse (DataManager.configDataMap ["MAX_IDOL_SIZE"]);
			int extendIdol = int.Parse (DataManager.configDataMap ["IDOL_EXTEND_VALUE"]);
				Debug.Log ("count:" + (maxIdolSize - extendIdol));
				// Refuses once another extension would pass the cap: with MAX_IDOL_SIZE 100 and
				// IDOL_EXTEND_VALUE 5, a user at 95 may extend to 100 but one at 96 may not.
				if (maxIdolSize - extendIdol < DataManager.myUser.maxIdolSize) {
						GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow ("これ以上枠を増やすことができません");
				} else {
						GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviYesNoWindow ("アイドロップ" + DataManager.configDataMap ["USE_GOLD_IDOL_EXTEND"] + "個を使用して" +
								"\nアイドル所持枠を" + DataManager.configDataMap ["IDOL_EXTEND_VALUE"] + "人分拡張しますか？" +
								"\n(現在の枠 " + DataManager.myUser.maxIdolSize + "人)", gameObject, "yesIdol", string.Empty);
				}
		}

		public void PushGetIdop(){
				GameObject.Find ("Noah").GetComponent<NoahManager> ().openOfferList();
		}

		public void yesIdol ()
		{
				List<string> param = new List<string> ();
				param.Add ("false");
				param.Add ("true");
				// The new size shown is computed locally as current size plus IDOL_EXTEND_VALUE,
				// before any reply.
				param.Add ("アイドル所持枠が" + (DataManager.myUser.maxIdolSize + int.Parse (DataManager.configDataMap ["IDOL_EXTEND_VALUE"])) + "人に\n拡張されました");
				SendMessage ("connectUseGold", param);
		}

		void oncompleteConnectUseGold (ShopResponse shopResponse)
		{
				if (shopResponse.limitOver) {
				}
		}

		public void tweenMenuOut(){

				// isMenuList tells MenuManager whether the top list or the purchase list is
				// leaving.
				menuManager.tweenMenuOut(nowMenuWindow,isMenuList);
		}

		public void tweenMenuIn(){
				
				menuManager.tweenMenuIn(nowMenuWindow);
		}
}
