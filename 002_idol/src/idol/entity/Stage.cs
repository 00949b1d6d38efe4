using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// A stage: normal, special (with an end date) or an idol's episode, holding its lives.
		/// </summary>
		[System.Serializable]
		public class Stage
		{
			public	const	int		STAGE_TYPE_NORMAL		= 1;
			public	const	int		STAGE_TYPE_SPECIAL		= 2;
			public	const	int		STAGE_TYPE_EPISODE		= 3;

			// クライアント用にはEntityCodeGeneratorで値作成しません、ここで値を手動で書き込んでください
			public	List<Live>	liveList;

			public 	int     	id;
			public 	string   	name;
			public 	int     	stageType;
			public 	bool     	newly;
			public 	DateTime 	endDate;
		}

		#endregion
	}
}
