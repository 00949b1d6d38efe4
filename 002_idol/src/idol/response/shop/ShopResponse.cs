using System.Collections.Generic;
using idol.entity;

namespace idol
{
	namespace response
	{
		namespace shop
		{
			/// <summary>
			/// The packs on sale, or the result of spending gold.
			/// </summary>
			public class ShopResponse
			{
				public	bool			success;
				public	List<Purchase>	purchaseList;
				public	bool			limitOver;
			}
		}
	}
}
