/*
 * Defines skill master data. A Skill carries a type code, a summary and an order, plus a
 * client-filled list of SkillLv rows with per-level values, level-up rates and charge
 * requirements. Type codes map to labels through a static table, and getMaxSkillLv reads the top
 * level from the attached list.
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
		public class Skill
		{
			/// <summary>
			/// Codes 6 to 11 follow the same order as Idol elements 0 to 5, so adding 6 to an
			/// element code gives the score type with the matching name. For example, ELEMENT_STAR
			/// is 3 and TYPE_STAR_SCORE is 9.
			/// </summary>
			public	const	int		TYPE_MISS_OFFSET		= 0;		// ミスオフセット
			public	const	int		TYPE_HP_RECOVERY		= 1;
			public	const	int		TYPE_COMBO_RECOVERY		= 2;
			public	const	int		TYPE_SHIELD				= 3;
			public	const	int		TYPE_SHIELD_STOP		= 4;
			public	const	int		TYPE_SKILL_EFFECT		= 5;
			public	const	int		TYPE_POWER_SCORE		= 6;
			public	const	int		TYPE_COOL_SCORE			= 7;
			public	const	int		TYPE_PURE_SCORE			= 8;
			public	const	int		TYPE_STAR_SCORE			= 9;
			public	const	int		TYPE_MYSTERY_SCORE		= 10;
			public	const	int		TYPE_LOVELY_SCORE		= 11;
			public	const	int		TYPE_CP_UP				= 12;
			public	const	int		TYPE_DAMAGE_REDUCE		= 13;
			public	const	int		TYPE_JUDGE_CORRECT		= 14;
			public	const	int		TYPE_SPEED_SCORE_UP		= 15;

			/// <summary>
			/// The disk colour codes 16 to 21 run red, blue, yellow, green, purple, pink, while the
			/// element labels run red, blue, green, yellow, purple, pink. With yellow and green
			/// swapped, no single offset maps an element to its disk code.
			/// </summary>
			public	const	int		TYPE_DISK_RED			= 16;
			public	const	int		TYPE_DISK_BLUE			= 17;
			public	const	int		TYPE_DISK_YELLOW		= 18;
			public	const	int		TYPE_DISK_GREEN			= 19;
			public	const	int		TYPE_DISK_PURPLE		= 20;
			public	const	int		TYPE_DISK_PINK			= 21;

			public static readonly Dictionary<int, string> typeConstDictionary = new Dictionary<int, string>() {
				{ TYPE_MISS_OFFSET,			"ミス帳消し" },
				{ TYPE_HP_RECOVERY,			"HP回復" },
				{ TYPE_COMBO_RECOVERY,		"コンボ回復" },
				{ TYPE_SHIELD,				"シールド" },
				{ TYPE_SHIELD_STOP,			"シールドストップ" },
				{ TYPE_SKILL_EFFECT,		"スキル効果" },
				{ TYPE_POWER_SCORE,			"パワースコア" },
				{ TYPE_COOL_SCORE,			"クールスコア" },
				{ TYPE_PURE_SCORE,			"ピュアスコア" },
				{ TYPE_STAR_SCORE,			"スタースコア" },
				{ TYPE_MYSTERY_SCORE,		"ミステリスコア" },
				{ TYPE_LOVELY_SCORE,		"ラブリースコア" },
				{ TYPE_CP_UP,				"CPアップ" },
				{ TYPE_DAMAGE_REDUCE,		"ダメージ軽減" },
				{ TYPE_JUDGE_CORRECT,		"判定補正" },
				{ TYPE_SPEED_SCORE_UP,		"スピード＆スコアアップ" },
				{ TYPE_DISK_RED,			"ディスク変化赤" },
				{ TYPE_DISK_BLUE,			"ディスク変化青" },
				{ TYPE_DISK_YELLOW,			"ディスク変化黄" },
				{ TYPE_DISK_GREEN,			"ディスク変化緑" },
				{ TYPE_DISK_PURPLE,			"ディスク変化紫" },
				{ TYPE_DISK_PINK,			"ディスク変化桃" },
			};	

			// クライアント用にはEntityCodeGeneratorで値を作成しません、ここで値を手動で書き込んでください
			public	List<SkillLv> 			skillLvList;

			public 	int    id;
			public 	string memo;
			public 	int    type;
			public 	string summary;			
			public 	int    orderNo;

			// Skillインスタンスに紐付けされているSkillLvの中で、最大Lv値を返します
			public 	int 		getMaxSkillLv() 
			{
				// Works like Idol.getMaxIdolLv. It returns 0 for a null or empty list, and
				// otherwise the lv of the last SkillLv, which is the maximum only while the list
				// is sorted by ascending lv.
				int ret = 0;
				if(skillLvList != null && skillLvList.Count > 0)
				{
					ret = skillLvList[skillLvList.Count - 1].lv;
				}
				return ret;
			}

			public	string			getTypeLabel() 
			{
				return typeConstDictionary[type];
			}
		}

		[System.Serializable]
		public class SkillLv 
		{
			public 	int       id;
			public 	int    	skillId;
			public 	int    	lv;
			public 	float	lvupRate;
			public 	double 	value;
			public 	double	reqChargeCount;	// 溜め必要数
			public 	double 	value2;				// ■追加
		}
		#endregion
	}
}
