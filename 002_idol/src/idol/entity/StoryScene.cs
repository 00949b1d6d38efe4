using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		/// <summary>
		/// One page of a story: its text, speaker, tint and background, shown before a live (triggerType 0) or back in the menu (1).
		/// </summary>
		[System.Serializable]
		public class StoryScene
		{
			public	const	int		TRIGGER_TYPE_GAME		= 0;
			public	const	int		TRIGGER_TYPE_MAIN		= 1;

			public	const	int		CHARACTER_COLOR_WHITE	= 0;
			public	const	int		CHARACTER_COLOR_BLACK	= 1;
			public	const	int		CHARACTER_COLOR_GRAY	= 2;

			public 	int     	id;
			public 	int     	idolId;
			public 	int     	bg;
			public 	string   	text;
			public 	string   	characterName;
			public 	int     	characterColor;
			public 	int     	triggerType;
		}

		#endregion
	}
}
