/*
 * Defines the serializable record for one battle row: its difficulty and battle-type codes, the
 * static tables that turn those codes into display labels, the stored columns, and client-side
 * fields. A Battle also holds a reference to a Live object, whose battleList can list it in turn.
 * The two label getters index the static tables with the stored codes, so they only work for codes
 * that have entries.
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
		public class Battle
		{
			/// <summary>
			/// Difficulty codes run from 0 to 3 and are the keys of defficultyConstDictionary, so
			/// defficulty should hold one of them.
			/// </summary>
			public  const  int DEFICULTY_EASY                 = 0;
			public  const  int DEFICULTY_NORMAL               = 1;
			public  const  int DEFICULTY_HARD                 = 2;
			public  const  int DEFICULTY_VERY_HARD            = 3;

			/// <summary>
			/// Only one battle type is defined, with code 1, so a battleType left at its default of
			/// 0 has no label.
			/// </summary>
			public  const  int BATTLETYPE_NORMAL              = 1;	// リズム

			public static readonly Dictionary<int, string> defficultyConstDictionary = new Dictionary<int, string>() {
				{ DEFICULTY_EASY, 		"イージー"},
				{ DEFICULTY_NORMAL,		"ノーマル"},
				{ DEFICULTY_HARD,		"ハード"},
				{ DEFICULTY_VERY_HARD,	"ベリーハード"},
			};	

			public static readonly Dictionary<int, string> battleTypeConstDictionary = new Dictionary<int, string>() {
				{ BATTLETYPE_NORMAL,		"通常"  },
			};	

			public 	int 		id;
			public 	int      	liveId;
			public	string   	name;
			public  int      	orderNo;
			public 	int     	defficulty;
			public 	int      	battleType;
			public	int     	modelId;
			public	int     	motionId;
			public	int		 	placeId;		// 会場ID
			public	int     	musicId;
			public 	double   	diskCharge;
			public 	double   	discScore;
			public 	int      	borderScore;
			public 	double   	barSecValue;
			public 	double   	barMissValue;
			public 	double   	barUpValue;
			public 	string   	memo;

			// ■add Ver2.0
			public 	long    	sScore;
			public 	long    	aScore;
			public 	long    	bScore;

			// これらはマスターから取らずに、クライアントから直接パスを指定する
			public  bool            debug = false;
			public	string			debugPath;

			public	Live			live;
			// 近いフレーム内で必ず切り替わるものとして、手動で適切な値を入れる。小さすぎても大きすぎてもドツボになる。80ms以下ぐらいで概ね正常になるが、一部曲は100msでも誤差ズレが蓄積し最終的に数秒ブレるぐらいまで行くので、様子を見ながら適切な値を探してほしい。（探すのはクライアント）
			public	float			motionStartFrame;
			public	int				iconIdolId;

			public	string getDefficultyLabel() 
			{
				// Indexes the dictionary directly, so any defficulty outside 0 to 3 throws
				// KeyNotFoundException and no fallback label is returned.
				return defficultyConstDictionary[defficulty];
			}

			public	string getBattleTypeLabel() 
			{
				return battleTypeConstDictionary[battleType];
			}

		}
		
		#endregion
	}
}
