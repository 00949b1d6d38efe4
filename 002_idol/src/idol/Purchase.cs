/*
 * Holds one purchasable product for a platform: the store productId, gold count, price, currency
 * code, an enabled flag and comments.
 */
using UnityEngine;
using System;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		[System.Serializable]
		public class Purchase 
		{
			/// <summary>
			/// Uses the same 0 and 1 platform codes as HistoryPfPurchase, but this class has no
			/// label table or getter for them.
			/// </summary>
			public  	const  int 	PF_TYPE_ANDROID	= 0;
			public  	const  int 	PF_TYPE_IOS		= 1;

			public 	int    		id;
			public 	string 		purchaseName;
			public 	int    		pfType;
			public 	string 		productId;
			public 	int    		goldCount;
			public 	double 		realMoney;
			public 	int    		realMoneyCurrency;	
			public 	bool   		enabled;
			public 	string 		comment;
			public 	string 		memo;

		}
		
		#endregion
	}
}
