namespace idol
{
	namespace response
	{
		namespace player
		{
			/// <summary>
			/// The reply to a login; the user and the master data come in its update data.
			/// </summary>
			public class LoginResponse
			{
				public	bool	success;
			}
		}
	}
}
