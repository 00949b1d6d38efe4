/*
 * Keeps the server session in static fields and turns WWW responses into typed results. getData
 * first passes each response to getCookie, which parses any SET-COOKIE header into the cookie
 * table, sid and sessionId. getSessionUrlReWriteString and setCookie expose that state. The JSON
 * body is read as a WWWResponse<T>. On success its updateData replaces the matching DataManager
 * tables, saves master data with Serializer and notifies MenuManager; a failed response flags
 * DataManager.isError and shows a navigation message.
 */
using System.Collections;
using idol.entity;
using UnityEngine;

namespace util {
	public class HttpJson  : MonoBehaviour{
		private static Hashtable cookie;
		public static string urlCookie;
		public ES2Settings settings;
		private static string key = "COOKIE";
		public static string sessionId;
		public static string sid;

		/// <summary>
		/// Only reads: returns the stored cookie table, which is null until a response carrying
		/// SET-COOKIE has been parsed.
		/// </summary>
		public static Hashtable setCookie ()
		{
			Hashtable ch = cookie;

			return ch;
		}
		/// <summary>
		/// Builds the session suffix for URL rewriting; before any session is parsed, sessionId is
		/// null and the result is just ";jsessionid=".
		/// </summary>
		public static string getSessionUrlReWriteString ()
		{

			return ";jsessionid=" + sessionId;
		}
		public static Hashtable getCookie (WWW www)
		{

			// Without the header, the previous cookie and session values are kept unchanged.
			if (www.responseHeaders.ContainsKey ("SET-COOKIE")) {
				var val = www.responseHeaders ["SET-COOKIE"];
				getSessionId (val);
			}

			return cookie;
		}


		private static void getSessionId (string val)
		{
			// Splits the header on ';' and keeps the first part containing JSESSIONID; if no part
			// matches, val stays the whole header and is stored as is.
			string[] cook = val.Split (";" [0]);
			for (int i = 0; i < cook.Length; i++) {
				if (cook [i].IndexOf ("JSESSIONID") > -1) {
					val = cook [i];
					break;
				}
			}
			// A fresh table replaces the old one each time, so only the latest cookie is held
			// under the COOKIE key.
			cookie = new Hashtable ();
			cookie.Add (key, val);
			Debug.Log ("★★★cookie=" + key);
				
			// The text after the first '=' is the session token. For example, "JSESSIONID=ab~cd"
			// gives sid "ab" and sessionId "cd". "JSESSIONID=ab" gives sessionId "ab" and leaves
			// sid unchanged. Only the second part of each split is read, so text after a further
			// '=' or '~' is dropped.
			cook = val.Split ('=');
			if (cook.Length >= 2) {
				string j = cook [1];
				int q = j.IndexOf ("~");
				if(q!=-1){
					cook = j.Split ('~');
					sid = cook [0];
					sessionId = cook [1];
				}else{
					sessionId = j;
				}
				

				Debug.Log ("★★★urlRewite set");
			}
				
		}

		public static T getData<T>(WWW www){
			try {
				// Cookie handling runs before parsing, so the session is updated even when the
				// body later fails to parse.
				getCookie (www);
				Debug.Log ("www.text=" + www.text);
				idol.response.WWWResponse<T> response = LitJson.JsonMapper.ToObject<idol.response.WWWResponse<T>> (www.text);

				if (response.success) {
					if (response.updateData != null) {
						var updateData = response.updateData;
						if (response.updateData.masterData != null) {
							//MasterResource
							if (response.updateData.masterData.masterResourceList != null) {
								foreach (idol.entity.MasterResource mr in response.updateData.masterData.masterResourceList) {
									// The group version is set only when it is non-zero, so a zero
									// leaves the previous master version in place; it is
									// reassigned on each resource in the loop.
									if (response.updateData.masterData.groupVersion != 0) {
										DataManager.getMasterVersion = response.updateData.masterData.groupVersion;
									}
									// These five paths only trigger a table reload through
									// setTableList. Any other path is stored in masterResourceMap
									// keyed by id, and a later resource with the same id replaces
									// an earlier one.
									if (mr.resourcePath == "item") {
										DataManager.setTableList ("item");
									} else if (mr.resourcePath == "idol") {
										DataManager.setTableList ("idol");
									
									} else if (mr.resourcePath == "idolPerson") {
										DataManager.setTableList ("idolPerson");
									
									} else if (mr.resourcePath == "playerLv") {
										DataManager.setTableList ("playerLv");
									
									} else if (mr.resourcePath == "tips") {
										DataManager.setTableList ("tips");
									} else {
										DataManager.masterResourceMap [mr.id] = mr;
									}
								}
								// The whole map is saved after the loop, including entries kept
								// from earlier responses.
								Serializer.saveBinary (DataManager.masterResourceMap, "masterResource");
							}
							//itemList
							if (updateData.masterData.itemList != null) {
								// Each master list is replaced wholesale. Its set...Data method is
								// called after the assignment, and the list is then saved under
								// its own name.
								DataManager.itemList = updateData.masterData.itemList;
								DataManager.setItemData ();
								Serializer.saveBinary (DataManager.itemList, "itemList");
								Debug.Log ("itemList Update");
							}
							//idolList
							if (updateData.masterData.idolList != null) {
								Debug.Log ("idolList Update:" + updateData.masterData.idolList.Count);
								DataManager.idolList = updateData.masterData.idolList;
								DataManager.setIdolData ();
								Serializer.saveBinary (DataManager.idolList, "idolList");

							}
							//idolPersonList
							if (updateData.masterData.idolPersonList != null) {
								DataManager.idolPersonList = updateData.masterData.idolPersonList;
								DataManager.setIdolPersonData ();
								Serializer.saveBinary (DataManager.idolPersonList, "idolPersonList");
								Debug.Log ("idolPersonList Update");
							}
							//playerLv
							if (updateData.masterData.playerLvList != null) {
								DataManager.playerLvList = updateData.masterData.playerLvList;
								DataManager.setPlayerLvData ();
								Serializer.saveBinary (DataManager.playerLvList, "playerLvList");
								Debug.Log ("playerLvList Update");
							}
							//tips
							if (updateData.masterData.tipsList != null) {
								DataManager.tipsList = updateData.masterData.tipsList;
								DataManager.setTipsData ();
								Serializer.saveBinary (DataManager.tipsList, "tipsList");
								Debug.Log ("tipsList Update");
							}
						}

						//itemData
						if(updateData.userItemList!=null){
							// User lists are only replaced in memory; unlike master data, they are
							// not saved here.
							DataManager.userItemList = updateData.userItemList;
							DataManager.setUserItemData ();
							Debug.Log ("userItemList Update");
						}
						//userIdol
						if(updateData.userIdolList!=null){
							DataManager.userIdolList = updateData.userIdolList;
							DataManager.setUseridolData ();
							Debug.Log ("userIdolList Update");
						}
						//userTeam
						if(updateData.userTeamList!=null){
							DataManager.userTeamList = updateData.userTeamList;
							Debug.Log ("userTeamList Update");
						}
						// MenuManager is notified only if it exists in the scene; otherwise the
						// new user data is stored without any refresh messages.
						if (updateData.myUser != null) {
							DataManager.myUser = updateData.myUser;
							if (GameObject.Find ("MenuManager") != null) {
								GameObject.Find ("MenuManager").SendMessage ("updateExp");
								GameObject.Find ("MenuManager").SendMessage ("updateAp");
								GameObject.Find ("MenuManager").SendMessage ("updateGold");
								GameObject.Find ("MenuManager").SendMessage ("updateCoin");
							}
							Debug.Log ("myUser Update");
						}
						//pulsUserIdolList
						if (updateData.pulsUserIdolList != null) {
							Debug.Log ("plusUserIdolList Update count:" + updateData.pulsUserIdolList.Count);
							// Added and updated idols overwrite map entries by id, so both act as
							// upserts, while the deletion list below removes entries by id.
							foreach (UserIdol u in updateData.pulsUserIdolList) {
								DataManager.userIdolMap [u.id] = u;
								Debug.Log ("addUserIdol:"+u.id);
							}
							Debug.Log ("plusUserIdolList Update");
						}
						//deleteUserIdolList
						if (updateData.deleteUserIdolList != null) {
							Debug.Log ("deleteUserIdolList Update count:" + updateData.deleteUserIdolList.Count);
							foreach (UserIdol u in updateData.deleteUserIdolList) {
								DataManager.userIdolMap.Remove (u.id);
								Debug.Log ("delUserIdol:"+u.id);
							}
							Debug.Log ("deleteUserIdolList Update");
						}
						//updateUserIdolList
						if (updateData.updateUserIdolList != null) {
							Debug.Log ("updateUserIdolList Update count:" + updateData.updateUserIdolList.Count);
							foreach (UserIdol u in updateData.updateUserIdolList) {
								DataManager.userIdolMap [u.id] = u;
								Debug.Log ("updateUserIdol:"+u.id);
								Debug.Log ("updateUserIdolbestLv:"+u.userLogIdol.bestLv);
							}
							Debug.Log ("updateUserIdolList Update");
						}
						//friendNotifyCount
						if (updateData.friendNotifyCount != -1) {
							if (GameObject.Find ("MenuManager") != null) {
								GameObject.Find ("MenuManager").SendMessage ("updateMenuFriendCount",updateData.friendNotifyCount);
								Debug.Log ("updateData.friendNotifyCount Update");
							}
						}
					}
					Debug.Log ("connectSuccess");
				} else {
					// On failure the error flag is set and NaviManager shows a return-to-title
					// message, yet resObject is still returned below.
					DataManager.isError = true;
					GameObject.Find ("NaviManager").SendMessage ("SetNaviWindow","しばらく操作が無かったので\nタイトルに戻ります");
				}
				return (T)response.resObject;
		} catch (System.Exception e) {
				Debug.Log ("★Message:" + e.Message);
				Debug.Log ("★StackTrace:" + e.StackTrace);
				Debug.Log ("★Source:" + e.Source);
					idol.response.WWWResponse<T> response = new idol.response.WWWResponse<T> ();
					return (T)response.resObject;
			}
		}
	}
}
