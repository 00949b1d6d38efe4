namespace idol
{
	namespace request
	{
		namespace stage
		{
			/// <summary>
			/// What the client reports when a live ends: the play it started, whether it was
			/// cleared, and its score.
			/// </summary>
			public class StageFinishRequest
			{
				public	long	userPlayId;
				public	int		playKeyNo;
				public	bool	clear;
				public	long	score;
				public	int		maxCombo;
			}
		}
	}
}
