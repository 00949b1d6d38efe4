/*
 * Defines an event row and its reward tiers. An Event has separate view and event date windows, a
 * detail template type that sets how many detail images apply, a target platform and a point item
 * id. EventItem rows describe rewards by ranking range and priority. Static tables map the
 * platform and template codes to labels.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol.entity
{
	#region データベースカラム

	[Serializable]
	public class Event
	{
		/// <summary>
		/// Same platform numbering as Information: -1 for all platforms, 0 for Android and 1 for
		/// iOS.
		/// </summary>
		public const	int 	DEVICE_PF_ALL		= -1;
		public const	int 	DEVICE_PF_ANDROID	=  0;
		public const	int 	DEVICE_PF_IOS		=  1;

		/// <summary>
		/// The template code counts the detail images in use, going by the labels: 0 uses none, 1
		/// uses detailImagePath1, and 2 uses both paths.
		/// </summary>
		public const	int 	TYPE_NORMAL			= 0;
		public const	int 	TYPE_DETAIL_IMAGE1	= 1;
		public const	int 	TYPE_DETAIL_IMAGE2	= 2;

		public static readonly Dictionary<int, string> devicePfConstDictionary = new Dictionary<int, string>() {
			{ DEVICE_PF_ANDROID, 	"Android"},
			{ DEVICE_PF_IOS,		"iOS"},
			{ DEVICE_PF_ALL,		"全て"},
		};	

		public static readonly Dictionary<int, string> detailTemplateTypeConstDictionary = new Dictionary<int, string>() {
			{ TYPE_NORMAL, 			"詳細画像なし"},
			{ TYPE_DETAIL_IMAGE1,	"詳細画像１使用"},
			{ TYPE_DETAIL_IMAGE2,	"詳細画像１・２使用"},
		};	

		public 	int           	id;
		public 	int           	orderNo;
		public	string	        title;
		public	DateTime	    titleDate;
		public	string	        text;
		public	bool	        textTagValid;
		public 	DateTime    	startViewDate;
		public 	DateTime    	endViewDate;
		public 	DateTime    	startEventDate;
		public 	DateTime    	endEventDate;
		public 	int     		detailTemplateType;
		/// <summary>
		/// detailTemplateTypeLabel is stored separately from getDetailTemplateTypeLabel, so the two
		/// can disagree.
		/// </summary>
		public	string      	detailTemplateTypeLabel;
		public	string       	detailImagePath1;
		public	string       	detailImagePath2;
		public	string       	detailUrl;
		public 	bool     		enabled;
		public	int				pointItemId;			// ポイントアイテムID
		public	bool	    	addReward;
		public	bool	    	webView;		// File版のみ存在、DB版はまだ
		public 	int		    	devicePf;

		// ■addProperty ※データベースには登録しないリスト／クライアント用にはEntityCodeGeneratorで値を作成しません、ここで値を手動で書き込んでください

		public List<EventItem>	eventItemList;

		/// <summary>
		/// item is the client-side object set beside pointItemId, and the two are assigned
		/// independently.
		/// </summary>
		public Item 	item;

		public	string	getDevicePfLabel() 
		{
			return devicePfConstDictionary[devicePf];
		}

		public	string	getDetailTemplateTypeLabel() 
		{
			return detailTemplateTypeConstDictionary[detailTemplateType];
		}

	}

	[Serializable]
	public class EventItem 
	{
		public	int 	id;
		public	int 	eventId;
		public	int 	itemQuantity;
		public	int 	rewardId;		// ■modifyイベント報酬をRewardオブジェクトに差し替え
		public	string	description;	// 説明
		public	int	minRanking;		// 献上下限位
		public	int	maxRanking;		// 献上上限位
		public	int 	priority;		// 優先度
		public	string	viewStatement;	// 表示文
	}
	
	#endregion
}
