/*
 * Defines a reward bundle and a weighted reward set. Reward holds amounts of experience, coin,
 * gold, ticket and friend points, an item with a quantity, and an idol with a level and quantity,
 * plus a client-filled Item link. RewardSet lists up to ten reward ids with a percent for each.
 */
using UnityEngine;
using System;

namespace idol
{
	namespace entity
	{
		#region データベースカラム
		
		[System.Serializable]
		public class Reward
		{
			// ■addProperty
			public	Item			item;							// データベースから紐付け

			public	int    id;
			public	int    ex;
			public	int    coin;
			public	int    gold;
			public	int    ticket;
			public	int    friendPoint;
			public	int    itemId;
			public	int    itemQuantity;
			public	int    idolId;
			public	int    lv;
			public	int    idolQuantity;
			public	string memo;

		}
		
		[System.Serializable]
		public class RewardSet 
		{
			public 	int    	id;
			/// <summary>
			/// The set uses ten fixed id and percent pairs rather than a list, so an eleventh entry
			/// would need new fields. The percents are doubles, and nothing in this class checks
			/// their sum.
			/// </summary>
			public 	int    	rewardId1;
			public 	double 	rewardPercent1;
			public 	int    	rewardId2;
			public 	double 	rewardPercent2;
			public 	int    	rewardId3;
			public 	double 	rewardPercent3;
			public 	int    	rewardId4;
			public 	double 	rewardPercent4;
			public 	int    	rewardId5;
			public 	double 	rewardPercent5;
			public 	int    	rewardId6;
			public 	double 	rewardPercent6;
			public 	int    	rewardId7;
			public 	double 	rewardPercent7;
			public 	int    	rewardId8;
			public 	double 	rewardPercent8;
			public 	int    	rewardId9;
			public 	double 	rewardPercent9;
			public 	int    	rewardId10;
			public 	double 	rewardPercent10;
			public 	string 	memo;
		}
		
		#endregion
	}
}
