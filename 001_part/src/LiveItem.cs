/*
 * Attaches a Live entity to a scene object for other scripts.
 */
using UnityEngine;
using idol.entity;

public class LiveItem : MonoBehaviour
{
		//ライブの値と、iconを保持しておくためのスクリプト
		public Live live;
}
