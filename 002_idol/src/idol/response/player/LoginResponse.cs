using System.Collections.Generic;

namespace idol
{
	namespace response
	{
		namespace player
		{
			/// <summary>
			/// The reply to a login: the config the client reads; the user and the master data
			/// come in its update data.
			/// </summary>
			public class LoginResponse
			{
				public	bool							success;
				public	List<global::idol.entity.Config>	configList;
			}
		}
	}
}
