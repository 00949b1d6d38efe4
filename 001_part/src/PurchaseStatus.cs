using UnityEngine;
using idol.entity;

/// <summary>
/// Attached to each pack row of the shop so that the purchase handler can get back its Purchase.
/// </summary>
public class PurchaseStatus : MonoBehaviour {

	public Purchase purchase;

}
