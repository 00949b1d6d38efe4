using System.Collections.Generic;
using idol.entity;

namespace idol
{
	namespace response
	{
		namespace team
		{
			/// <summary>
			/// The player's teams, or the refusal of a team over cost.
			/// </summary>
			public class TeamResponse
			{
				public	bool			success;
				public	bool			noCost;
				public	List<UserTeam>	userTeamList;
			}
		}
	}
}
