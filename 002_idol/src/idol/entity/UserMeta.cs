using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// What another player shows of themselves: name, level, friend code and leader idol.
		/// </summary>
		[System.Serializable]
		public class UserMeta
		{
			// ■addProperty
			public	UserIdol	selectLeaderUserIdol;

			public 	long   	id;
			public 	string 	name;
			public 	int    	lv;
			public 	string 	friendCode;
			public 	long   	selectLeaderUserIdolId;
		}

		#endregion
	}
}
