using UnityEngine;
using idol.entity;

/// <summary>
/// Pairs a Gacha with a count so that a UI object can carry both.
/// </summary>
public class GachaStatus : MonoBehaviour {

	public Gacha gacha;
	public int count;

	// Use this for initialization
	void Start () {
	
	}
	
}
