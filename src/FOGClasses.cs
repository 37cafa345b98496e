/*
 * Plain data holders for a user profile and one score entry; BrandingBar.onGetUser receives a
 * FOGUser and stores it.
 */
using UnityEngine;

public class FOGUser
{
	public string userName=string.Empty;
	public double userId;
	public string country=string.Empty;
	public double xp;
	public double coins;
	public bool isAdmin;
}

public class FOGScore
{
	public string userName=string.Empty;
	public double userId;
	public double score;
	public double time;
	public double rank;
}
