using System.Collections.Generic;
using idol.entity;

namespace idol
{
	namespace master
	{
		/// <summary>
		/// Master tables sent when they changed; masterResourceList names every table and asset
		/// bundle with its version.
		/// </summary>
		public class MasterData
		{
			public	List<MasterResource>	masterResourceList;
			public	int						groupVersion;
			public	List<Item>				itemList;
			public	List<Idol>				idolList;
			public	List<IdolPerson>		idolPersonList;
			public	List<PlayerLv>			playerLvList;
			public	List<Tips>				tipsList;
		}
	}
}
