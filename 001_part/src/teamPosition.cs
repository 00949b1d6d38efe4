/*
 * Holds team, member and list ids plus selection flags on a scene object as plain fields.
 */
using UnityEngine;
using idol.entity;
using idol.response.shop;

public class teamPosition : MonoBehaviour
{
	
		public int team_id;
		public int member_id;
		public int list_id;
		public bool selected;
		public bool isRemove;
		public int selectedNumber;
		
}
