/*
 * Turns each request into a coroutine. form builds name/value POST fields, playForm puts the
 * current play's userPlayId and playKeyNo from DataManager in front of them, and send posts to the
 * host, parses the reply as the given type, then hands it to an inline action, a named message on
 * this object, or both. The connect methods are reached through SendMessage, so the caller's
 * component and its reply handler must sit on the same object, as TitleManager's connectLogin and
 * onCompleteLogin do. deleteAllResourceList removes the saved master tables named in cacheNames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace idol
{
	namespace util
	{
		/// <summary>
		/// The network component, on every object that sends requests: each "connectXxx" message
		/// posts its request to the game server, runs the reply through util.HttpJson.getData
		/// and answers with the callback message on this object. An HTTP error goes to
		/// NaviManager.SetResErrorWindow.
		/// </summary>
		public class ConnectManager : MonoBehaviour
		{
			// マスターのキャッシュ (util.HttpJson が Serializer で保存したもの)
			private static readonly string[] cacheNames = { "masterResource", "itemList", "idolList", "idolPersonList", "playerLvList", "tipsList" };

			/// <summary>
			/// Pairs up its arguments as name then value and drops a trailing odd one, so form("a",
			/// "1", "b") holds only a=1 and form() gives an empty form; it never returns null, so
			/// send always posts.
			/// </summary>
			private static WWWForm form (params string[] nameValues)
			{
				WWWForm f = new WWWForm ();
				for (int i = 0; i + 1 < nameValues.Length; i += 2) {
					f.AddField (nameValues [i], nameValues [i + 1]);
				}
				return f;
			}

			// ログイン [userId, password, masterVersion]
			private void connectLogin (List<string> param)
			{
				// TitleManager.pushTitle sends this message, and onCompleteLogin on the same
				// object gets the reply.
				StartCoroutine (send<global::idol.response.player.LoginResponse> ("/login", form ("userId", param [0], "password", param [1], "masterVersion", param [2]), "onCompleteLogin"));
			}

			// 新規アカウント
			private void connectSetup ()
			{
				StartCoroutine (send<global::idol.response.setup.SetupResponse> ("/setup", form (), "onCompleteSetup"));
			}

			// 引き継ぎ [userCode, password]
			private void connectRestart (List<string> param)
			{
				StartCoroutine (send<global::idol.response.setup.SetupResponse> ("/restart", form ("userCode", param [0], "password", param [1]), "onCompleteRestart"));
			}

			private void getStageList ()
			{
				StartCoroutine (send<global::idol.response.stage.StageResponse> ("/stage/list", form (), "setStageList"));
			}

			// ライブ開始 [liveId, パートナーのuserMeta id, リーダーのuserIdol id, idolId, lv, skillLv, liveBoost id]
			private void connectStageStart (long[] param)
			{
				// Needs all seven values; each long is posted as its decimal text.
				StartCoroutine (send<global::idol.response.stage.StageResponse> ("/stage/start", form ("liveId", param [0].ToString (), "partnerUserId", param [1].ToString (),
					"partnerUserIdolId", param [2].ToString (), "partnerIdolId", param [3].ToString (), "partnerLv", param [4].ToString (),
					"partnerSkillLv", param [5].ToString (), "liveBoostId", param [6].ToString ()), "onCompleteStageStart"));
			}

			private WWWForm playForm (params string[] nameValues)
			{
				// The play's two keys always come first: playForm("x", "1") posts userPlayId,
				// playKeyNo, then x, so DataManager must hold both before play or continue is
				// sent.
				List<string> fields = new List<string> { "userPlayId", DataManager.userPlayId.ToString (), "playKeyNo", DataManager.playKeyNo.ToString () };
				fields.AddRange (nameValues);
				return form (fields.ToArray ());
			}

			private void connectStagePlay ()
			{
				// Play and continue post only the play's two keys.
				StartCoroutine (send<global::idol.response.stage.StageResponse> ("/stage/play", playForm (), "onConnectStagePlay"));
			}

			private void connectStageContinue ()
			{
				StartCoroutine (send<global::idol.response.stage.StageResponse> ("/stage/continue", playForm (), "onCompleteContinue"));
			}

			private void connectStageFinish (bool cleared)
			{
				global::idol.request.stage.StageFinishRequest request = new global::idol.request.stage.StageFinishRequest ();
				request.userPlayId = DataManager.userPlayId;
				request.playKeyNo = DataManager.playKeyNo;
				// bool.ToString posts "True" or "False" with a capital letter.
				request.clear = cleared;
				StartCoroutine (send<global::idol.response.stage.StageResponse> ("/stage/finish", form ("userPlayId", request.userPlayId.ToString (),
					"playKeyNo", request.playKeyNo.ToString (), "clear", request.clear.ToString ()), "onCompleteStageFinish"));
			}

			private void connectFriendList ()
			{
				StartCoroutine (send<global::idol.response.friend.FriendResponse> ("/friend/list", form (), "setFriendList"));
			}

			private void connectFriendSearch (string friendCode)
			{
				StartCoroutine (send<global::idol.response.friend.FriendResponse> ("/friend/search", form ("friendCode", friendCode), "setSearchFriend"));
			}

			private void connectFriendOffer (string userId)
			{
				StartCoroutine (send<global::idol.response.friend.FriendResponse> ("/friend/offer", form ("userId", userId), "completeOfferFriend"));
			}

			// [userFriend id, "true" 承認 / "false" 拒否]
			private void connectFriendAccept (List<string> param)
			{
				// param[1] is posted as given, as the text "true" or "false".
				StartCoroutine (send<global::idol.response.friend.FriendResponse> ("/friend/accept", form ("userFriendId", param [0], "accept", param [1]), "completeAcceptFriend"));
			}

			private void connectFriendRemove (string userFriendId)
			{
				StartCoroutine (send<global::idol.response.friend.FriendResponse> ("/friend/remove", form ("userFriendId", userFriendId), "completeRemoveFriend"));
			}

			// [userFriend id, "true"/"false" お気に入り]
			private void connectFriendCheck (List<string> param)
			{
				StartCoroutine (send<global::idol.response.friend.FriendResponse> ("/friend/check", form ("userFriendId", param [0], "check", param [1]), "completeCheckFriend"));
			}

			private void connectHomeList ()
			{
				StartCoroutine (send<global::idol.response.home.HomeResponse> ("/home/list", form (), "setHomeList"));
			}

			private void connectUserBoxList ()
			{
				StartCoroutine (send<global::idol.response.userBox.UserBoxResponse> ("/userbox/list", form (), "onCompleteConnectUserBoxList"));
			}

			private void connectUserBoxOpen (string userBoxId)
			{
				StartCoroutine (send<global::idol.response.userBox.UserBoxResponse> ("/userbox/open", form ("userBoxId", userBoxId), "onCompleteConnectUserBoxOpen"));
			}

			private void connectShopList ()
			{
				StartCoroutine (send<global::idol.response.shop.ShopResponse> ("/shop/list", form (), "setShopItem"));
			}

			// アイドロップの使用 [AP回復 "true"/"false", 所持枠拡張 "true"/"false", 成功時のメッセージ]
			private void connectUseGold (List<string> param)
			{
				// No callback message is named, so only this action runs: on success it shows the
				// caller's text from param[2], limitOver shows the no-more-slots text, and any
				// other failure shows the not-enough text.
				StartCoroutine (send<global::idol.response.shop.ShopResponse> ("/shop/useGold", form ("useForCp", param [0], "useForIdolExtend", param [1]), null, res => {
					NaviManager navi = GameObject.Find ("NaviManager").GetComponent<NaviManager> ();
					if (res.success) {
						navi.SetNaviWindow (param [2]);
					} else if (res.limitOver) {
						navi.SetNaviWindow ("これ以上枠を増やすことができません");
					} else {
						navi.SetNaviWindow ("アイドロップが足りません");
					}
					// DontRequireReceiver lets the result go out even when no component on this
					// object handles it.
					SendMessage ("oncompleteConnectUseGold", res, SendMessageOptions.DontRequireReceiver);
				}));
			}

			// ストアの購入 [userId, レシート]
			private void connectPurchase (List<string> param)
			{
				StartCoroutine (send<global::idol.response.shop.ShopResponse> ("/shop/purchase", form ("userId", param [0], "receipt", param [1]), null, res => {
					// The modal window is closed before the result text appears, whether or not
					// the purchase succeeded.
					GameObject.Find ("MenuManager").SendMessage ("setModalWindow", false);
					GameObject.Find ("NaviManager").GetComponent<NaviManager> ().SetNaviWindow (res.success ? "購入しました" : "購入できませんでした");
				}));
			}

			private void connectTeamList ()
			{
				StartCoroutine (send<global::idol.response.team.TeamResponse> ("/team/list", form (), "onCompleteTeamlist"));
			}

			// DataManager.userTeamList と選択中のチームを保存する
			private void setTeamList (bool backToTop)
			{
				// selectTeamNo goes first, then one field per team numbered from 1: a first team
				// with ids 10, 11, 0, 0 posts team1="10,11,0,0".
				List<string> fields = new List<string> { "selectTeamNo", DataManager.myUser.selectTeamNo.ToString () };
				for (int i = 0; i < DataManager.userTeamList.Count; i++) {
					global::idol.entity.UserTeam team = DataManager.userTeamList [i];
					fields.Add ("team" + (i + 1));
					fields.Add (team.userIdolId1 + "," + team.userIdolId2 + "," + team.userIdolId3 + "," + team.userIdolId4);
				}
				// backToTop only chooses which reply message runs.
				StartCoroutine (send<global::idol.response.team.TeamResponse> ("/team/set", form (fields.ToArray ()), backToTop ? "onCompleteSetTeamlistTop" : "onCompleteSetTeamlist"));
			}

			// [ベース, パートナー...]
			private void connectIdolComp (List<long> ids)
			{
				// The ids go in list order, base first, joined by commas: [5, 7, 9] posts
				// ids="5,7,9".
				StartCoroutine (send<global::idol.response.idol.IdolResponse> ("/idol/comp", form ("ids", string.Join (",", ids)), "onCompleteIdolComp"));
			}

			// [ベース, IdolUpgrade id, 素材...]
			private void connectIdolUpGrade (List<long> ids)
			{
				StartCoroutine (send<global::idol.response.idol.IdolResponse> ("/idol/upgrade", form ("ids", string.Join (",", ids)), "completeUpGradeFriend"));
			}

			private void connectIdolSell (List<long> ids)
			{
				StartCoroutine (send<global::idol.response.idol.IdolResponse> ("/idol/sell", form ("ids", string.Join (",", ids)), "completeIdolSell"));
			}

			private void connectEpisode (int idolId)
			{
				StartCoroutine (send<global::idol.response.stage.StageResponse> ("/idol/episode", form ("idolId", idolId.ToString ()), "onCompleteEpisode"));
			}

			private void connectEpisodeStory (int liveId)
			{
				StartCoroutine (send<global::idol.response.stage.StageResponse> ("/idol/episodeStory", form ("liveId", liveId.ToString ()), "onCompleteEpisodeStory"));
			}

			private void getGachaList ()
			{
				StartCoroutine (send<global::idol.response.gacha.GachaResponse> ("/gacha/list", form (), "setgachaItem"));
			}

			// [gacha id, 回数, itemPriceId, itemPriceNumber, goldPrice, friendPointPrice]
			private void buyGacha (int[] param)
			{
				// Posts the first two values, the gacha id and the count.
				StartCoroutine (send<global::idol.response.gacha.GachaResponse> ("/gacha/buy", form ("gachaId", param [0].ToString (), "count", param [1].ToString ()), "onGachaResult"));
			}

			// キャッシュしたアセットバンドルとマスターを消す
			private void deleteAllResourceList ()
			{
				// Each saved key is checked first, so keys that were never saved are skipped.
				foreach (string cacheName in cacheNames) {
					if (ES2.Exists (cacheName)) {
						ES2.Delete (cacheName);
					}
				}
				DataManager.masterResourceMap.Clear ();
				// Caching.CleanCache empties Unity's download cache, which removes the asset
				// bundles cached on disk.
				Caching.CleanCache ();
			}

			private IEnumerator send<T> (string path, WWWForm form, string callback, System.Action<T> done = null)
			{
				// The session text from HttpJson is appended after the path.
				string url = DataManager.getHostUrl () + path + global::util.HttpJson.getSessionUrlReWriteString ();
				WWW www = form == null ? new WWW (url) : new WWW (url, form);
				// Yielding the WWW suspends the coroutine until the download ends.
				yield return www;
				// After an HTTP error neither done nor callback runs, so the caller gets no reply.
				if (www.error != null) {
					Debug.Log ("connect error:" + www.error);
					GameObject.Find ("NaviManager").SendMessage ("SetResErrorWindow");
					yield break;
				}
				T response = global::util.HttpJson.getData<T> (www);
				// done runs before the callback message, so an action and a message can both
				// receive the same response.
				if (done != null) {
					done (response);
				}
				if (callback != null) {
					// SendMessage reaches every component on this object and logs an error if none
					// has the method.
					SendMessage (callback, response);
				}
			}
		}
	}
}
