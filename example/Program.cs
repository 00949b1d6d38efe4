// The host program: builds the start scene, runs frames until the main menu's header shows the
// user, and prints the header's labels.
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static int Main (string[] args)
		{
			Scenes.Start ();
			Host.RunUntil (() => GameObject.Find ("Header") != null && GameObject.Find ("Header/Label_name").GetComponent<UILabel> ().text != "", 3000);
			return 0;
		}
	}
}
