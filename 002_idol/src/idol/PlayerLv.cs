/*
 * Holds per-level player limits: experience needed for the next level, and the maximum CP, team
 * cost and friend count.
 */
using UnityEngine;
using System;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		[System.Serializable]
		public class PlayerLv
		{
			public 	int lv;
			public 	int nextEx;
			public 	int maxCp;
			public 	int maxTeamCost;
			public 	int maxFriendSize;

		}
		
		#endregion
	}
}
