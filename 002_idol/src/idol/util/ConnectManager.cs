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
			private IEnumerator send<T> (string path, WWWForm form, string callback)
			{
				string url = DataManager.getHostUrl () + path + global::util.HttpJson.getSessionUrlReWriteString ();
				WWW www = form == null ? new WWW (url) : new WWW (url, form);
				yield return www;
				if (www.error != null) {
					Debug.Log ("connect error:" + www.error);
					GameObject.Find ("NaviManager").SendMessage ("SetResErrorWindow");
					yield break;
				}
				T response = global::util.HttpJson.getData<T> (www);
				if (callback != null) {
					SendMessage (callback, response);
				}
			}
		}
	}
}
