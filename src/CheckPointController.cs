/*
 * Runs a track checkpoint. Awake resizes its trigger box, finds the GreenLight halo and
 * RespawnLocation children, and places icon A, B or C by the checkpoint's name on either the
 * multiplayer UI or MenuManager. When the player enters, multiplayer stores the respawn point on
 * the controller. Single player instead saves the checkpoint name and level time to PlayerPrefs.
 */
using UnityEngine;
using page.lum;

public class CheckPointController : MonoBehaviour
{
	public GameObject _Halo;
	public Transform ResapwnPoint;
	
	void Awake ()
	{
		// The box is made 1 wide, 100 high and 10 deep, so the trigger reaches far above the
		// track.
		gameObject.GetComponent<BoxCollider>().size = new Vector3(1, 100, 10);
		
		Transform[] transforms = GetComponentsInChildren<Transform>();
		
		foreach(Transform t in transforms)
		{
			// Children are matched by exact name, so a checkpoint without a GreenLight child
			// leaves _Halo unset and the trigger handlers would then fail on it.
			if( t.name == "GreenLight")
			{
				_Halo = t.gameObject;
				_Halo.SetActive(false);
			}
			else if(t.name == "RespawnLocation")
			{
				ResapwnPoint = t;
			}
		}
		if(MultiplayerGameController.isMulti)
		{
			if (name == "CheckpointA")
			{
				// Icon x is the checkpoint's world x scaled by 1.25; for example, a checkpoint at
				// x 80 puts its icon at 100, with y fixed at 2.
				MultiplayerGameController.Instance.Ui._CheckpointAIcon.transform.localPosition = new Vector3 (transform.position.x * 1.25f,2f,0f);
			}
			if (name == "CheckpointB")
			{
				MultiplayerGameController.Instance.Ui._CheckpointBIcon.transform.localPosition = new Vector3 (transform.position.x * 1.25f,2f,0f);
			}
			if (name == "CheckpointC")
			{
				MultiplayerGameController.Instance.Ui._CheckpointCIcon.transform.localPosition = new Vector3 (transform.position.x * 1.25f,2f,0f);
			}
		}
		
		else
		{
			if (name == "CheckpointA")
			{
				MenuManager.Instance._CheckpointAIcon.transform.localPosition = new Vector3 (transform.position.x * 1.25f,2f,0f);
			}
			if (name == "CheckpointB")
			{
				MenuManager.Instance._CheckpointBIcon.transform.localPosition = new Vector3 (transform.position.x * 1.25f,2f,0f);
			}
			if (name == "CheckpointC")
			{
				MenuManager.Instance._CheckpointCIcon.transform.localPosition = new Vector3 (transform.position.x * 1.25f,2f,0f);
			}
		}
		
	}
	void OnTriggerEnter(Collider other)
	{
		if(MultiplayerGameController.isMulti)
		{
			multiplayerCheckpoint(other);
		}
		
		else
		{
			SinglePlayerCheckpoint(other);
		}
	}
	void multiplayerCheckpoint(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			_Halo.SetActive(true);
			// Stores this checkpoint's RespawnLocation child as the controller's start.
			MultiplayerGameController.Instance.start = ResapwnPoint;


		}
	}

	void SinglePlayerCheckpoint(Collider other)
	{
		// Nothing is recorded when there is no menu manager or after a crash.
		if(MenuManager.Instance == null || MenuManager.Instance._Crashed)
			return;
		
		if(other.CompareTag("Player"))
		{
			_Halo.SetActive(true);
			// Saves only when this checkpoint differs from the one stored for the level (level 3
			// uses key "CheckPoint3"). Re-entering the same checkpoint therefore keeps its earlier
			// time and skips the save.
			if(PlayerPrefs.GetString("CheckPoint" + MenuManager.Instance._LevelNumber, string.Empty) != gameObject.name)
			{
				PlayerPrefs.SetString("CheckPoint" + MenuManager.Instance._LevelNumber, gameObject.name);
				PlayerPrefs.SetFloat("CheckPointTime" + MenuManager.Instance._LevelNumber, MenuManager.Instance._LevelTimer);
				MenuManager.Instance.PlayCheckpoint();
				PlayerPrefs.Save();
				MenuManager.Instance._PlayButton.SavePlayTime();
			}
		}
	}
}
