/*
 * Fills a fixed row of lobby nameplates as players join and leave. A plate whose Id is 0 counts as
 * empty: joins take the first empty plate, and leaves shift later players up one plate so the
 * occupied plates stay packed at the front.
 */
using UnityEngine;

public class LobbyControler : MonoBehaviour {
	public LobbyNameplates[] NamePlates;

	public UILabel NameLable;
	public UILabel TimerLable;

	/// <summary>
	/// Gives the player to the first plate with Id 0. If every plate is taken, the player gets no
	/// plate.
	/// </summary>
	public void onPlayerConnected(PhotonPlayer player)
	{
		foreach(LobbyNameplates plate in NamePlates)
		{
			if( plate.Id == 0)
			{
				plate.givePlayer (player);
				break;
			}
		}
	}

	public void onPlayerDisconected(PhotonPlayer player)
	{
		// Only plates 0 to 3 are checked, so NamePlates needs at least four entries.
		for(int i = 0; i < 4; i ++)
		{

			if(NamePlates[i].Id == player.ID)
			{
				if(i != 3)
				{
				movePlayerBack (i);
					

				}else
				{
					NamePlates[3].removePlayer();
				}
			}
		}
	}

	/// <summary>
	/// Moves each later player back one plate, starting at plate i. For example, with plates [A, B,
	/// C, empty], removing B (i = 1) copies C into plate 1. It then recurses to i = 2, where plate
	/// 3 has Id 0, so plate 2 is cleared, leaving [A, C, empty, empty].
	/// </summary>
	void movePlayerBack(int i)
	{
        if (i == 3)
        {
            NamePlates[i].removePlayer();
            return;
        }
        if(NamePlates[i + 1].Id == 0)//if the next player dosnt exsist nothing to move
        {
            NamePlates[i].removePlayer();
            return;
        }
        
		NamePlates[i].givePlayer (NamePlates[i+1]._playerName, NamePlates[i+1].Id, NamePlates[i+1].Icon.color);

		if( i + 2 <= NamePlates.Length )
		{
			movePlayerBack( i + 1);
		}else
		{
            NamePlates[i + 1].removePlayer();   //at the end of the list we need to remove the player
			return;
		}
	}

	public void Reset()
	{
		foreach(LobbyNameplates p in NamePlates)
		{
			p.removePlayer();
		}

		NameLable.text = "Waiting for level";
		TimerLable.text = "Waiting for players";
	}
}
