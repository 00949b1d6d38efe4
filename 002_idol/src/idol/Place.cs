/*
 * Holds one place row with an id, a name and a memo, and has no behaviour.
 */
using UnityEngine;
using System;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		[System.Serializable]
		public class Place
		{
			public 	int    id;
			public 	string name;
			public 	string memo;

		}
		
		#endregion
	}
}
