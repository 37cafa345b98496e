using UnityEngine;

/// <summary>
/// Shows one player in a lobby slot. Id 0 marks the slot as empty.
/// </summary>
public class LobbyNameplates : MonoBehaviour {

	[SerializeField]
	private UILabel _playerNameLabel;

	[SerializeField]
	private UILabel _playerInfo;

	public string _playerName;

	public UISprite Icon;

	public int Id;
	// Use this for initialization
	void Start () {	

	}
	
	// Update is called once per frame
	void Update () {

    
    }

	/// <summary>
	/// Reads the "Colour" custom property as a Vector3 of RGB, so that property must already be set
	/// on the player.
	/// </summary>
	public void givePlayer(PhotonPlayer Player)
	{
		Vector3 colour = (Vector3)Player.customProperties["Colour"];

		givePlayer(Player.name, Player.ID, new Color(colour.x, colour.y, colour.z));
	}

	public void givePlayer(string Name, int ID, Color col)
	{
		_playerName = Name;
		Id = ID;

		_playerNameLabel.text = _playerName;
		_playerInfo.text = string.Empty;
		Icon.color = col;
		Icon.enabled = true;
	}

	/// <summary>
	/// Setting Id back to 0 is what lets the lobby controller treat this plate as free again.
	/// </summary>
	public void removePlayer()
	{
		_playerName = string.Empty;
		Id = 0;

		_playerNameLabel.text = string.Empty;
		_playerInfo.text = "Waiting for player";
		Icon.enabled = false;
	}
}
