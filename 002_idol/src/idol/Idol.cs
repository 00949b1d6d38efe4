/*
 * Defines the idol card master record and the rows attached to it: per-level stats, upgrade
 * recipes, voice lines, person profiles, groups, time-limited boost windows, and vote events with
 * their entries. Each class that has codes pairs integer constants with a static dictionary of
 * labels and a getter that indexes it, so an unmapped code throws KeyNotFoundException. Idol,
 * IdolVoice, IdolVote and IdolVoteItem also carry reference fields or lists that are filled on the
 * client rather than from stored columns. These references link the rows into one object graph.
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
		public class Idol
		{
			/// <summary>
			/// Element codes 0 to 5 are the keys of elementConstDictionary, so element must hold
			/// one of them for getElementLabel to succeed.
			/// </summary>
			public const int ELEMENT_POWER      = 0;
			public const int ELEMENT_COOL       = 1;
			public const int ELEMENT_PURE       = 2;
			public const int ELEMENT_STAR       = 3;
			public const int ELEMENT_MYSTERIOUS = 4;
			public const int ELEMENT_LOVELY		= 5;

			/// <summary>
			/// Type codes 0 to 6 are the keys of typeConstDictionary. Any other value in type makes
			/// getTypeLabel throw.
			/// </summary>
			public const int TYPE_VARIETY       = 0;
			public const int TYPE_SINGER        = 1;
			public const int TYPE_DANCER        = 2;
			public const int TYPE_MODEL         = 3;
			public const int TYPE_ACTOR         = 4;
			public const int TYPE_GRAVURE       = 5;
			public const int TYPE_MATERIAL      = 6;

			public static readonly Dictionary<int, string> elementConstDictionary = new Dictionary<int, string>() {
				{ ELEMENT_POWER, 		"パワー(赤)"},
				{ ELEMENT_COOL,			"クール(青)"},
				{ ELEMENT_PURE,			"ピュア(緑)"},
				{ ELEMENT_STAR, 		"スター(黄)"},
				{ ELEMENT_MYSTERIOUS,	"ミステリアス(紫)"},
				{ ELEMENT_LOVELY,		"ラブリー(桃)"},
			};	

			public static readonly Dictionary<int, string> typeConstDictionary = new Dictionary<int, string>() {
				{ TYPE_VARIETY, 	"バラエティ"},
				{ TYPE_SINGER,		"歌手"},
				{ TYPE_DANCER,		"ダンサー"},
				{ TYPE_MODEL, 		"モデル"},
				{ TYPE_ACTOR,		"女優"},
				{ TYPE_GRAVURE,		"グラビア"},
				{ TYPE_MATERIAL,	"合成素材"},
			};	

			// クライアント用にはEntityCodeGeneratorで値を作成しません、ここで値を手動で書き込んでください
			public	List<IdolLv> 			idolLvList;
			public	List<IdolUpgrade>		idolUpgradeList;

			public	List<IdolVoice>			idolVoiceList;

			public 	int        				id;
			public 	int        				personId;
			public 	string     				name;
			public 	int        				rare;
			public 	int        				teamCost;
			public 	int        				element;
			public 	int        				type;
			public 	int        				skillId;
			public 	string     				skillName;
			public 	int        				teamSkillId;
			public 	string     				teamSkillName;
			public 	string     				profile;
			public 	bool     				allowPlay;
			public 	string     				comments;
			public 	int        				orderNo;
			public 	int        				x;
			public 	int        				y;
			public 	double     				rate;
			public 	int        				angle;
			public 	int        				atlasNo;
			public 	bool     				team;
			public 	bool     				leader;

			// ■add

			public	Skill					skill;					// データベースから紐付け
			public	TeamSkill				teamSkill;				// データベースから紐付け


			public	string			getElementLabel() 
			{
				return elementConstDictionary[element];
			}

			public	string			getTypeLabel() 
			{
				return typeConstDictionary[type];
			}

			// Idolインスタンスに紐付けされているIdolLvの中で、最大Lv値を返します
			public 	int 		getMaxIdolLv() 
			{
				// Starts at 0, so a null or empty idolLvList yields 0 and does not throw.
				int ret = 0;
				if(idolLvList != null && idolLvList.Count > 0)
				{
					// Takes the lv of the last element without scanning the list, so the result is
					// the maximum only while idolLvList is sorted by ascending lv. For example,
					// levels 1, 2, 3 give 3, but 3, 1, 2 would give 2.
					ret = idolLvList[idolLvList.Count - 1].lv;
				}
				return ret;
			}
		}

		/// <summary>
		/// Holds a boost window: correction factors for skill level-up and experience, a startDate
		/// to endDate range, a weekday code, an hour range and a priority.
		/// </summary>
		[System.Serializable]
		public class IdolCompBoost 
		{
			/// <summary>
			/// Weekday codes use 0 for every day and then run from Sunday 1 to Saturday 7. This is
			/// one above System.DayOfWeek, where Sunday is 0, so converting needs +1. For example,
			/// Wednesday is DayOfWeek 3 and DAY_OF_WEEK_WEDNESDAY 4.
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
			
			public 	int    		id;
			public 	string 		title;
			public 	double 		skillLvupCorrect;
			public 	double 		makeExCorrect;
			public 	DateTime	startDate;
			public 	DateTime 	endDate;
			public 	int    		dayOfWeek;
			public 	int    		startHour;
			public 	int    		endHour;
			public 	int    		priority;
			public 	string 	 	memo;

			public	string	getDayOfWeekLabel() 
			{
				return dayOfWeekConstDictionary[dayOfWeek];
			}

		}

		/// <summary>
		/// idolPersonIdArray and idolIdArray each hold a list of ids packed into a single string.
		/// This class does not parse them.
		/// </summary>
		[System.Serializable]
		public class IdolGroup 
		{
			public 	int    		id;
			public 	string 		name;
			public 	int    		orderNo;
			public 	string 		idolPersonIdArray;
			public 	string 		idolIdArray;
			public 	string 		memo;
		}

		/// <summary>
		/// One row per idol and level. Idol.getMaxIdolLv reads lv from the last of these rows in
		/// idolLvList.
		/// </summary>
		[System.Serializable]
		public class IdolLv 
		{
			public 	int    		id;
			public 	int    		idolId;
			public 	int    		lv;
			public 	int    		hp;
			public 	int    		attack;
			public 	int    		defence;
			public 	double 		chargeRate;
			public 	int    		nextEx;
			public 	int    		makeEx;
			public 	int    		sellPrice;
		}

		/// <summary>
		/// Profile row whose sex and bloodtype codes map to labels through two static tables.
		/// </summary>
		[System.Serializable]
		public class IdolPerson 
		{
			public const int SEX_WOMEN = 0;
			public const int SEX_MAN   = 1;

			/// <summary>
			/// BLOODTYPE_NONE is 0, the default of an unset int, so a row with no blood type still
			/// maps to a label.
			/// </summary>
			public const int BLOODTYPE_NONE = 0;
			public const int BLOODTYPE_A    = 1;
			public const int BLOODTYPE_B    = 2;
			public const int BLOODTYPE_O    = 3;
			public const int BLOODTYPE_AB   = 4;

			public static readonly Dictionary<int, string> sexConstDictionary = new Dictionary<int, string>() {
				{ SEX_WOMEN, 	"女"},
				{ SEX_MAN,		"男"},
			};	

			public static readonly Dictionary<int, string> bloodtypeConstDictionary = new Dictionary<int, string>() {
				{ BLOODTYPE_NONE, 	"？"},
				{ BLOODTYPE_A,		"A"},
				{ BLOODTYPE_B,		"B"},
				{ BLOODTYPE_O, 		"O"},
				{ BLOODTYPE_AB,		"AB"},
			};	

			public 	int    			id;
			public 	string 			fullname;
			public 	string 			furigana;
			public 	string 			nickname;
			public 	int    			sex;
			public 	int    			age;
			public 	int    			bloodtype;
			public 	DateTime		birthday;
			public 	double 			height;
			public 	double 			weight;
			public 	string 			hometown;
			public 	string 			positionOfficeName;
			public 	int    			iconIdolId;
			public 	string 			imageIdolIdArray;
			public 	string 			summary;
			public 	int    			orderNo;

			public	string	getSexLabel() 
			{
				return sexConstDictionary[sex];
			}

			public	string	getBloodtypeLabel() 
			{
				return bloodtypeConstDictionary[bloodtype];
			}
		}

		/// <summary>
		/// Describes turning the idol in fromIdolId into the idol in toIdolId for coinPrice, with
		/// five fixed target idol slots and two level requirements. Because the slots are plain int
		/// fields, the data decides how an empty slot is encoded.
		/// </summary>
		[System.Serializable]
		public class IdolUpgrade 
		{

			public 	int    	id;
			public 	string 	name;
			public 	int    	fromIdolId;
			public 	int    	toIdolId;
			public 	int    	coinPrice;
			public 	int    	targetIdolId1;
			public 	int    	targetIdolId2;
			public 	int    	targetIdolId3;
			public 	int    	targetIdolId4;
			public 	int    	targetIdolId5;
			public 	int    	reqLv;
			public 	int    	reqPlayerLv;

		}

		/// <summary>
		/// Voice-line row tied to an idol id and a master resource id, with a type code for the
		/// situation it belongs to.
		/// </summary>
		[System.Serializable]
		public class IdolVoice 
		{
			/// <summary>
			/// Ten type codes, from 0 to 9, each with an entry in typeConstDictionary.
			/// </summary>
			public	const 	int		TYPE_SKILL				= 0;
			public	const 	int		TYPE_SCOUT				= 1;
			public	const 	int		TYPE_STAGE_START		= 2;
			public	const 	int		TYPE_STAGE_CLEAR		= 3;
			public	const 	int		TYPE_HOME				= 4;
			public	const 	int		TYPE_IDOL_DETAIL		= 5;
			public	const 	int		TYPE_LV_UP				= 6;
			public	const 	int		TYPE_VOTE_FIRST_RANK	= 7;
			public	const 	int		TYPE_VOTE_RANK_UP		= 8;
			public	const 	int		TYPE_VOTE_RECEIPT		= 9;

			// ■addProperty ※データベースには登録しないリスト／クライアント用にはEntityCodeGeneratorで値を作成しません、ここで値を手動で書き込んでください
			public	Idol			idol;

			public static readonly Dictionary<int, string> typeConstDictionary = new Dictionary<int, string>() {
				{ TYPE_SKILL, 			"スキル発動時"},
				{ TYPE_SCOUT,			"スカウト獲得時"},
				{ TYPE_STAGE_START,		"ステージ開始前"},
				{ TYPE_STAGE_CLEAR, 	"ステージクリア後"},
				{ TYPE_HOME,			"ホーム画面"},
				{ TYPE_IDOL_DETAIL,		"キャラクター詳細画面"},
				{ TYPE_LV_UP,			"レベルアップ時"},
				{ TYPE_VOTE_FIRST_RANK,	"投票暫定1位"},
				{ TYPE_VOTE_RANK_UP,	"投票順位アップ"},
				{ TYPE_VOTE_RECEIPT,	"投票受付時"},
			};	
			
			public 	int    		id;
			public 	int    		idolId;
			public 	int    		masterResourceId;
			public 	int    		type;
			public 	string 	 	serif;
			public 	string 	 	memo;

			public	string			getTypeLabel() 
			{
				return typeConstDictionary[type];
			}
		}

		/// <summary>
		/// Vote event whose voting window (startDate to endDate) is kept separate from its display
		/// window (startViewDate to endViewDate). rewardSet and idolVoteItemList are links filled
		/// on the client, for rewardSetId and for the vote's entries.
		/// </summary>
		[System.Serializable]
		public class IdolVote 
		{
			// ■addProperty ※データベースには登録しないリスト／クライアント用にはEntityCodeGeneratorで値を作成しません、ここで値を手動で書き込んでください
			public	List<IdolVoteItem>	idolVoteItemList;
			public	RewardSet			rewardSet;

			public 	int    		id;
			public 	string 		name;
			public 	string 		description;
			public 	DateTime	startDate;
			public 	DateTime	endDate;
			public 	DateTime	startViewDate;
			public 	DateTime	endViewDate;
			public 	int    		orderNo;
			public 	int    		rewardSetId;
			public 	string 		memo;
		}

		/// <summary>
		/// One entry in a vote, keyed by idolVoteId and idolPersonId, with three alternative
		/// comment strings.
		/// </summary>
		[System.Serializable]
		public class IdolVoteItem 
		{
			// 	クライアント用にはEntityCodeGeneratorで値を作成しません、ここで値を手動で書き込んでください
			public	IdolVote	idolVote;

			public 	int    		id;
			public 	int    		idolVoteId;
			public 	int    		idolPersonId;
			public 	string 		name;
			public 	string 		normalComment;
			public 	string 		happyComment;
			public 	string 		kamiComment;
			public 	string 		memo;
		}

		#endregion
	}
}
