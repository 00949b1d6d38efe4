/*
 * Groups a User with a list of UserIdol entries, with no behaviour of its own.
 */
using idol.entity;
using System.Collections.Generic;

public class UserClientData  {
	public User user;
	public List<UserIdol> idol_list;
}
