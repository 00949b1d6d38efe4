using System.Collections.Generic;
using idol.entity;

namespace idol
{
	namespace response
	{
		namespace setup
		{
			/// <summary>
			/// The new account's id and password, which the client keeps.
			/// </summary>
			public class SetupResponse
			{
				public	long	userId;
				public	string	password;
			}
		}
	}
}
