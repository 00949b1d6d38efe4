using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// The best level the player has reached with an idol.
		/// </summary>
		[System.Serializable]
		public class UserLogIdol
		{
			public 	int    	bestLv;
		}

		#endregion
	}
}
