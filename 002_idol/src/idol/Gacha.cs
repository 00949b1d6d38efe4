/*
 * Defines the gacha master record and its item rows. A Gacha carries type and frame-colour codes,
 * a start and end date, prices, story numbers and flags, plus a gachaItemList filled on the
 * client. Each GachaItem holds a reference back to its Gacha together with an idol id, an order
 * and a rate. The label getters map the type and frame codes through the static tables.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム
	
		[Serializable]
		public class Gacha
		{
			public const int TYPE_NORMAL 	= 0;
			public const int TYPE_PURCHASE 	= 1;
			public const int TYPE_EVENT 	= 2;

			/// <summary>
			/// Frame codes skip 2: there is no constant or label for it, so getFrameTypeLabel
			/// throws KeyNotFoundException when frameType is 2.
			/// </summary>
			public const int FRAME_TYPE_PINK  			= 0;
			public const int FRAME_TYPE_ORANGE  		= 1;
			public const int FRAME_TYPE_METAL_ORANGE  	= 3;
			public const int FRAME_TYPE_BRONZE  		= 4;
			public const int FRAME_TYPE_SILVER  		= 5;
			public const int FRAME_TYPE_GOLD  			= 6;
			public const int FRAME_TYPE_RAINBOW  		= 7;

			public static readonly Dictionary<int, string> typeConstDictionary = new Dictionary<int, string>() {
				{ TYPE_NORMAL, 		"ノーマル"},
				{ TYPE_PURCHASE,	"課金"},
				{ TYPE_EVENT,		"イベント"},
			};	

			public static readonly Dictionary<int, string> frameTypeConstDictionary = new Dictionary<int, string>() {
				{ FRAME_TYPE_PINK, 			"ピンク"},
				{ FRAME_TYPE_ORANGE,		"オレンジ"},
				{ FRAME_TYPE_METAL_ORANGE,	"光沢オレンジ"},
				{ FRAME_TYPE_BRONZE, 		"ブロンズ"},
				{ FRAME_TYPE_SILVER,		"シルバー"},
				{ FRAME_TYPE_GOLD,			"ゴールド"},
				{ FRAME_TYPE_RAINBOW,		"虹色"},
			};	

			// 	クライアント用にはEntityCodeGeneratorで値を作成しません、ここで値を手動で書き込んでください
			public	List<GachaItem>	gachaItemList;

			public 	int    			id;
			public 	string  		name;
			public 	int     		type;
			public 	int				frameType;
			public	string  		summary;
			public 	DateTime		startDate;
			public 	DateTime		endDate;
			public 	bool    		allowSeveral;
			public 	bool    		viewLineup;
			public 	int    			friendPointPrice;
			public 	int    			goldPrice;
			public 	int     		itemPriceId;
			public 	int     		itemPriceNumber;
			public 	bool    		newly;
			public 	int    			rewardId;
			public 	string  		memo;

			//■add 2015 Spring EventGacha
			public	int				eventId;
			public	int				reqStoryNo;
			public	int				upStoryNo;

			// ■add 1回ガチャ
			public	bool			onlyOnce;
			public	bool			tutorial;


			public	string	getTypeLabel() 
			{
				// Throws KeyNotFoundException for any type other than 0, 1 or 2.
				return typeConstDictionary[type];
			}

			public	string	getFrameTypeLabel() 
			{
				return frameTypeConstDictionary[frameType];
			}
		}
		
		[Serializable]
		public class GachaItem
		{
			// 	クライアント用にはEntityCodeGeneratorで値を作成しません、ここで値を手動で書き込んでください
			public	Gacha	gacha;

			public 	int    	id;
			/// <summary>
			/// gachaId and the gacha reference are set separately, and nothing in this class keeps
			/// them in step.
			/// </summary>
			public 	int    	gachaId;
			public 	int    	idolId;
			public 	int    	orderNo;
			public 	int    	rate;
			public 	bool   	newly;
			public 	long   	rewardId;
			public 	string  memo;
		}
		
		#endregion
	}
}
