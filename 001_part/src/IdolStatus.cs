using UnityEngine;
using idol.entity;

/// <summary>
/// Attached to each idol card so that a handler can get back the UserIdol that card shows.
/// </summary>
public class IdolStatus : MonoBehaviour {

	public UserIdol userIdol;

}
