/*
 * Lazy singleton holding the coin balance; it reads PlayerPrefs once on creation and writes back
 * after every change.
 */
using UnityEngine;

public class CoinManager  {
	private int Coins=0;
	private static  CoinManager _instance;
	CoinManager()
	{
	 Coins = PlayerPrefs.GetInt("Coins",0);
	}


	public static CoinManager Instance()
	{
		if(_instance == null)
		{
			_instance = new CoinManager();
		}
		return _instance;
	}


	public int GetCoins()
	{

		return Coins;
	}
	public void GiveCoins(int amount)
	{
	 Coins+=amount;
	  PlayerPrefs.SetInt("Coins",Coins);
	  PlayerPrefs.Save();
	}

	public bool UseCoins(int amount)
	{
		// Refuses and leaves the balance unchanged when the amount exceeds it; spending exactly
		// the balance leaves zero.
		if(amount > Coins)
		  return false;
		Coins-= amount;
		PlayerPrefs.SetInt("Coins",Coins);
		PlayerPrefs.Save();
		return true;

	}


}
