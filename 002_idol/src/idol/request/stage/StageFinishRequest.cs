namespace idol
{
	namespace request
	{
		namespace stage
		{
			/// <summary>
			/// What the client reports when a live ends: the play it started, and whether it was
			/// cleared.
			/// </summary>
			public class StageFinishRequest
			{
				public	long	userPlayId;
				public	int		playKeyNo;
				public	bool	clear;
			}
		}
	}
}
