/*
 * Carries a UserMeta value on a game object for other components.
 */
using UnityEngine;
using idol.entity;

public class UserMetaStatus : MonoBehaviour {

    public UserMeta userMeta;
}
