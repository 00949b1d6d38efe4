/*
 * Describes one master resource, either a table or an asset bundle, with its path, a preload flag
 * and a masterVersion, and maps the resource type code to a label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace idol
{
	namespace entity
	{
		#region データベースカラム

		[System.Serializable]
		public class MasterResource
		{
			/// <summary>
			/// Only codes 0 and 1 are mapped, so any other resourceType makes getResourceTypeLabel
			/// throw KeyNotFoundException.
			/// </summary>
			public  	const  int 	RESOURCE_TYPE_TABLE		= 0;
			public  	const  int 	RESOURCE_TYPE_AB		= 1;

			public static readonly Dictionary<int, string> resourceTypeConstDictionary = new Dictionary<int, string>() 
			{
				{ RESOURCE_TYPE_TABLE, 	"テーブル"},
				{ RESOURCE_TYPE_AB,		"アセットバンドル"},
			};	
			
			public 	int       	id;
			public 	string    	name;
			public 	string    	resourcePath;
			public 	int       	resourceType;
			public 	bool      	preload;
			public 	int       	masterVersion;

			public	string	getResourceTypeLabel() 
			{
				return resourceTypeConstDictionary[resourceType];
			}

		}
		
		#endregion
	}
}
