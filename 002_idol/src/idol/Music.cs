/*
 * Holds one music row with tempo, credit strings and a masterResourceId.
 */
using UnityEngine;
using System;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		[System.Serializable]
		public class Music
		{
			public 	int    	id;
			public 	string 	name;
			/// <summary>
			/// The field is spelled idolPsersonId, and serialised data must use that exact name,
			/// because Unity matches fields by name.
			/// </summary>
			public 	int    	idolPsersonId;
			public 	int    	bpm;
			public 	string 	cv;
			public 	string 	music;
			public 	string 	arrangement;
			public 	string 	memo;
			public 	int    	masterResourceId;

		}
		
		#endregion
	}
}
