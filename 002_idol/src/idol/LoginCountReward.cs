/*
 * Defines a monthly login reward row. For a targetMonth and a loginCount it gives a reward id and
 * an icon type code, with optional item and idol ids, and it maps the icon code to a label.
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
		public class LoginCountReward 
		{

			/// <summary>
			/// Icon codes fall into bands: 0 to 5 for currencies and simple values, 10 for an item
			/// with no detail, and 100 to 105 for idols, where 101 to 105 follow rarity 1 to 5. The
			/// codes 998 and 999 stand for an explicitly named item or idol.
			/// </summary>
			public	const 	int		REWARD_ICON_TYPE_UNKNOWN	= 0;
			public	const 	int		REWARD_ICON_TYPE_COIN		= 1;
			public	const 	int		REWARD_ICON_TYPE_GOLD		= 2;
			public	const 	int		REWARD_ICON_TYPE_TICKET		= 3;
			public	const 	int		REWARD_ICON_TYPE_EX			= 4;
			public	const 	int		REWARD_ICON_TYPE_FP			= 5;
			public	const 	int		REWARD_ICON_TYPE_ITEM_UNKNOWN		= 10;
			public	const 	int		REWARD_ICON_TYPE_IDOL_UNKNOWN		= 100;
			/// <summary>
			/// Each rarity code is 100 plus the rarity, so rarity 3 gives 103. A rarity of 6 would
			/// give 106, which has no label and would make getRewardIconTypeLabel throw.
			/// </summary>
			public	const 	int		REWARD_ICON_TYPE_IDOL_RARE_1		= 101;
			public	const 	int		REWARD_ICON_TYPE_IDOL_RARE_2		= 102;
			public	const 	int		REWARD_ICON_TYPE_IDOL_RARE_3		= 103;
			public	const 	int		REWARD_ICON_TYPE_IDOL_RARE_4		= 104;
			public	const 	int		REWARD_ICON_TYPE_IDOL_RARE_5		= 105;
			public	const 	int		REWARD_ICON_TYPE_ITEM	 	= 998;
			public	const 	int		REWARD_ICON_TYPE_IDOL		= 999;

			public static readonly Dictionary<int, string> rewardIconTypeConstDictionary = new Dictionary<int, string>() {
				{ REWARD_ICON_TYPE_UNKNOWN, 		"不明"},
				{ REWARD_ICON_TYPE_COIN, 		"ゲーム内通貨"},
				{ REWARD_ICON_TYPE_GOLD, 		"課金通貨"},
				{ REWARD_ICON_TYPE_TICKET, 		"投票券"},
				{ REWARD_ICON_TYPE_EX, 		"プレイヤー経験値"},
				{ REWARD_ICON_TYPE_FP, 		"フレンドポイント"},
				{ REWARD_ICON_TYPE_ITEM_UNKNOWN, 		"アイテム（詳細不明）"},
				{ REWARD_ICON_TYPE_IDOL_UNKNOWN, 		"アイドル（詳細不明）"},
				{ REWARD_ICON_TYPE_IDOL_RARE_1, 		"アイドル★1"},
				{ REWARD_ICON_TYPE_IDOL_RARE_2, 		"アイドル★2"},
				{ REWARD_ICON_TYPE_IDOL_RARE_3, 		"アイドル★3"},
				{ REWARD_ICON_TYPE_IDOL_RARE_4, 		"アイドル★4"},
				{ REWARD_ICON_TYPE_IDOL_RARE_5, 		"アイドル★5"},
				{ REWARD_ICON_TYPE_ITEM, 		"アイテム（明示的）"},
				{ REWARD_ICON_TYPE_IDOL, 		"アイドル（明示的）"},
			};	
			
			public 	int     id;
			public 	DateTime targetMonth;
			public 	int     loginCount;
			public 	int     rewardId;
			public 	int     rewardIconType;
			/// <summary>
			/// itemId and idolId sit beside rewardIconType. The codes 998 and 999 are the ones
			/// whose labels mark an explicit item or idol.
			/// </summary>
			public 	int     itemId;
			public 	int     idolId;
			public	string  memo;

			public	string  getRewardIconTypeLabel () 
			{
				return rewardIconTypeConstDictionary[rewardIconType];
			}

		}
		
		#endregion
	}
}
