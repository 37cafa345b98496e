using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using page.lum;

/// <summary>
/// The single-player flow: loads a level with the bike, times the ride, and handles crash, restart,
/// pause and finish.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance;

    public string _Zone = "Forest";
    public string _Vehicle = "Quad";
    public int _LevelNumber;
    public float _LevelTimer;
    public bool _Crashed;

    public UISprite _CheckpointAIcon;
    public UISprite _CheckpointBIcon;
    public UISprite _CheckpointCIcon;
    public PlayButton _PlayButton;

    public GameObject _LevelSelect;
    public GameObject _InGameGUI;
    public GameObject _CrashScreen;
    public WinScreen _WinScreen;
    public nextlevelbutton _NextLevelButton;
    public AudioSource _CheckpointSound;
    public AudioSource _StarSound;

    private GameObject _Level;
    private GameObject _Bike;
    private bool _Riding;

    void Awake()
    {
        Instance = this;
        // Nothing else clears it after a race.
        MultiplayerGameController.isMulti = false;
    }

    void Update()
    {
        if (_Riding && !_Crashed)
        {
            _LevelTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Starts the level at its StartPosition, or at the saved checkpoint with its saved time.
    /// </summary>
    public void LoadLevel(int level)
    {
        StartCoroutine(Load(level));
    }

    IEnumerator Load(int level)
    {
        Clear();
        _LevelNumber = level;
        _Crashed = false;
        _LevelTimer = 0;
        _Level = (GameObject)Instantiate(Resources.Load(_Zone + "/Level" + level), Vector3.zero, Quaternion.identity);

        Transform start = Child("StartPosition");
        string checkpoint = PlayerPrefs.GetString("CheckPoint" + level, string.Empty);
        if (checkpoint != string.Empty)
        {
            start = Child(checkpoint).GetComponent<CheckPointController>().ResapwnPoint;
            _LevelTimer = PlayerPrefs.GetFloat("CheckPointTime" + level);
        }

        _Bike = (GameObject)Instantiate(Resources.Load("Motorcycle"), start.position, start.rotation);
        _Bike.name = "Motorcycle";
        CameraController.Instance._CameraSpline = Child("CameraSpline").GetComponent<Spline>();
        _WinScreen.ResetScreen();
        _CrashScreen.SetActive(false);
        _InGameGUI.SetActive(true);

        // The bike's Start freezes its wheels, so the ride begins once it has run.
        yield return null;
        if (_Bike)
        {
            _Bike.GetComponentInChildren<Motorcycle_Controller>().UnFreezeWheels();
            _Riding = true;
        }
    }

    Transform Child(string childName)
    {
        return _Level.GetComponentsInChildren<Transform>().First(t => t.name == childName);
    }

    void Clear()
    {
        _Riding = false;
        if (_Level)
            Destroy(_Level);
        if (_Bike)
            Destroy(_Bike);
    }

    public void Crashed()
    {
        _Crashed = true;
        _CrashScreen.SetActive(true);
    }

    public void Restart()
    {
        LoadLevel(_LevelNumber);
    }

    /// <summary>
    /// Leaves the level for the level select.
    /// </summary>
    public void PausePressed()
    {
        Clear();
        _CrashScreen.SetActive(false);
        _LevelSelect.SetActive(true);
    }

    /// <summary>
    /// Shows the medals, keeps the best time per zone, level and vehicle, opens the next level and
    /// clears the level's checkpoint.
    /// </summary>
    public void Finished()
    {
        _Riding = false;
        _InGameGUI.SetActive(false);
        _WinScreen.LevelWon(Timeholder._instance.Getstartime(_Zone, _LevelNumber), _LevelTimer);

        string best = "best" + _Zone + "-" + _LevelNumber + "-" + _Vehicle;
        if (!PlayerPrefs.HasKey(best) || _LevelTimer < PlayerPrefs.GetFloat(best))
        {
            PlayerPrefs.SetFloat(best, _LevelTimer);
        }
        if (PlayerPrefs.GetInt(_Zone + "LevelMax", 1) <= _LevelNumber)
        {
            PlayerPrefs.SetInt(_Zone + "LevelMax", _LevelNumber + 1);
        }
        PlayerPrefs.DeleteKey("CheckPoint" + _LevelNumber);
        PlayerPrefs.DeleteKey("CheckPointTime" + _LevelNumber);
        PlayerPrefs.Save();

        _NextLevelButton.Check();
    }

    public void PlayCheckpoint()
    {
        _CheckpointSound.Play();
    }

    public void PlayStar()
    {
        _StarSound.Play();
    }

    /// <summary>
    /// Minutes, seconds and hundredths, for example 01:35.20.
    /// </summary>
    public static string _timeToString(float time)
    {
        TimeSpan t = TimeSpan.FromSeconds(time);
        return string.Format("{0:D2}:{1:D2}.{2:D2}", (int)t.TotalMinutes, t.Seconds, t.Milliseconds / 10);
    }
}
