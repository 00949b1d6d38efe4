/*
 * Component whose only state is one public PartnerData field.
 */
using UnityEngine;
using idol.entity;

public class PartnerStatus : MonoBehaviour {

	public PartnerData partnerData;

}
