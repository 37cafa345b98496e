/*
 * Shows a tutorial message once. It hides in multiplayer or when PlayerPrefs already has its
 * TextID key, and the player entering its trigger stores that key. Only whether the key exists is
 * checked, and the object stays visible until its next Awake.
 */
using UnityEngine;

public class TutorialText : MonoBehaviour {
    public string TextID;
    void Awake()
    {
        if (MultiplayerGameController.isMulti)
        {
            gameObject.SetActive(false);
            return;
        }
        if (PlayerPrefs.HasKey(TextID))
        {
            gameObject.SetActive(false);
        }
    }
    void OnTriggerEnter (Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerPrefs.SetString(TextID, "Got ");
            
        }
    }
}
