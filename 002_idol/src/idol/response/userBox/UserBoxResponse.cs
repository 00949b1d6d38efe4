using System.Collections.Generic;
using idol.entity;

namespace idol
{
	namespace response
	{
		namespace userBox
		{
			/// <summary>
			/// The presents in the box.
			/// </summary>
			public class UserBoxResponse
			{
				public	bool			success;
				public	bool			expire;
				public	bool			maxInventorySize;
				public	List<UserBox>	userBoxList;
			}
		}
	}
}
