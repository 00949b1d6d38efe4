using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// A centre skill: which idols it favours (element and type labels, idol ids, as comma lists) and by how much.
		/// </summary>
		[System.Serializable]
		public class TeamSkill
		{
			public 	int     	id;
			public 	int     	type;
			public 	string   	idolElementArray;
			public 	string   	idolTypeArray;
			public 	string   	idolGroupArray;
			public 	string   	parameterArray;
			public 	double   	value;
			public 	string   	summary;
		}

		#endregion
	}
}
