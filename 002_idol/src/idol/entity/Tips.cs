using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// A hint shown while the game loads.
		/// </summary>
		[System.Serializable]
		public class Tips
		{
			public 	int     	id;
			public 	string   	text;
		}

		#endregion
	}
}
