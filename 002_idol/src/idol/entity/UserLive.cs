using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// A live the player has cleared, with how many times each of its rewards was won.
		/// </summary>
		[System.Serializable]
		public class UserLive
		{
			public 	long   	id;
			public 	int    	liveId;
			public 	int    	reward1Count;
			public 	int    	reward2Count;
			public 	int    	reward3Count;
			public 	int    	reward4Count;
			public 	int    	reward5Count;
			public 	int    	reward6Count;
			public 	int    	reward7Count;
			public 	int    	reward8Count;
			public 	int    	reward9Count;
			public 	int    	reward10Count;
		}

		#endregion
	}
}
