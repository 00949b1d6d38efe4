/*
 * ConnectManager reads the stage list, start, play, continue and finish replies, and both episode
 * replies, into this one shape.
 */
using System.Collections.Generic;
using idol.entity;

namespace idol
{
	namespace response
	{
		namespace stage
		{
			/// <summary>
			/// Stages and guests, and the outcome of starting, continuing and finishing a live.
			/// </summary>
			public class StageResponse
			{
				/// <summary>
				/// These are the codes for startResult, playResult and continueResult; in each set,
				/// 0 means OK.
				/// </summary>
				public	const	int		START_RESULT_OK			= 0;
				public	const	int		START_RESULT_NO_CP		= 1;
				public	const	int		START_RESULT_EXPIRE		= 2;

				public	const	int		PLAY_RESULT_OK			= 0;
				public	const	int		PLAY_RESULT_NO_CP		= 1;

				public	const	int		CONTINUE_RESULT_OK		= 0;
				public	const	int		CONTINUE_RESULT_NG		= 1;

				public	List<Stage>			stageList;
				public	List<PartnerData>	partnerList;
				public	List<UserLive>		userLiveList;
				public	int					startResult;
				/// <summary>
				/// playKeyNo and userPlayId have the same names as the fields that play, continue
				/// and finish send back from DataManager.
				/// </summary>
				public	int					playKeyNo;
				public	long				userPlayId;
				public	List<Reward>		rewardList;
				public	List<StoryScene>	beforeStorySceneList;
				public	List<StoryScene>	clearStorySceneList;
				public	int					playResult;
				public	int					continueResult;
			}
		}
	}
}
