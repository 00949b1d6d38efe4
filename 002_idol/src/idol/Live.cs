/*
 * Defines a live row and its boost window. A Live holds its stored columns plus client-filled
 * links to its stage, battles, rewards, random reward set, boost and story scene lists. This makes
 * it the parent of the Battle records that point back to it. LiveBoost carries correction factors
 * for one liveId, with a date range, a weekday, hours and a priority, and maps its weekday code to
 * a label.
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
		public class Live
		{
			// クライアント用にはEntityCodeGeneratorで値作成しません、ここで値を手動で書き込んでください
			public 	List<Reward>	rewardList;	// 報酬リスト
			public	Stage			stage;		// 所属ステージ
			public	List<Battle>	battleList;	// バトルリスト
			public	LiveBoost		liveBoost;	// ライブブースト
			public	RewardSet		rewardSet;	// ランダム報酬セット

			// ■add Ver1.1
			public	List<StoryScene>	beforeStorySceneList;	// 開始前シーンリスト
			public	List<StoryScene>	clearStorySceneList;	// クリア後シーンリスト

			public 	int     	id;					
			public 	string   	name;
			public 	int     	stageId;
			public 	int     	orderNo;
			public 	int      	cpCost;
			public 	bool     	newly;
			public 	int     	rewardSetId;
			public 	string   	memo;


			// ■add 
			public	int			reqLiveId;
			public 	int			releaseLv;
			// ■add Ver2.0
			public 	bool		ready;		// 次リリース予定ゲームに使用


		}

		[System.Serializable]
		public class LiveBoost 
		{
			/// <summary>
			/// Same weekday numbering as IdolCompBoost: 0 for every day, then Sunday 1 through
			/// Saturday 7, one above System.DayOfWeek.
			/// </summary>
			public	const 	int		DAY_OF_WEEK_ALL			= 0;
			public	const 	int		DAY_OF_WEEK_SUNDAY		= 1;
			public	const 	int		DAY_OF_WEEK_MONDAY		= 2;
			public	const 	int		DAY_OF_WEEK_TUESDAY		= 3;
			public	const 	int		DAY_OF_WEEK_WEDNESDAY	= 4;
			public	const 	int		DAY_OF_WEEK_THURSDAY	= 5;
			public	const 	int		DAY_OF_WEEK_FRIDAY		= 6;
			public	const 	int		DAY_OF_WEEK_SATURDAY	= 7;

			public static readonly Dictionary<int, string> dayOfWeekConstDictionary = new Dictionary<int, string>() {
				{ DAY_OF_WEEK_ALL, 		"全て"},
				{ DAY_OF_WEEK_SUNDAY,	"日曜日"},
				{ DAY_OF_WEEK_MONDAY,	"月曜日"},
				{ DAY_OF_WEEK_TUESDAY, 	"火曜日"},
				{ DAY_OF_WEEK_WEDNESDAY,"水曜日"},
				{ DAY_OF_WEEK_THURSDAY,	"木曜日"},
				{ DAY_OF_WEEK_FRIDAY,	"金曜日"},
				{ DAY_OF_WEEK_SATURDAY,	"土曜日"},
			};	
			
			public 	int   		id;		
			public 	DateTime 	startDate;		
			public 	DateTime 	endDate;
			/// <summary>
			/// liveId ties the boost to a Live, and Live.liveBoost is the client-side reference in
			/// the other direction. The two are set independently.
			/// </summary>
			public 	int    		liveId;
			public	string 		title;
			/// <summary>
			/// The correction factors are doubles with no initialiser, so a row that never sets
			/// them holds 0.0.
			/// </summary>
			public 	double 		cpCostCorrect;
			public 	double 		exCorrect;
			public 	double 		coinCorrect;
			public 	double 		ticketCorrect;
			public 	double 		dropCorrect;
			public 	int    		dayOfWeek;
			public 	int    		startHour;
			public 	int    		endHour;
			public 	int    		priority;
			public 	string 		memo;


			public	string	getDayOfWeekLabel() 
			{
				return dayOfWeekConstDictionary[dayOfWeek];
			}





		}
		
		#endregion
	}
}
