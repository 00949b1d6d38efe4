using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// A friendship, or an offer received or sent, between the player and targetUser.
		/// </summary>
		[System.Serializable]
		public class UserFriend
		{
			public	const	int		FRIEND_STATE_FRIEND		= 0;
			public	const	int		FRIEND_STATE_RECIVE		= 1;		// 申請を受けた
			public	const	int		FRIEND_STATE_OFFER		= 2;		// 申請した

			// ■addProperty
			public	UserMeta	targetUser;

			public 	int    	id;
			public 	int    	friendState;
			public 	bool   	checkFriend;
		}

		#endregion
	}
}
