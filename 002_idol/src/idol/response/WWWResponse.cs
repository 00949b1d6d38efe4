using System.Collections.Generic;
using idol.entity;

namespace idol
{
	namespace response
	{
		/// <summary>
		/// The envelope of every reply: success, the data that changed for this user, and the
		/// request's own result in resObject.
		/// </summary>
		public class WWWResponse<T>
		{
			public	bool		success;
			public	UpdateData	updateData;
			public	T			resObject;
		}

		/// <summary>
		/// What changed on the server; util.HttpJson applies each list that is not null to
		/// DataManager. friendNotifyCount -1 means no change.
		/// </summary>
		public class UpdateData
		{
			public	global::idol.master.MasterData	masterData;
			public	List<UserItem>		userItemList;
			public	List<UserIdol>		userIdolList;
			public	List<UserTeam>		userTeamList;
			public	User				myUser;
			public	List<UserIdol>		pulsUserIdolList;
			public	List<UserIdol>		deleteUserIdolList;
			public	List<UserIdol>		updateUserIdolList;
			public	int					friendNotifyCount = -1;
		}
	}
}
