using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// An idol card the player owns, with its level, skill level and experience.
		/// </summary>
		[System.Serializable]
		public class UserIdol
		{
			// ■addProperty
			public	Idol			idol;
			public	UserLogIdol		userLogIdol;

			public 	long   	id;
			public 	long   	userId;
			public 	int    	idolId;
			public 	int    	lv;
			public 	int    	skillLv;
			public 	int    	ex;
			public 	bool   	selected;
		}

		#endregion
	}
}
