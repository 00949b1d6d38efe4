using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// A present waiting in the player's box; any of its amounts may be zero.
		/// </summary>
		[System.Serializable]
		public class UserBox
		{
			public 	long   	id;
			public 	string 	title;
			public 	string 	text;
			public 	int    	coin;
			public 	int    	gold;
			public 	int    	ticket;
			public 	int    	friendPoint;
			public 	int    	itemId;
			public 	int    	idolId;
		}

		#endregion
	}
}
