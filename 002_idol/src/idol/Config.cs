/*
 * Holds one configuration row: a named string setting, a client-access flag and a memo.
 */
using UnityEngine;
using System;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		[System.Serializable]
		public class Config
		{
			public 	string      keyName;
			public 	string    	configValue;
			public 	bool     	clientAccess;
			public 	string      memo;
		}

		#endregion
	}
}
