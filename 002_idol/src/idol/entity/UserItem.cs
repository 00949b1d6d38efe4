using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// How many of an item the player holds.
		/// </summary>
		[System.Serializable]
		public class UserItem
		{
			public 	long   	id;
			public 	int    	itemId;
			public 	int    	quantity;
		}

		#endregion
	}
}
