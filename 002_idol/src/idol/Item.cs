/*
 * Defines an item master row: a recover or ticket type, two numeric values, stacking and multi-use
 * flags, an expiry date, and merge target fields.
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
		public class Item 
		{
			/// <summary>
			/// The dictionary can use TYPE_RECOVER and TYPE_TICKET before they are declared because
			/// const fields are compile-time values. They are not initialised in textual order the
			/// way static readonly fields are.
			/// </summary>
			public static readonly Dictionary<int, string> itemTypeConstDictionary = new Dictionary<int, string>() {
				{ TYPE_RECOVER, 	"回復"},
				{ TYPE_TICKET,		"チケット"},
			};	
			
			public	const	int TYPE_RECOVER		= 0;		// 	回復型；
			public	const	int TYPE_TICKET		= 1;		//	チケット型

			public 	int    id;
			public 	string name;
			public 	string summary;
			public 	int    itemType;
			public 	int    orderNo;
			public 	bool   allowUse;
			public 	double value;
			public 	double value2;				
			public 	int    maxStack;
			public 	bool   allowMulti;
			public	DateTime	expireDate;
			// ■add 
			public	int	mergeItemId;
			public	int	mergeItemSize;
			
			public	string	getItemTypeLabel() 
			{
				return itemTypeConstDictionary[itemType];
			}

		}
		
		#endregion
	}
}
