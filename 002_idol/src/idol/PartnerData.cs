/*
 * Pairs another user's UserMeta with a flag that shows whether that user is a friend.
 */
using UnityEngine;
using System;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		[System.Serializable]
		public class PartnerData
		{
			public 	bool friend;
			public 	UserMeta userMeta;
		}
		
		#endregion
	}
}
