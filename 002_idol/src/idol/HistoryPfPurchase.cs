/*
 * Records one in-app purchase from Android or iOS: the store identifiers, quantity, money and gold
 * counts, buy and completion times, raw platform data, and a state code showing how far the
 * purchase has progressed. Two static tables map the state and platform codes to display labels,
 * and the two getters read them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		[System.Serializable]
		public class HistoryPfPurchase 
		{
			// ■注意・変更では【2】と【10】の間が飛んでいる
			public  	const  int 	PURCHASE_STATE_PAID			= 0;	// ■modify　Androidで[支払い済み(Purchases.State.Paid)]になったとき
			public  	const  int 	PURCHASE_STATE_RECEIPT_OK	= 2;	// ■modify　iOS付与時のみ。[購入済領収書確認済み]になったとき
			public  	const  int 	PURCHASE_STATE_COMPLETE		= 10;	// ■modify　android/ios共通。[付与済み]になったとき

			public  	const  int 	PF_TYPE_ANDROID	= 0;
			public  	const  int 	PF_TYPE_IOS		= 1;

			public static readonly Dictionary<int, string> purchaseStateConstDictionary = new Dictionary<int, string>() {
				{ PURCHASE_STATE_PAID, 			"Android支払い済み"},
				{ PURCHASE_STATE_RECEIPT_OK,	"iOS付与済み完了前"},
				{ PURCHASE_STATE_COMPLETE,		"完了"},
			};	

			/// <summary>
			/// The platform keys are 0 for Android and 1 for iOS, the same values as
			/// Purchase.PF_TYPE_ANDROID and PF_TYPE_IOS.
			/// </summary>
			public static readonly Dictionary<int, string> pfTypeConstDictionary = new Dictionary<int, string>() {
				{ PF_TYPE_IOS, 			"iOS"},
				{ PF_TYPE_ANDROID,		"Android"},
			};	

			public 	long     	id;
			public 	long     	userId;
                                                 
            public  string      userName;                                             

			public 	string   	purchaseName;
			public 	int      	purchaseState;
			public 	int      	pfType;
			public 	string   	productId;
			public 	string   	orderId;
			public 	string   	transactionId;
			public 	string   	purchaseToken;
			public 	int      	quantity;
			public 	double   	realMoney;
			public 	int      	realMoneyCurrency;
			public 	int      	goldCount;
			public 	DateTime 	buyDate;
			public 	DateTime	completeDate;
			public 	string   	pfData;

			public	string	getPurchaseStateLabel() 
			{
				// Only 0, 2 and 10 are keys, so any other purchaseState, such as 1 or anything
				// from 3 to 9, throws KeyNotFoundException.
				return purchaseStateConstDictionary[purchaseState];
			}

			public	string	getPfTypeLabel() 
			{
				return pfTypeConstDictionary[pfType];
			}

		}
		
		#endregion
	}
}
