using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// The player's own account: currencies, level, AP (cp) with its recovery timers, and limits.
		/// </summary>
		[System.Serializable]
		public class User
		{
			public 	long   	id;
			public 	string 	userCode;
			public 	string 	password;
			public 	string 	name;
			public 	int    	role;
			public 	int    	coin;
			public 	int    	gold;
			public 	int    	ticket;
			public 	int    	lv;
			public 	int    	ex;
			public 	int    	cp;
			public 	int    	maxCp;
			public 	int    	nextCpSec;
			public 	int    	nextCpValue;
			public 	int    	nextMaxCpSec;
			public 	int    	friendPoint;
			public 	int    	maxIdolSize;
			public 	int    	maxTeamCost;
			public 	int    	selectTeamNo;		// 1から
			public 	int    	friendReceiveOfferCount;
			public 	string 	friendCode;
		}

		#endregion
	}
}
