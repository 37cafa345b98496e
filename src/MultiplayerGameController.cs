/*
 * Runs a Photon multiplayer race session. It handles connecting, the lobby, creating and joining
 * rooms, and a per-round cycle of level loading, countdowns, racing and results, and it passes the
 * touch buttons on to the local vehicle. A single GameState field drives Update, which ticks
 * whichever timer the state needs; on the master client, a timer reaching zero triggers the next
 * step. The master moves each round forward with RPCs sent to all clients
 * (onMinimumPlayersReached, onLevelLoadedAndReady, onStartGameCoundownCompleate, onRoundFinished),
 * and it reads each player's "Loaded" and "time" custom properties to see who has loaded and who
 * has finished. A time of 0 means not finished. MultiplayerWin fills the results panels as finish
 * RPCs arrive, and WinCoinPannle awards coins for the local player's place.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

#endregion

public class MultiplayerGameController : MonoBehaviour
{
    #region Variables

    public PhotonView _View;
    public static bool isMulti;

    public UILabel ConectionStatus;
    public UILabel CountDownLable;
    public UILabel LobbyCountDownLable;
    public UILabel GameTimeLable;
    public UILabel GameCountDownLable;
    public Transform start;
    public Sprites Ui;
    public GameObject inGameUI, trackerUI, menuUI, roomUI, customizeUI, raceCompleate, LobbybackGround;
    public UISprite _PlayerQuad;
    public GameObject _level;
    public LobbyControler Lobby;
    public UISprite[] opponentQuads;
    /// <summary>
    /// Current phase. Update, Finished, the sync loops and several callbacks branch on it, so every
    /// transition has to leave it in the value the next step checks for.
    /// </summary>
    public GameState _state ;
	public MultiplayerWin _winPanel;
    public GameObject _play, _conecting;

    [SerializeField]
    private string versionNumber = "0.1v";

    /// <summary>
    /// _levelTime counts race seconds, and the master publishes it as the room's Time. _Countdown
    /// is reused by every countdown phase: 15 s before a round, 30 s after the first finish and 10
    /// s between rounds.
    /// </summary>
    private float _levelTime = 0, _Countdown = 90f;

    /// <summary>
    /// Finish reports counted this round, timed and DNF alike; it is also the 1-based results-panel
    /// slot for the next report.
    /// </summary>
    private int _playersFinished;

    public ResetDynamicObject[] ResetItems;

    /// <summary>
    /// Starts each round as 4 minus the player count, so empty seats count as already done, and it
    /// grows when an unfinished player leaves mid-race. The master ends the round when this plus
    /// _playersFinished reaches 4.
    /// </summary>
    private int _playersDisconected;

    /// <summary>
    /// Local copy of this player's custom properties; it is republished whole, so every key stored
    /// here goes out on each publish.
    /// </summary>
    private Hashtable playerDetails = new Hashtable();
    /// <summary>
    /// Room properties; the master reloads this from the room before each write so that keys it is
    /// not changing are kept.
    /// </summary>
    private Hashtable roomDetails = new Hashtable();

    /// <summary>
    /// Photon player IDs shown in the three opponent icon slots, indexed like opponentQuads; -1
    /// marks a free slot.
    /// </summary>
    [SerializeField]
    private int[] Quadids;

    /// <summary>
    /// Local player's networked vehicle, spawned when a level is ready; the button handlers act on
    /// it and need it to exist.
    /// </summary>
    private Motorcycle_controlor_Multiplayer _player;

    public static MultiplayerGameController Instance = null;
    #endregion

    #region intilisation
    /// <summary>
    /// Names the player from the saved name or a generated one, seeds the room defaults and calls
    /// Connect after one second.
    /// </summary>
    private void Awake()
    {
        AdmobAd.Instance().DestroyBannerAd();
        Instance = this;
        isMulti = true;
        PhotonNetwork.player.name = PlayerPrefs.GetString ("Photon Name" ,BannedWords.GetName());
        UIInput nameInput = FindObjectOfType<UIInput>();
        nameInput.LoadValue();

      
        roomDetails["CD"] = 0f;
        roomDetails["Zone"] = "Forest";
        roomDetails["Time"] = 0f;
        roomDetails["CountDownTime"] = 0f;
        roomDetails["Level"] = 0;

        Invoke ("Connect" , 1.0f);

       
     
    }
    /// <summary>
    /// Seeds this player's properties before any room is joined: Loaded false and time 0, where a
    /// time of 0 is what the rest of the code reads as not finished.
    /// </summary>
    private void Start()
    {
        AdmobAd.Instance().DestroyBannerAd();
        isMulti = true;
        
       
        // Reapplies the saved control colour, with red as the default on first run.
        if (PlayerPrefs.HasKey("color"))
        {
            SetUIColor(PlayerPrefs.GetString("color"));
        }
        else
        {
            SetUIColor("red");
        }
        
        playerDetails["Loaded"] = false;
        playerDetails["time"] = 0f;
        playerDetails["Colour"] = new Vector3(0,0,255);
        playerDetails["QuadColour"] = "SportGreen";
        PhotonNetwork.player.SetCustomProperties(playerDetails);  
        // Publishes the saved colour over the defaults above.
        FindObjectOfType<QuadColourSelect>().Init();
    }

    #endregion

    #region Backgroundint

    /// <summary>
    /// Going to the background drops the connection; OnDisconnectedFromPhoton then returns the UI
    /// to the menu and sets the state to Disconected.
    /// </summary>
    void OnApplicationPause ( bool pause) {
	
        if(pause)
        {
            PhotonNetwork.Disconnect();
        }

    }

    #endregion

    #region Unity Updates

    /// <summary>
    /// Only the branch for the current state runs each frame. Timers only count here, and the
    /// actions on reaching zero fire every frame until something changes the state.
    /// </summary>
    private void Update()
    {
        if(_state == GameState.Disconected ||_state == GameState.Inlobby) 
        {
            ConectionStatus.text = PhotonNetwork.connectionState.ToString();
        }
        else if(_state == GameState.Racing ||_state == GameState.RaceCountdown ||_state == GameState.RaceComplete)
        {
            // Race time keeps counting through the post-finish countdown; SyncTime corrects it on
            // non-master clients from time to time.
            _levelTime += Time.deltaTime;
            GameTimeLable.text = MenuManager._timeToString(_levelTime);
            
            if(_state == GameState.RaceCountdown ||_state == GameState.RaceComplete)
            {
                _Countdown -= Time.deltaTime; 
                GameCountDownLable.text = "Race will end in:"+_Countdown.ToString("0");
                // Only RaceCountdown triggers the end. OnRaceCountdownCompleate switches the state
                // to RaceComplete, so it runs once.
                if(_Countdown <=0 && _state == GameState.RaceCountdown)
                {
                    OnRaceCountdownCompleate();
                }
                         
            }
        
        }
        else if(_state == GameState.Countdown)
        {
            // Holds race time at 0 during the 3-2-1 start.
            _levelTime =0;
        }
        else if(_state == GameState.RoomCountdown)
        {
            _Countdown -= Time.deltaTime; 
            LobbyCountDownLable.text = "Race will Start in: " +_Countdown.ToString("0");
            // Only the master starts the race. If Play finds a player not yet loaded, it returns
            // without changing state, so it is tried again on the next frame.
            if(_Countdown <=0 && PhotonNetwork.isMasterClient)
            {
                Play();
            }
        }
        else if(_state == GameState.RoundCountdown)
        {
            _Countdown -= Time.deltaTime; 
            GameCountDownLable.text = "Next Round starts in:\n"+_Countdown.ToString("0");
            // When the between-round timer runs out, the master loads the next level. With only
            // one player, Load just shows the waiting UI and leaves the state as it is, so it is
            // called again every frame until someone joins.
            if(_Countdown <=0 && PhotonNetwork.isMasterClient)
            {
               Load();
            }
        }
       
        // Back button: from the disconnected screen or the lobby it loads scene 1, disconnecting
        // first when in the lobby. Inside a room it only leaves the room, and OnLeftRoom handles
        // the rest.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(_state == GameState.Disconected)
            {
                Application.LoadLevel(1);
            }
            else if(_state == GameState.Inlobby)
            {
                PhotonNetwork.Disconnect();
                AdmobAd.Instance().DestroyBannerAd();
                Application.LoadLevel(1);
                
            }
            else
            {
                PhotonNetwork.LeaveRoom();
            }
            
        }
		
    }

    #endregion

    #region Photon Function
 
    /// <summary>
    /// Works as a toggle. When already connected it disconnects instead, which ends in
    /// OnDisconnectedFromPhoton; otherwise it connects with the settings and versionNumber, and
    /// Photon only matches players that use the same version.
    /// </summary>
    public void Connect()
    {
        if(PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
            
        }
        else
        {
            PhotonNetwork.ConnectUsingSettings(versionNumber);
        }
       _conecting.SetActive(true);
    }
    
    /// <summary>
    /// Drops the current connection and clears the stored best region, so ConnectToBestCloudServer
    /// picks a region again.
    /// </summary>
    public void Refresh()
    {
        PhotonHandler.BestRegionCodeInPreferences = CloudRegionCode.none;
        PhotonNetwork.Disconnect();
        PhotonNetwork.ConnectToBestCloudServer (versionNumber);
         _conecting.SetActive(true);
    }
    
    /// <summary>
    /// If no open room is found, OnPhotonRandomJoinFailed creates one.
    /// </summary>
    public void JoinRandom()
    {
        PhotonNetwork.JoinRandomRoom();
    }
    
    /// <summary>
    /// Joins the fixed room name that Host creates.
    /// </summary>
    public void Join()
    {
        PhotonNetwork.JoinRoom("TestRoom");
    }
  
    public void OnPhotonRandomJoinFailed() 
    {
        CreateRoom();
    }
    
    /// <summary>
    /// Creates the fixed-name room, visible and open, with a 4-player cap, and publishes the
    /// default room properties. Level 0 means the first Load moves to level 1.
    /// </summary>
    public void Host()
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.maxPlayers = 4;
        
        roomDetails["CD"] = 0f;
        roomDetails["Zone"] = "Forest";
        roomDetails["Time"] = 0f;
        roomDetails["CountDownTime"] = 0f;
        roomDetails["Level"] = 0;
        

        PhotonNetwork.CreateRoom("TestRoom",true,true,roomOptions.maxPlayers,roomDetails,null);
        Lobby.TimerLable.text = "Waiting For Players";
    }
    
    /// <summary>
    /// Same as Host, except the room name comes from BannedWords.checkSwearing and the lobby label
    /// is left unchanged.
    /// </summary>
    public void CreateRoom()
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.maxPlayers = 4;
        
        roomDetails["CD"] = 0f;
        roomDetails["Zone"] = "Forest";
        roomDetails["Time"] = 0f;
        roomDetails["CountDownTime"] = 0f;
        roomDetails["Level"] = 0;
        

        PhotonNetwork.CreateRoom(BannedWords.checkSwearing(string.Empty),  true,true,roomOptions.maxPlayers,roomDetails,null);

    }

    /// <summary>
    /// Filters the name, applies it to the Photon player, saves it under the key Awake reads and
    /// refreshes the name input from storage.
    /// </summary>
    public void nameChange(string PlayerName)
    {
        PlayerName = BannedWords.checkSwearing(PlayerName);
        PhotonNetwork.player.name = PlayerName;
        PlayerPrefs.SetString("Photon Name", PlayerName);
        PlayerPrefs.Save();
        UIInput nameInput = FindObjectOfType<UIInput>();
        nameInput.LoadValue();

    }
    public void swareCheck(string check)
    {
        if (check != string.Empty)
        {
            
        }
    }

    /// <summary>
    /// Respawns the local vehicle at the start point and restores every tracked dynamic object. The
    /// old vehicle is network-destroyed, so other clients drop it too.
    /// </summary>
    public void Reset()
    {
        PhotonNetwork.Destroy(_player.gameObject);
        _player = PhotonNetwork.Instantiate("MulitplayerQuad", start.position, start.rotation, 0).GetComponent<Motorcycle_controlor_Multiplayer>();
        foreach (ResetDynamicObject item in ResetItems)
        {
            item.ResetGameObject();
        }
        _player.thisPlayer = true;
        _player.UnFreezeWheels();

        foreach (Collider c in _player.coliders)
        {
            c.enabled = true;
        }
    }

    /// <summary>
    /// Runs three seconds after onLevelLoadedAndReady, in step with the 3-2-1 coroutine. Only the
    /// master sends the start, so all clients go live from one RPC.
    /// </summary>
    private void unlock()
    {
        if(PhotonNetwork.isMasterClient)
        {
            TriggerRPC("onStartGameCoundownCompleate", PhotonTargets.AllViaServer , string.Empty);
        }
    }
    
    /// <summary>
    /// Shows 3, 2 and 1 at one-second steps; GO replaces it when onStartGameCoundownCompleate
    /// arrives.
    /// </summary>
    IEnumerator CountDown()
    {
        CountDownLable.enabled = true;
        CountDownLable.text = "3";
        yield return new WaitForSeconds(1);
        CountDownLable.text = "2";
        yield return new WaitForSeconds(1);
        CountDownLable.text = "1";
   
        
    }

    /// <summary>
    /// Self-rescheduling clock sync, first run five seconds into the race. The master writes
    /// _levelTime to the room's Time every second for as long as it is master. Other clients copy
    /// it every five seconds and stop once they leave Racing.
    /// </summary>
    private void SyncTime()
    {
        if(PhotonNetwork.isMasterClient)
        {
            // Reading the room's table first keeps its other keys, such as Level and
            // CountDownTime, when the whole table is written back.
            roomDetails = PhotonNetwork.room.customProperties;
            roomDetails["Time"] = _levelTime;
            PhotonNetwork.room.SetCustomProperties(roomDetails);
            Invoke("SyncTime" , 1f);
        }
        else if(!PhotonNetwork.isMasterClient && _state == GameState.Racing)
        {
            _levelTime = (float)PhotonNetwork.room.customProperties["Time"]; 
            Invoke("SyncTime" , 5f);
        }
    }

    /// <summary>
    /// Same pattern for _Countdown through CountDownTime: the master writes every second and others
    /// read every two. Both loops end once the state is no longer RoomCountdown, RaceCountdown or
    /// RaceComplete.
    /// </summary>
    private void SyncCountdownTime()
    {
        if(_state == GameState.RaceCountdown|| _state == GameState.RoomCountdown|| _state == GameState.RaceComplete)
        {
            if(PhotonNetwork.isMasterClient)
            {
                roomDetails = PhotonNetwork.room.customProperties;
                roomDetails["CountDownTime"] = _Countdown;
                PhotonNetwork.room.SetCustomProperties(roomDetails);
                Invoke("SyncCountdownTime" , 1f);
            }
            else if(!PhotonNetwork.isMasterClient)
            {
                _Countdown =  (float)PhotonNetwork.room.customProperties["CountDownTime"]; 
                Invoke("SyncCountdownTime" , 2f);
            }
        }
    }
    
    /// <summary>
    /// Saves the choice and builds each control sprite name from it; for red, the left button
    /// becomes "left arrow red" and the brake "red pedal".
    /// </summary>
    private void SetUIColor(string color)
    {
        
        PlayerPrefs.SetString ("color", color);
        PlayerPrefs.Save();

        Ui._LeftButton.spriteName = "left arrow "+color;
        Ui._RightButton.spriteName = "right arrow "+color;
        Ui._UpButton.spriteName = "up arrow "+color;
        Ui._AccButton.spriteName = "acc pedal "+color;
        Ui._BrakeButton.spriteName = color+" pedal";
        Ui._ReplayButton.spriteName = color+" replay";
        Ui._CheckpointAIcon.spriteName = color+" checkpoint";
        Ui._CheckpointBIcon.spriteName = color+" checkpoint";
        Ui._CheckpointCIcon.spriteName = color+" checkpoint";
    }

    #endregion

    #region Unity Photon Callbacks

    /// <summary>
    /// Reaching the lobby shows the Play control and hides the connecting indicator.
    /// </summary>
    void OnJoinedLobby() 
    {
        _state = GameState.Inlobby;
		_play.SetActive(true);
        _conecting.SetActive(false);
        
    }
    
    /// <summary>
    /// Adds everyone already in the room to the lobby list, gives each other player an icon slot,
    /// switches to the room UI and tints the local icon from this player's Colour property.
    /// </summary>
    void OnJoinedRoom() 
    {
        AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.Top, false);
        
        _state = GameState.Inroom;
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            Lobby.onPlayerConnected(player);
            
            if(!player.isLocal)
            {
                giveIconId(player);
            }
        }
        
        
        inGameUI.SetActive(false);
        trackerUI.SetActive(false);
        roomUI.SetActive(true);
        menuUI.SetActive(false);
        raceCompleate.SetActive(false);
        customizeUI.SetActive(false);
        
        Vector3 color = (Vector3)PhotonNetwork.player.customProperties["Colour"];
        _PlayerQuad.color = new Color(color.x,color.y,color.z);
        
    }

    /// <summary>
    /// Puts the player in the first free slot, marked -1. With the room capped at 4 there are at
    /// most three other players, one per slot; if no slot is free, the player gets no icon.
    /// </summary>
    private void giveIconId(PhotonPlayer newPlayer)
    {
        for(int i = 0;i<3;i++)
        {
            if(Quadids[i]==-1)
            {
                Quadids[i] = newPlayer.ID;
                opponentQuads[i].gameObject.SetActive(true);
                
                                
                Vector3 color = (Vector3)newPlayer.customProperties["Colour"];
                opponentQuads[i].color = new Color(color.x,color.y,color.z);
                
                break;
            }
        }
    }
    
    void OnPhotonJoinRoomFailed(object[] codeAndMsg) 
    {
        Debug.Log((string)codeAndMsg[1]);
    }
    private void CheckLobbyPLay()
    {
        if(!PhotonNetwork.isMasterClient)
        {
            
        }
        

    }
    /// <summary>
    /// A second player arriving in a waiting room starts play. The master calls Load only while the
    /// state is Inroom, so players who join during a round only get a list entry and an icon.
    /// </summary>
    private void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        Lobby.onPlayerConnected(newPlayer);
        
        if(!newPlayer.isLocal)
        {
            giveIconId(newPlayer);
        }


        if(PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length > 1 && _state == GameState.Inroom)
        {
            Load();
        }
        
    }

    /// <summary>
    /// Frees the leaver's icon slot. During a race it also counts them as out if they had not
    /// finished; finishers are already in _playersFinished.
    /// </summary>
    private void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        Lobby.onPlayerDisconected(otherPlayer);
        for(int i =0;i<3 ;i++)
        {
            if(Quadids[i]==otherPlayer.ID)
            {
                opponentQuads[i].gameObject.SetActive(false);
                Quadids[i]=-1;
                
                break;
            }
           
        }

       
        if(_state == GameState.Racing ||_state == GameState.RaceCountdown )
        {
            if((float)otherPlayer.customProperties["time"] == 0)
            {
                _playersDisconected++;
            }
               
        }



        // If one player is left during the pre-race countdown, the room drops back to waiting, and
        // Update stops counting that countdown.
        if(PhotonNetwork.playerList.Length == 1 && _state == GameState.RoomCountdown )
        {
            _state = GameState.Inroom;
            Lobby.TimerLable.text = "Waiting For Players";
        }
        
    }
    /// <summary>
    /// Reports the local finish. The time is written to the player properties before the RPC is
    /// sent, because onPlayerFinishesLevel reads it from there. Switching to RaceCountdown keeps
    /// the race timer running on this client.
    /// </summary>
    public void Finished()
    {
        if(_state == GameState.Racing || _state == GameState.RaceCountdown)
        {
            playerDetails["Loaded"] = false;
            playerDetails["time"] = _levelTime;
            PhotonNetwork.player.SetCustomProperties(playerDetails);
            _state = GameState.RaceCountdown;
            TriggerRPC("onPlayerFinishesLevel", PhotonTargets.AllViaServer ,PhotonNetwork.player.ID);
            if(PhotonNetwork.isMasterClient && _playersFinished == 0)
            {
                // Only the master's value matters, since it overwrites the shared countdown for
                // the others. A countdown that an earlier finisher started is not restarted.
                _Countdown =30;
            }
            inGameUI.SetActive(false);
            raceCompleate.SetActive(true);
        }
    }

    /// <summary>
    /// Called when the post-finish countdown runs out on this client. The master ends the round for
    /// everyone and reopens the room. Every client moves to RaceComplete, so Update does not call
    /// this again.
    /// </summary>
    private void OnRaceCountdownCompleate()
    {
        if(_state ==GameState.RaceCountdown )
        {
            if(PhotonNetwork.isMasterClient)
            {
                Debug.Log("Countdown compleate");
                TriggerRPC("onRoundFinished" , PhotonTargets.AllViaServer , 10f);
                
                PhotonNetwork.room.open = true;
            }
            _state = GameState.RaceComplete;
        }
    }

    /// <summary>
    /// Returns to the lobby UI, clears the room state and removes the banner ad shown in rooms.
    /// </summary>
    private void OnLeftRoom()
    {
        _state = GameState.Inlobby;
        Lobby.Reset();

        LobbybackGround.SetActive(true);
        customizeUI.SetActive(true);
        menuUI.SetActive(true);
        inGameUI.SetActive(false);
        trackerUI.SetActive(false);
        roomUI.SetActive(false);
        raceCompleate.SetActive(false);
        
        // Frees and hides every opponent icon slot, since room membership is gone.
        Quadids[0] = -1;
        Quadids[1] = -1;
        Quadids[2] = -1;
        opponentQuads[0].gameObject.SetActive(false);
        opponentQuads[1].gameObject.SetActive(false);
        opponentQuads[2].gameObject.SetActive(false);
        
        GameCountDownLable.text = string.Empty;
        AdmobAd.Instance().DestroyBannerAd();
    }


    /// <summary>
    /// Same reset as OnLeftRoom, but it also hides Play and ends in the Disconected state, so
    /// Escape leaves the scene and Update shows the connection state.
    /// </summary>
    private void OnDisconnectedFromPhoton()
    {
		_state = GameState.Inlobby;
        Lobby.Reset();
      	
		LobbybackGround.SetActive(true);
        customizeUI.SetActive(true);
        menuUI.SetActive(true);
        inGameUI.SetActive(false);
        trackerUI.SetActive(false);
        roomUI.SetActive(false);
        raceCompleate.SetActive(false);

        Quadids[0] = -1;
        Quadids[1] = -1;
        Quadids[2] = -1;
        opponentQuads[0].gameObject.SetActive(false);
        opponentQuads[1].gameObject.SetActive(false);
        opponentQuads[2].gameObject.SetActive(false);
		_play.SetActive(false);
        
        GameCountDownLable.text = string.Empty;
        AdmobAd.Instance().DestroyBannerAd();
        _state = GameState.Disconected;

    }
    #endregion





    #region Network

    /// <summary>
    /// Three overloads, so each RPC can carry one string, float or int argument; all of them go
    /// through the scene's PhotonView.
    /// </summary>
    public void TriggerRPC(string rpcName, PhotonTargets target, string data)
    {
        _View.RPC(rpcName, target, data);
    }
    public void TriggerRPC(string rpcName, PhotonTargets target, float data)
    {
        _View.RPC(rpcName, target, data);
    }
    public void TriggerRPC(string rpcName, PhotonTargets target, int data)
    {
        _View.RPC(rpcName, target, data);
    }

    /// <summary>
    /// First step of a round, sent buffered by the master's Load so that players who join later
    /// replay it. Each client removes the previous level and vehicle, starts loading the named
    /// level and begins the 15-second pre-race countdown. Non-master clients wait a second before
    /// they first read the synced value.
    /// </summary>
    [PunRPC]
    public void onMinimumPlayersReached(string levelToLoad)
    {
        AdmobAd.Instance().ShowBannerAd();
        
		LobbybackGround.SetActive(true);
        // Placeholder array until LoadLevel collects the new level's objects.
        ResetItems = new ResetDynamicObject[1];

        if (_level != null)
        {
            Destroy(_level);
        }
        if (_player != null)
        {
            PhotonNetwork.Destroy(_player.gameObject);
        }
        // Shows the room Level that Load wrote just before sending this RPC.
        Lobby.NameLable.text = "Playing Level "+(int)PhotonNetwork.room.customProperties["Level"];
        raceCompleate.SetActive(false);
        roomUI.SetActive(true);
        GameCountDownLable.text = string.Empty;
        StartCoroutine(LoadLevel(levelToLoad));
        _Countdown = 15;
        _state = GameState.RoomCountdown;
        if(PhotonNetwork.isMasterClient)
        {
            SyncCountdownTime();
        }
        else
        {
            Invoke("SyncCountdownTime" , 1f);
        }
    }

    /// <summary>
    /// Spawns the level from Resources, then publishes Loaded true with time 0; Play waits for this
    /// flag on every player. The dynamic objects are collected after the frame ends.
    /// </summary>
    IEnumerator LoadLevel(string level)
    {
        _level = (GameObject) Instantiate(Resources.Load(level) , Vector3.zero,Quaternion.identity);
        playerDetails["Loaded"] =true;
        playerDetails["time"] = 0f;
        PhotonNetwork.player.SetCustomProperties(playerDetails); 
        yield return new WaitForEndOfFrame();

        ResetItems = FindObjectsOfType<ResetDynamicObject>();
    }
   
    /// <summary>
    /// Starts the race on every client once the master has seen that all players have loaded.
    /// </summary>
    [PunRPC]
    public void onLevelLoadedAndReady(string data)
    {
        AdmobAd.Instance().HideBannerAd();

        // Example: with 3 players this is 1, so the round can end when three finish reports have
        // arrived (3 + 1 = 4).
        _playersDisconected =4- PhotonNetwork.playerList.Length;
        // The level must contain objects named StartPosition and CameraSpline, which give the
        // spawn point and the camera path.
        start = GameObject.Find("StartPosition").transform;
        CameraController.Instance._CameraSpline = GameObject.Find("CameraSpline").GetComponent<Spline>();
        
        _player = PhotonNetwork.Instantiate("MulitplayerQuad", start.position, start.rotation, 0).GetComponent<Motorcycle_controlor_Multiplayer>();
        _player.thisPlayer = true;
        roomUI.SetActive(false);
        menuUI.SetActive(false);
        trackerUI.SetActive(true);
        raceCompleate.SetActive(false);
        LobbybackGround.SetActive(false);
		// reset the win pannel
		_winPanel.reset();
        _playersFinished = 0;

        foreach (Collider c in _player.coliders)
        {
            c.enabled = true;
        }
        // The vehicle stays frozen until onStartGameCoundownCompleate; the state is Countdown and
        // unlock fires after 3 seconds.
        _player.isControllable = false;
        StartCoroutine("CountDown");
        _state = GameState.Countdown;
        Invoke ("unlock" ,3f);
    }

    /// <summary>
    /// Sent by the master's unlock. It gives control, starts race timing from 0, schedules the
    /// first clock sync at 5 seconds and hides GO after 1 second.
    /// </summary>
    [PunRPC]
    public void onStartGameCoundownCompleate(string data)
    {
        
        inGameUI.SetActive(true);
        trackerUI.SetActive (true);
        roomUI.SetActive(false);
        menuUI.SetActive(false);
        raceCompleate.SetActive(false);
        _player.isControllable = true;
        _state = GameState.Racing;
        CountDownLable.text = "GO";
        _levelTime = 0f;
        
        Invoke ("SyncTime" , 5);
        Invoke ("ClearText" ,1f );
    }

    private void ClearText()
    {
            CountDownLable.enabled = false;
    }

    /// <summary>
    /// Every client fills the next results panel from the sender's published time, where 0 means
    /// DNF. Only the master decides how the round goes on, and only on timed finishes. The first
    /// one starts the 30-second end countdown, and one that brings finished plus out players to 4
    /// ends the round at once.
    /// </summary>
    [PunRPC]
    public void onPlayerFinishesLevel(int id)
    {
        float time = (float)PhotonNetwork.player.Get(id).customProperties["time"];
        if(time == 0)
        {
            _playersFinished++;
            _winPanel.playerFailed(PhotonNetwork.player.Get(id), _playersFinished);
        }
        else
        {
            _playersFinished++;
            _winPanel.playerWon(time, PhotonNetwork.player.Get(id),_playersFinished);
            
            if(PhotonNetwork.isMasterClient)
            {
                // Example: with 2 players _playersDisconected is 2, so the first finisher starts
                // the countdown and the second makes 2 + 2 = 4 and ends the round.
                if(_playersFinished == 1)
                {
                    TriggerRPC("onStartEndRaceCountdown", PhotonTargets.AllViaServer ,30f);
                }
                else if(_playersFinished+_playersDisconected ==4)
                {
                    Debug.Log("All players finished");
                    TriggerRPC("onRoundFinished" ,PhotonTargets.AllViaServer  ,10f);
                    // Cleared here; onLevelLoadedAndReady works it out again for the next round.
                    _playersDisconected =0;
                    PhotonNetwork.room.open =true;

                }
            } 
        }
    }
    /// <summary>
    /// Puts every client, finished or not, into the post-finish countdown, so Update on each client
    /// ends it when time runs out.
    /// </summary>
    [PunRPC]
    public void onStartEndRaceCountdown(float time)
    {
        
        _Countdown = time;
        _state= GameState.RaceCountdown;
        GameCountDownLable.enabled = true;
        
    }
   
    /// <summary>
    /// A client still at time 0 reports itself as DNF, so every results panel gets filled. Then all
    /// clients enter the between-round countdown, and when it reaches zero Update has the master
    /// call Load.
    /// </summary>
    [PunRPC]
    public void onRoundFinished(float time)
    {
        if((float)PhotonNetwork.player.customProperties["time"] == 0f)
        {
            playerDetails["Loaded"] = false;
            playerDetails["time"] = 0f;
            
            PhotonNetwork.player.SetCustomProperties(playerDetails);
            // Unlike Finished, this uses All, so the sender runs its own handler straight away
            // instead of waiting for the server.
            TriggerRPC("onPlayerFinishesLevel", PhotonTargets.All ,PhotonNetwork.player.ID);
            inGameUI.SetActive(false);
            trackerUI.SetActive(false);
            raceCompleate.SetActive(true);
        }
        _state = GameState.RaceComplete;
        trackerUI.SetActive(false);
        _Countdown = time;
            _state= GameState.RoundCountdown;
        trackerUI.SetActive(false);
       
    }

    #endregion
    #region Buttons
    /// <summary>
    /// Touch button handlers; each one drives the local vehicle and needs _player to have been
    /// spawned.
    /// </summary>
    public void AccelerateStart()
    {
       _player.accelerate = true;
    }

    public void AccelerateStop()
    {
        _player.accelerate =false;
    }

    public void BrakeStart()
    {
        _player.brake =true;
    }

    public void BrakeStop()
    {
      _player.brake = false;  
    }

    public void LeftStart()
    {
        _player.StartLeft();
    }
    public void LeftStop()
    {
        _player.EndLeft();
    }
    public void RightStart()
    {
        _player.StartRight();
    }

    public void RightStop()
    {
        _player.EndRight();
    }

    public void Jump()
    {
        _player.Jump();
    }
    public void ResetButton()
    {
        Reset();
    }


    /// <summary>
    /// OnLeftRoom resets the UI once the leave completes.
    /// </summary>
    public void LeaveRoom()
    {
        PhotonNetwork.LeaveRoom();
    }

    /// <summary>
    /// Master only: starts the race if every player's Loaded flag is true. Setting the state to
    /// Inroom stops Update calling this again. RemoveRPCs drops this client's buffered RPCs,
    /// including onMinimumPlayersReached, so a later joiner does not replay it. Closing the room
    /// keeps new players out during the race.
    /// </summary>
    public void Play()
    {
        if(PhotonNetwork.isMasterClient)
        {
            foreach (PhotonPlayer p in PhotonNetwork.playerList)
            {
                if(!(bool)p.customProperties["Loaded"])
                {
                    Lobby.TimerLable.text = "Waiting For loading...";
                    return;
                }
                
            }
            _state =  GameState.Inroom;
            PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
            TriggerRPC("onLevelLoadedAndReady", PhotonTargets.AllViaServer , string.Empty );
            PhotonNetwork.room.open =false;
            
        }

        GameCountDownLable.text = string.Empty;

    }


    /// <summary>
    /// Moves the room to the next level and announces it. Levels run from 1 to 10 and wrap: a
    /// stored 0 becomes 1, and 10 becomes 11, which is reset to 1. The new number is written to the
    /// room before the buffered RPC with the resource path is sent, e.g. Forest/Level3.
    /// </summary>
    public void Load()
    {
        if(PhotonNetwork.playerList.Length>1)
        {
            
            roomDetails = PhotonNetwork.room.customProperties;
            int Level = (int)roomDetails["Level"];
            Level++;
            if(Level == 0)
            {
                Level = 1;
            }
            else if(Level>=11)
            {
                Level =1;
            }


        
            roomDetails["Level"] = Level;

            PhotonNetwork.room.SetCustomProperties(roomDetails);

             TriggerRPC("onMinimumPlayersReached", PhotonTargets.AllBuffered , "Forest/Level"+Level);
        }
        else
        {
            // With fewer than two players, only the waiting-room UI is shown and no level is
            // loaded.
            raceCompleate.SetActive(false);
            roomUI.SetActive(true);
            LobbybackGround.SetActive(true);
            Lobby.TimerLable.text = "Waiting For Players...";
        }
        GameCountDownLable.text = string.Empty;
        
    }
    
	 /// <summary>
	 /// Returns the icon of the slot that holds this player's ID, or the first slot's icon when
	 /// none matches.
	 /// </summary>
	 public GameObject getQuadIcon(PhotonPlayer photonPlayer)
    {
        for(int i=0 ;i<3; i++)
        {
            if(Quadids[i] == photonPlayer.ID)
            {
                return opponentQuads[i].gameObject;
            }
            else if(Quadids[i] == -1)
            {
                
            }
        }
        return opponentQuads[0].gameObject;
    }
    #endregion

    #region Player Info

    /// <summary>
    /// Updates one key of the local player table and republishes the whole table.
    /// </summary>
    public void setPlayerPropity(string Propertyname, object property)
    {
        playerDetails[Propertyname] = property;
        PhotonNetwork.SetPlayerCustomProperties(playerDetails);
    }

    #endregion
	
    #region Back
    /// <summary>
    /// Leaves the multiplayer scene for scene 1, the same scene Escape loads.
    /// </summary>
    public void Quit()
    {
        Application.LoadLevel(1);
    }

    #endregion

}


/// <summary>
/// One results row: its slide-in tween, name and time labels, icon, and the raw time used for
/// reordering.
/// </summary>
[Serializable]
public class WinPannel
{
    public TweenPosition _tween;
    public UILabel _playerNameLable,_playerTimeLable;
    public float time;
    public UISprite _playerIcon;

}
/// <summary>
/// Results list filled in arrival order, where the slot is the finish report count. Timed entries
/// can move up one row, and the local player's place sets the coin award.
/// </summary>
public class MultiplayerWin : MonoBehaviour
{
    public WinPannel[] _pannels;
	private int _timeDelay = 0;
    public int playerPos=0;
    public WinCoinPannle Coins;
    
    /// <summary>
    /// Fills slot pos and delays its tween by one step for each entry before it. For the local
    /// player it records the place and awards coins a second later, so a swap made in that second
    /// still changes the award.
    /// </summary>
    public void playerWon(float time,PhotonPlayer player,int pos)
    {
        _pannels[pos-1]._playerNameLable.text = player.name;
        _pannels[pos-1]._playerTimeLable.text = MenuManager._timeToString(time);
        _pannels[pos-1].time = time;
        Vector3 color = (Vector3)player.customProperties["Colour"];
        _pannels[pos-1]._playerIcon.color = new Color(color.x,color.y,color.z);  
        _pannels[pos-1]._tween.enabled = true;
        _pannels[pos-1]._tween.delay = _timeDelay;
        if(player.isLocal)
        {
            playerPos = pos;
            Invoke ("giveCoins" ,1);
        }
        _timeDelay ++;
        // Compares only with the row directly above. If that row's time is slower, the two rows
        // swap and playerPos follows the local player. Example: row 1 shows 40 s and a 35 s finish
        // arrives at pos 2, so 35 s moves to row 1. A DNF row keeps time 0, so a timed finish
        // never moves above it.
        if (pos != 1)
        {
            if (_pannels[(pos - 1) -1].time > time)
            {
                
                if(playerPos == pos-1)
                {
                    playerPos = pos;
                }
                else if(playerPos == pos)
                {
                    playerPos = pos-1;
                }
                SwichPannel((pos -1)-1, pos - 1);
            }
        }
    }

    /// <summary>
    /// Shows DNF in slot pos without setting its time; a local DNF gets fourth place and its coins
    /// at once.
    /// </summary>
    public void playerFailed(PhotonPlayer player, int pos)
    {

        _pannels[pos-1]._playerNameLable.text = player.name;
        _pannels[pos-1]._playerTimeLable.text = "DNF";
        Vector3 color = (Vector3)player.customProperties["Colour"];
        _pannels[pos-1]._playerIcon.color = new Color(color.x,color.y,color.z);  
        _pannels[pos-1]._tween.enabled = true;
        _pannels[pos-1]._tween.delay = _timeDelay;
        if(player.isLocal)
        {
            playerPos = 4;
            giveCoins();
        }
        _timeDelay ++;
    }    
    

    /// <summary>
    /// Takes back one step of the tween delay.
    /// </summary>
    public void played()
    {
        _timeDelay --;
    }

    private void giveCoins()
    {
        Coins.Finished(playerPos);
    }

    /// <summary>
    /// Moves the name and time labels of orinalpos to newpos and writes the given name and
    /// formatted time into orinalpos; the raw times and icons stay as they are.
    /// </summary>
    public void changeInfo(float time,string name,int orinalpos,int newpos)
    {
        _pannels[newpos]._playerNameLable.text = _pannels[orinalpos]._playerNameLable.text;
        _pannels[orinalpos]._playerNameLable.text = name;
        _pannels[newpos]._playerTimeLable.text = _pannels[orinalpos]._playerTimeLable.text;
        _pannels[orinalpos]._playerTimeLable.text = MenuManager._timeToString(time) ;      
    }


    /// <summary>
    /// Swaps icon colour, name and raw time between two rows, then rebuilds both time labels from
    /// the swapped times.
    /// </summary>
    public void SwichPannel(int pos1,int pos2)
    {
        Color color = _pannels[pos1]._playerIcon.color;
        string playerName = _pannels[pos1]._playerNameLable.text;
        float time = _pannels[pos1].time;

        _pannels[pos1]._playerIcon.color = _pannels[pos2]._playerIcon.color;
        _pannels[pos1]._playerNameLable.text = _pannels[pos2]._playerNameLable.text;
        _pannels[pos1].time = _pannels[pos2].time;

        _pannels[pos2]._playerIcon.color = color;
        _pannels[pos2]._playerNameLable.text = playerName;
        _pannels[pos2].time = time;
        
        _pannels[pos1]._playerTimeLable.text = MenuManager._timeToString(_pannels[pos1].time);
        _pannels[pos2]._playerTimeLable.text = MenuManager._timeToString(_pannels[pos2].time);
    }
                
	/// <summary>
	/// Clears every row to an empty DNF entry and resets the tween delay, the local place and the
	/// coin panel. onLevelLoadedAndReady calls it before each race.
	/// </summary>
	public void reset()
    {
        foreach (var pannel in _pannels)
        {
            pannel._tween.ResetToBeginning();
            pannel._tween.enabled = false;
            pannel._playerTimeLable.text = "DNF";
            pannel._playerNameLable.text = string.Empty;
            pannel.time = 0f;
            pannel._playerIcon.color = Color.white;
        }
        _timeDelay = 0;
        playerPos = 0;
        Coins.Reset();
    }

    private string formatTime(float time)
    {
        return time.ToString("00:00");
    }
    
}

/// <summary>
/// Shows the reward for a finishing place and credits it through CoinManager.
/// </summary>
public class WinCoinPannle:MonoBehaviour
{
    public UISprite Trophy;
    public UILabel CoinsWon,Discription;
    public UITweener Sweepin;

    /// <summary>
    /// Places 1 to 3 pay 20, 10 and 5 coins with gold, silver and bronze trophies, and place 4 pays
    /// 1 and blackens the trophy. Any other place leaves the trophy and text unchanged and credits
    /// 0 coins.
    /// </summary>
    public void Finished(int position)
    {
        int coinWon = 0;
        switch (position)
        {
            case 1:
                coinWon = 20;
                Trophy.spriteName = "trophy gold";
                Discription.text = "Congratulations \n you got 20 coins";
                break;
            case 2:
                coinWon = 10;
                Trophy.spriteName = "trophy silver";
                Discription.text = "Well Done \n you got 10 coins";
                break;

            case 3:
                coinWon = 5;
                Trophy.spriteName = "trophy bronze";
                Discription.text = "Good Try  \n you got 5 coins";
                break;

            case 4:
                coinWon = 1;
                Trophy.color = Color.black;

                Discription.text = "Better Luck Next time";
                break;

        }
        CoinsWon.text = coinWon + "x";
        CoinManager.Instance().GiveCoins(coinWon);
        Sweepin.PlayForward();
       
    }


    /// <summary>
    /// Restores the white trophy tint that place 4 turns black and rewinds the slide-in tween.
    /// </summary>
    public void Reset()
    {
        CoinsWon.text = string.Empty;
        Trophy.color = Color.white;
        Discription.text = string.Empty;
        Sweepin.ResetToBeginning();
        Sweepin.enabled =false;
    }
}
