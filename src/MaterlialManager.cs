/*
 * Keeps the local player's materials and the quad textures, which are looked up by colour name.
 * GiveQuad puts the chosen colour in the shared PlayerMats, which the bike controllers apply in
 * their Start. In multiplayer it also publishes the colour name and icon colour as player
 * properties, which other clients read back.
 */
using UnityEngine;

/// <summary>
/// Materials for every part of the vehicle and rider, which MaterialSetup copies onto the meshes.
/// Slot 0 of _vehicle also skins all four wheels.
/// </summary>
[System.Serializable]
public class PlayerMats
{
    public Material _boots;
    public Material _gloves;
    public Material _pads;
    public Material _head;
    public Material _helmet;
    public Material[] _vehicle;
    public Material[] _body;
    public Material[] _details;
}

public class MaterlialManager : MonoBehaviour {

	public static MaterlialManager Instance;

	public PlayerMats _playerMats;

    public Texture[] _quadTextures;

	private void Awake()
	{
		Instance = this;
	}

    /// <summary>
    /// Returns the first texture whose asset name equals colour. With no match it logs and falls
    /// back to the first texture, so _quadTextures must not be empty.
    /// </summary>
    public Texture GetQuad(string colour)
    {
        foreach (Texture m in _quadTextures)
        {
            if (m.name == colour)
                return m;
        }

        Debug.Log("Not found: " + colour);
        return _quadTextures[0];
    }

	public void GiveQuad(Material[] quad, Color Icon, string name)
	{
		_playerMats._details[0] = quad[0];
		_playerMats._vehicle[0] = quad[0];

		// "QuadColour" is the name that GetQuad looks up on other clients. "Colour" is read back
		// as a Vector3 by the lobby nameplates.
		if(MultiplayerGameController.isMulti)
		{
			MultiplayerGameController.Instance.setPlayerPropity("QuadColour", name);
			MultiplayerGameController.Instance.setPlayerPropity("Colour", new Vector3(Icon.r, Icon.g, Icon.b));
		}
	}
}
