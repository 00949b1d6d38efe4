/*
 * Tests the game's data layer against replies served by TestHttp. HttpJson.getData applies an
 * updateData block to DataManager's lists and maps and returns resObject. A reply with success
 * false sets the error flag and shows the time-out text. Serializer round-trips a map through ES2
 * storage. AssetBundleManager downloads a zipped bundle and then unloads it. The tests depend on
 * the static state of DataManager and HttpJson.
 */
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using idol.entity;
using idol.response.setup;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class Runner : MonoBehaviour { }

	public class DataLayerTests
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so Scene.Reset runs before each one.
		/// </summary>
		public DataLayerTests () { Scene.Reset (); }

		static WWW Fetch (string url)
		{
			var www = new WWW (url);
			// The test fails here if the request gives no text, before the reply reaches the code
			// under test.
			Assert.NotNull (www.text);
			return www;
		}

		[Fact]
		public void GetDataAppliesUpdateDataAndReturnsResObject ()
		{
			DataManager.userIdolList = new List<UserIdol> ();
			DataManager.setUseridolData ();
			// Idol 13 is put in the map by hand so that deleteUserIdolList has an entry to remove,
			// and the lookup of 13 below must then give null.
			DataManager.userIdolMap [13] = new UserIdol { id = 13, idolId = 1001 };
			using (var http = new TestHttp ()) {
				http.Text ("/login", @"{""success"":true,""updateData"":{
					""masterData"":{""groupVersion"":7,
						""masterResourceList"":[{""id"":80002,""name"":""bgm"",""resourcePath"":""bgm/menu.assetbundle"",""resourceType"":1,""masterVersion"":3}],
						""idolList"":[{""id"":1001,""name"":""Aoi"",""rare"":3,""element"":1,""idolLvList"":[{""lv"":1,""hp"":10}]}],
						""playerLvList"":[{""lv"":1,""nextEx"":100,""maxCp"":20}]},
					""myUser"":{""id"":5,""name"":""Mika"",""coin"":300,""lv"":1},
					""userIdolList"":[{""id"":11,""idolId"":1001,""lv"":1}],
					""pulsUserIdolList"":[{""id"":12,""idolId"":1001,""lv"":1}],
					""updateUserIdolList"":[{""id"":11,""idolId"":1001,""lv"":5,""userLogIdol"":{""bestLv"":5}}],
					""deleteUserIdolList"":[{""id"":13}]},
					""resObject"":{""userId"":5,""password"":""pw""}}");
				SetupResponse res = util.HttpJson.getData<SetupResponse> (Fetch (http.url + "/login"));

				Assert.Equal (5, res.userId);
				Assert.Equal ("pw", res.password);
				Assert.Equal ("abc123", util.HttpJson.sessionId);
				Assert.Equal (7, DataManager.getMasterVersion);
				Assert.Equal ("bgm/menu.assetbundle", DataManager.masterResourceMap [80002].resourcePath);
				Assert.Equal ("Aoi", DataManager.getIdolData (1001).name);
				Assert.Equal (100, DataManager.getPlayerLvData (1).nextEx);
				Assert.Equal ("Mika", DataManager.myUser.name);
				// Idol 11 arrives at lv 1 in userIdolList and at lv 5 in updateUserIdolList, so a
				// result of 5 shows that the update wins. Idol 12 comes only through
				// pulsUserIdolList.
				Assert.Equal (5, DataManager.getUseridolData (11).lv);
				Assert.NotNull (DataManager.getUseridolData (12));
				Assert.Null (DataManager.getUseridolData (13));
				Assert.False (DataManager.isError);
			}
		}

		[Fact]
		public void FailedReplySetsErrorAndShowsTimeOutMessage ()
		{
			Host.Build (Example.Scenes.Persistent);
			Host.Frame ();
			// The flag is cleared first, so a true value below can only come from this reply.
			DataManager.isError = false;
			using (var http = new TestHttp ()) {
				http.Text ("/home", @"{""success"":false}");
				util.HttpJson.getData<SetupResponse> (Fetch (http.url + "/home"));
			}
			Assert.True (DataManager.isError);
			Assert.Equal ("しばらく操作が無かったので\nタイトルに戻ります", Scene.Bubble ());
		}

		[Fact]
		public void SerializerRoundTripsMasterResourcesThroughEs2 ()
		{
			var map = new Dictionary<long, MasterResource> { { 80001, new MasterResource { id = 80001, resourcePath = "bgm/story.assetbundle", masterVersion = 2 } } };
			Serializer.saveBinary (map, "masterResource");
			// loadBinary gets the bytes read back by ES2 under the same key, so saveBinary must
			// have written them to "masterResource".
			var loaded = (Dictionary<long, MasterResource>)Serializer.loadBinary (ES2.LoadList<byte> ("masterResource"));
			Assert.Equal ("bgm/story.assetbundle", loaded [80001].resourcePath);
			Assert.Equal (2, loaded [80001].masterVersion);
		}

		[Fact]
		public void AssetBundleManagerDownloadsABundleWithItsMainAsset ()
		{
			using (var http = new TestHttp ()) {
				var zip = new MemoryStream ();
				// The stream is left open because the archive writes its directory when it is
				// disposed, and zip.ToArray below needs the whole file.
				using (var archive = new ZipArchive (zip, ZipArchiveMode.Create, true))
				using (var s = archive.CreateEntry ("card.png").Open ()) {
					byte[] png = new byte[24];
					new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo (png, 0);
					// By the PNG layout, the width sits big-endian in bytes 16 to 19 and the
					// height in bytes 20 to 23. Setting the low bytes to 64 and 32 gives the sizes
					// checked below.
					png [19] = 64; png [23] = 32;
					s.Write (png, 0, png.Length);
				}
				http.bodies ["/ab/card.assetbundle"] = zip.ToArray ();
				string url = http.url + "/ab/card.assetbundle";
				var runner = new GameObject ("runner").AddComponent<Runner> ();
				Coroutine c = runner.StartCoroutine (AssetBundleManager.downloadAssetBundle (url, 1));
				Assert.True (Host.RunUntil (() => AssetBundleManager.getAssetBundle (url, 1) != null));
				var tex = (Texture2D)AssetBundleManager.getAssetBundle (url, 1).mainAsset;
				Assert.Equal (64, tex.width);
				Assert.Equal (32, tex.height);
				AssetBundleManager.Unload (url, 1, false);
				AssetBundleManager.Unload (url, 1, false);
				Assert.Null (AssetBundleManager.getAssetBundle (url, 1));
			}
		}
	}
}
