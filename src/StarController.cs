/*
 * A collectible star that appears in single-player levels where it hasn't been collected yet. Its
 * PlayerPrefs key joins the zone, a dash, the level number and the object name. For example, zone
 * Z, level 3 and object Star1 give Z-3Star1, the key Timeholder's LevelStars counts for Star1 and
 * Star2.
 */
using UnityEngine;

public class StarController : MonoBehaviour {
    public GameObject _Effect;

    private bool _HasTriggered;
    void OnEnable()
    {
        if (MultiplayerGameController.isMulti)
        {
            gameObject.SetActive(false);
            return;
        }
        bool set = true;
        if (PlayerPrefs.HasKey(MenuManager.Instance._Zone + "-" + MenuManager.Instance._LevelNumber + gameObject.name))
        {
            set = false;
        }

        gameObject.SetActive(set);
        _HasTriggered = !set;
    }
    void OnTriggerEnter(Collider other)
    {
        if (_HasTriggered)
        {
            return;
        }

        if (other.tag == "Player")
        {
            // The flag stops a second trigger from collecting the star again before it
            // deactivates.
            _HasTriggered = true;
            MenuManager.Instance.PlayStar();
            Instantiate(_Effect, transform.position, Quaternion.identity);
            gameObject.SetActive(false);
            PlayerPrefs.SetInt(MenuManager.Instance._Zone + "-" + MenuManager.Instance._LevelNumber + gameObject.name, 1 );
            PlayerPrefs.Save();

        }
    }
}
