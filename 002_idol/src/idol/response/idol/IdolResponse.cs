using System.Collections.Generic;
using global::idol.entity;

namespace idol
{
	namespace response
	{
		namespace idol
		{
			/// <summary>
			/// The outcome of merging, upgrading or selling idols.
			/// </summary>
			public class IdolResponse
			{
				public	bool		success;
				public	int			resultType;
				public	int			plusEx;
				public	global::idol.entity.UserIdol	levelUpUserIdol;
				public	bool		noCoin;
				public	bool		noLv;
				public	bool		noMaterial;
				public	global::idol.entity.UserIdol	upgradeUserIdol;
			}
		}
	}
}
