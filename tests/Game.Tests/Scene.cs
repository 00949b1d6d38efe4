using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Builds objects the way a scene holds them, and resets the engine between tests.</summary>
	public static class Scene
	{
		/// <summary>Launches the player, taps the title and runs it until the home menu is up.</summary>
		public static void Launch ()
		{
			Host.Reset ();
			Example.Scenes.Start ();
			Assert.True (Example.Scenes.RunTappingTitle (() => GameObject.Find ("MenuHomeManager") != null));
			Host.Frames (10);
		}

		/// <summary>A clean start past the tutorial, with the given hints already seen: the player
		/// launches with a new account on the server stand-in, which this returns.</summary>
		public static GameServer.Account LaunchNewAccount (params string[] seenHints)
		{
			Reset ();
			DataManager.hostUrl = TestServer.server.url;
			PlayerPrefs.SetInt (PlayerPrefsManager.STORY, 3400);
			foreach (string seen in seenHints) PlayerPrefs.SetInt (seen, 1);
			Launch ();
			return TestServer.server.accounts [DataManager.myUser.id];
		}

		/// <summary>Launches the player logged in as this account.</summary>
		public static void LoginAs (GameServer.Account account)
		{
			PlayerPrefs.SetInt ("setup", 1);
			PlayerPrefs.SetInt (PlayerPrefsManager.USER_ID, (int)account.user.id);
			PlayerPrefs.SetString (PlayerPrefsManager.PASSWORD, account.user.password);
			Launch ();
		}

		/// <summary>Opens a menu the way a menu tab does once the old menu has slid out.</summary>
		public static void OpenMenu (string sceneName)
		{
			SceneManager.newSceneName = sceneName;
			GameObject.Find ("SceneManager").SendMessage ("readyMenuTweenIn");
			Host.Frames (3);
		}

		/// <summary>Runs the live on auto-play to its result, until the result's button can be pressed.</summary>
		public static void PlayToTheResult ()
		{
			Assert.True (Host.RunUntil (() => GameObject.Find ("ShowResultGUI") != null, 900));
			Assert.True (Host.RunUntil (() => GameObject.Find ("Button_next").GetComponent<UIButtonMessage> ().enabled, 200));
		}

		/// <summary>Presses a button as a player does: it must be enabled to be pressed.</summary>
		public static void Click (string path) { Press (GameObject.Find (path)); }

		public static void Press (GameObject button)
		{
			UIButton state = button.GetComponent<UIButton> ();
			Collider collider = button.GetComponent<Collider> ();
			Assert.True (button.GetComponent<UIButtonMessage> ().enabled && (state == null || state.isEnabled) && (collider == null || collider.enabled), button.name + " can't be pressed");
			button.GetComponent<UIButtonMessage> ().OnClick ();
		}

		/// <summary>Taps the guide bubble's "yes".</summary>
		public static void Yes () { Click ("fukidashi_yes_no/Button_yes"); }

		/// <summary>The guide bubble's message.</summary>
		public static string Bubble ()
		{
			return GameObject.Find ("NaviManager").transform.Find ("fukidashi/Label").GetComponent<UILabel> ().text;
		}

		public static string Text (string name) { return GameObject.Find (name).GetComponent<UILabel> ().text; }

		/// <summary>Runs the steps with the bundles' and images' host answering every request with 404,
		/// as a host that has lost its files, and points the player back at the server after them.</summary>
		public static void WithTheBundlesGone (Action steps)
		{
			using (var http = new TestHttp ()) {
				DataManager.resUrl = http.url;
				try {
					steps ();
				} finally {
					DataManager.resUrl = null;
				}
			}
		}

		/// <summary>A clean engine, state and save folder for each test, as a new process has.</summary>
		public static void Reset ()
		{
			Host.Reset ();
			foreach (Type type in new[] { typeof (DataManager), typeof (SceneManager) }) {
				foreach (var f in type.GetFields (System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly && f.FieldType.IsValueType) f.SetValue (null, Activator.CreateInstance (f.FieldType));
				type.TypeInitializer.Invoke (null, null);
			}
			PlayerPrefs.DeleteAll ();
			ES2.folder = Path.Combine (Path.GetTempPath (), "es2-" + Guid.NewGuid ().ToString ("N"));
			AudioSource.oneShots.Clear ();
		}
	}

	/// <summary>An HTTP server on 127.0.0.1 that answers each path with the body the test gives.</summary>
	public sealed class TestHttp : IDisposable
	{
		readonly HttpListener listener = new HttpListener ();
		public readonly Dictionary<string, byte[]> bodies = new Dictionary<string, byte[]> ();
		public readonly string url;

		public TestHttp ()
		{
			var probe = new System.Net.Sockets.TcpListener (IPAddress.Loopback, 0);
			probe.Start ();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop ();
			url = "http://127.0.0.1:" + port;
			listener.Prefixes.Add (url + "/");
			listener.Start ();
			new Thread (Serve) { IsBackground = true }.Start ();
		}

		public void Text (string path, string body) { bodies [path] = Encoding.UTF8.GetBytes (body); }

		void Serve ()
		{
			while (listener.IsListening) {
				HttpListenerContext c;
				try { c = listener.GetContext (); } catch { return; }
				byte[] body;
				if (bodies.TryGetValue (c.Request.Url.AbsolutePath, out body)) {
					c.Response.AppendHeader ("Set-Cookie", "JSESSIONID=abc123; Path=/");
					c.Response.OutputStream.Write (body, 0, body.Length);
				} else c.Response.StatusCode = 404;
				c.Response.Close ();
			}
		}

		public void Dispose () { listener.Close (); }
	}
}
