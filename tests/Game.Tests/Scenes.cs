using UnityEngine;

namespace Game.Tests
{
	/// <summary>The objects that the scenes hold, as their managers look them up.</summary>
	public static class Scenes
	{
		/// <summary>The guide bubble and the camera it blocks.</summary>
		public static void Navi ()
		{
			Host.Build (() => {
				Scene.Make ("CommonCamera", typeof (Camera), typeof (UICamera));
				foreach (string bubble in new[] { "fukidashi", "fukidashi_multi", "fukidashi_yes_no" })
					Scene.Make ("NaviManager/" + bubble + "/Label", typeof (UILabel));
				Scene.Make ("NaviManager/fukidashi/Button", typeof (UIButtonMessage)).GetComponent<UIButtonMessage> ().functionName = "nextMessage";
				Scene.Make ("NaviManager/fukidashi_yes_no/Button_yes", typeof (UIButtonMessage));
				Scene.Make ("NaviManager/fukidashi_yes_no/Button_no", typeof (UIButtonMessage));
				Scene.Make ("NaviManager", typeof (NaviManager));
			});
		}
	}
}
