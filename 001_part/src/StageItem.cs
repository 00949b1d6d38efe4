using UnityEngine;
using idol.entity;

/// <summary>
/// Attached to each stage row so that a handler can get back the Stage that row shows.
/// </summary>
public class StageItem : MonoBehaviour {

	public Stage stage;

}
