/*
 * Stores a MemberListManager sort type on a scene object for other scripts.
 */
using UnityEngine;

public class TypeStatus : MonoBehaviour {
	public MemberListManager.SortTypeEnum sortType;
}
