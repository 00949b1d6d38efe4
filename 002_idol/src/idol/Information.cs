/*
 * Defines a notice row with a view window, display flags, a type, an optional reward id and a
 * target platform. Static tables turn the type and platform codes into labels.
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
		public class Information
		{
			/// <summary>
			/// -1 stands for every platform, while 0 and 1 use the same Android and iOS values as
			/// Purchase and HistoryPfPurchase.
			/// </summary>
			public const	int 	DEVICE_PF_ALL		= -1;
			public const	int 	DEVICE_PF_ANDROID	=  0;
			public const	int 	DEVICE_PF_IOS		=  1;

			public const	int 	TYPE_EVENT			= 0;
			public const	int 	TYPE_PROBLEM		= 1;
			public const	int 	TYPE_INFO			= 2;
			/// <summary>
			/// TYPE_NULL is 3, not 0, so a type left at its default of 0 reads as an event notice.
			/// </summary>
			public const	int 	TYPE_NULL			= 3;

			public static readonly Dictionary<int, string> devicePfConstDictionary = new Dictionary<int, string>() {
				{ DEVICE_PF_ALL, 		"全て"},
				{ DEVICE_PF_ANDROID, 	"Android"},
				{ DEVICE_PF_IOS,		"iOS"},
			};	

			public static readonly Dictionary<int, string> typeConstDictionary = new Dictionary<int, string>() {
				{ TYPE_EVENT,			"イベント"},
				{ TYPE_PROBLEM,			"不具合"},
				{ TYPE_INFO, 			"お知らせ"},
				{ TYPE_NULL,			"なし"},
			};	

			public 	int         id;
			public 	DateTime    targetDate;
			public	string      title;
			public	string      text;
			public 	DateTime    startViewDate;
			public 	DateTime    endViewDate;
			public 	bool     	enabled;
			public 	bool     	popupView;
			public 	bool     	lineView;
			public 	bool     	newFlag;
			public 	int         type;
			public	int         rewardId;
			public 	bool     	withImage;								// 未使用
			/// <summary>
			/// typeLabel is a stored string, separate from getTypeLabel, so it can differ from the
			/// label that the type code maps to.
			/// </summary>
			public	string		typeLabel;
			public 	int         devicePf;

			public	string			getDevicePfLabel() 
			{
				return devicePfConstDictionary[devicePf];
			}

			public	string			getTypeLabel() 
			{
				return typeConstDictionary[type];
			}


		}
		
		#endregion
	}
}
