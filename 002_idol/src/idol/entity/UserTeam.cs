using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// One of the player's five teams: four members by userIdol id, the first being the leader.
		/// </summary>
		[System.Serializable]
		public class UserTeam
		{
			// ■addProperty
			public	UserIdol	userIdol1;
			public	UserIdol	userIdol2;
			public	UserIdol	userIdol3;
			public	UserIdol	userIdol4;

			public 	long   	id;
			public 	long   	userIdolId1;
			public 	long   	userIdolId2;
			public 	long   	userIdolId3;
			public 	long   	userIdolId4;
		}

		#endregion
	}
}
