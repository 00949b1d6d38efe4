using System.Collections.Generic;
using idol.entity;

namespace idol
{
	namespace response
	{
		namespace gacha
		{
			/// <summary>
			/// The gachas on offer, or what a draw gave and why it was refused.
			/// </summary>
			public class GachaResponse
			{
				public	bool			success;
				public	List<Gacha>		gachaList;
				public	int				effectNo;
				public	List<UserIdol>	userIdolList;
				public	List<int>		newIdolIdList;
				public	bool			maxInventorySize;
				public	bool			notEnoughStoryNo;
				public	bool			alreadyBuy;
				public	bool			invalidAllowSeveral;
				public	bool			donotHasCost;
			}
		}
	}
}
