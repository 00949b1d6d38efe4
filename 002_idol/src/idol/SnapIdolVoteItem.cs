/*
 * Holds a snapshot of one vote entry's rank and total poll count at snapDate, keyed by vote id and
 * vote item id.
 */
using UnityEngine;
using System;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		[System.Serializable]
		public class SnapIdolVoteItem
		{
			// クライアント用にはEntityCodeGeneratorで値を作成しません、ここで値を手動で書き込んでください

			public 	long id		;
			public 	int	 idolVoteId;
			public 	int	 idolVoteItemId;
			public 	int	 rank;
			public 	int	 totalPollCount;
			public 	DateTime snapDate;
		}
		
		#endregion
	}
}
