/*
 * Holds one gift-code row: the code string, the window from startDate to endDate, and the id of
 * the reward linked to it.
 */
using UnityEngine;
using System;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		[System.Serializable]
		public class GiftCode 
		{
			public 	int    		id;
			public 	string   	giftCode;
			public	string  	memo;
			public	DateTime    startDate;
			public	DateTime    endDate;
			public 	int    		rewardId;
		}
		
		#endregion
	}
}
