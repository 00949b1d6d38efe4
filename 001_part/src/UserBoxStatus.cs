/*
 * Attaches a UserBox entry to a present row for reading on open.
 */
using UnityEngine;
using idol.entity;

public class UserBoxStatus : MonoBehaviour {

    public UserBox userBox;

}
