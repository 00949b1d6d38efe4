// The host program: launches the player (the start scene), taps the title, runs frames until the
// main menu's header shows the user, and prints the header's labels. The game server's URL comes
// from the setting IDOL_HOST_URL; PlayerPrefs are kept in a file, so a second run logs in again.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main (string[] args)
		{
			PlayerPrefs.Load (Path.Combine (Path.GetTempPath (), "idol-example-prefs.txt"));
			Scenes.Start ();
			bool shown = Scenes.RunTappingTitle (() => GameObject.Find ("Header/Label_name") != null && GameObject.Find ("Header/Label_name").GetComponent<UILabel> ().text != "");
			PlayerPrefs.Save ();
			if (!shown) {
				Console.WriteLine ("the main menu was not reached");
				return 1;
			}
			foreach (Transform label in GameObject.Find ("Header").transform) {
				if (label.GetComponent<UILabel> () != null) Console.WriteLine (label.name + ": " + label.GetComponent<UILabel> ().text);
			}
			return 0;
		}
	}
}
