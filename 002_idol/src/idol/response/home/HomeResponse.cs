using System.Collections.Generic;
using idol.entity;

namespace idol
{
	namespace response
	{
		namespace home
		{
			/// <summary>
			/// The home screen's badges, events and news.
			/// </summary>
			public class HomeResponse
			{
				public	bool				success;
				public	int					userBoxCount;
				public	int					unreadInfoCount;
				public	List<Event>			eventList;
				public	List<Information>	informationList;
			}
		}
	}
}
