using System.Collections.Generic;
using idol.entity;

namespace idol
{
	namespace response
	{
		namespace friend
		{
			/// <summary>
			/// Friends and offers, a searched player, and why an offer or answer was refused.
			/// </summary>
			public class FriendResponse
			{
				public	bool				success;
				public	List<UserFriend>	userFriendList;
				public	bool				noUser;
				public	bool				myFriendCode;
				public	UserMeta			userMeta;
				public	bool				alreadyChangeState;
				public	bool				maxFriendByTargetUser;
				public	bool				maxOfferFriendByTargetUser;
				public	bool				maxFriendByFrom;
				public	bool				maxOfferFriendByFrom;
			}
		}
	}
}
