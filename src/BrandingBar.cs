/*
 * Draws a 50-pixel branding strip along the bottom of the screen with the immediate-mode GUI and
 * connects the game to the API. Awake keeps one persistent instance and makes the window 50 pixels
 * taller. Start sets up and initialises the API, whose callback loginUser may then fetch the user.
 * Start also loads the textures, builds the store buttons and moves the scene's GUI widgets up. On
 * every call, OnGUI draws the scrolling gradient, the animated logo, the more-games button, an
 * optional avatar and the store icons that are shown, and OnLevelWasLoaded repeats the widget
 * change in each new scene.
 */
using System;
using FOG;
using UnityEngine;

public class BrandingBar : MonoBehaviour
{
	/// <summary>
	/// Copied into API.apiMode in Start, before Initialise runs.
	/// </summary>
	[SerializeField] private APIMode apiMode;

	private string applicationID="YOUR_APPLICATION_ID";
	private string applicationKey="YOUR_APPLICATION_KEY";
	[SerializeField] private string uniqueGameId= string.Empty;    // this is setup in the FOG.API dashboard
	[SerializeField] private string gameName="game-clone-x";
	[SerializeField] private bool showGradiantBar=true;

	/// <summary>
	/// Read in Awake; when true, the first instance adds 50 pixels to the window height.
	/// </summary>
	private bool resizeScreen = true;
	
	[SerializeField] private bool getUserOnLoad= true;
		
	[SerializeField] private string moreGamesURL="http://www.freeonlinegames.com";
	[SerializeField] private string googleMoreGames = String.Empty;
	[SerializeField] private string iOSMoreGames = String.Empty;
	[SerializeField] private string amazonMoreGames = "m";
	[SerializeField] private string windowsMoreGames = String.Empty;
	[SerializeField] private bool debug;
	[SerializeField] private double debugUserID;
	[SerializeField] private bool showIOS;
	[SerializeField] private bool showAndroid;
	[SerializeField] private bool showAmazon;
	[SerializeField] private bool showWindows;
	[SerializeField] private bool ShowAvatar;

	[SerializeField] private int IconSize = 50;
	[SerializeField] private int IconSpacing = 5;
	
    /// <summary>
    /// loadButtons replaces this array in Start, so values set in the Inspector are not used once
    /// the game runs.
    /// </summary>
    [SerializeField] private ShopButton[] buttonList;
    private Texture _overlay;
    private Texture _miniLogo;
	private Texture _moreGamesButton;

	/// <summary>
	/// Horizontal offset of the moving gradient; OnGUI lowers it by one on each call and wraps it
	/// from -7388 back to 0.
	/// </summary>
	private int _gradiantScroll=0;

	private int maxOverlay=670;


	private Texture2D _gradient1;
	private Texture2D _gradient2;
	
	private GUISkin customSkin;
	private Texture miniLogo;

	/// <summary>
	/// Sprite-sheet cell of the logo: column picks a horizontal half, and row picks one of 13
	/// vertical cells, 0 to 12.
	/// </summary>
	private int column=0;
	private int row=12;

	private Rect miniLogoRect;
	/// <summary>
	/// Counts OnGUI calls for the logo animation.
	/// </summary>
	private int counter=0;
	private Texture _stripe;
	private Texture androidLogo;
	private Texture windowsLogo;
	private Texture iosLogo;
	private Texture amazonLogo;
	private Texture avatar;
	
	
	// Use this for initialization
	void Start ()
	{
		Debug.Log("Branding Bar: Initialising API");

		// The API settings must be in place before Initialise, which reports back through
		// loginUser.
		API.apiMode = apiMode;
		API.Initialise(applicationID,applicationKey,uniqueGameId,loginUser);
		API.setGameName(gameName);
		API.customID = debugUserID;
		API.customDebug = debug;

		loadAssets();
		loadButtons();
		
		// For each child of the object named GUI except Camera, the UIWidget bottom anchor's
		// relative value is set to 0.09, and any TweenPosition on a child gets a target y of 39.
		foreach (Transform _thisTransform in GameObject.Find("GUI").transform)
		{
			if ( _thisTransform.name != "Camera")
			{
				UIWidget _uiWidget = _thisTransform.gameObject.GetComponent<UIWidget>();
				_uiWidget.bottomAnchor.relative = 0.09f;
			}
			
			TweenPosition _tweenPos = _thisTransform.GetComponent<TweenPosition>();
			if ( _tweenPos )
			{
				// A tween whose start y is below 1 takes its current position as the new start
				// before its target changes.
				if (_tweenPos.from.y<1)
				{
					_tweenPos.SetStartToCurrentValue();
				}
				
				_tweenPos.to = new Vector3(_tweenPos.to.x,39,_tweenPos.to.z);
			}
		}

		
	}

	


	/// <summary>
	/// This object persists across scenes, so Start doesn't run again; this method repeats the same
	/// GUI change for each scene that loads.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		foreach (Transform _thisTransform in GameObject.Find("GUI").transform)
		{
			if ( _thisTransform.name != "Camera")
			{
				UIWidget _uiWidget = _thisTransform.gameObject.GetComponent<UIWidget>();
				_uiWidget.bottomAnchor.relative = 0.09f;
			}
			
			TweenPosition _tweenPos = _thisTransform.GetComponent<TweenPosition>();
			if ( _tweenPos )
			{
				if (_tweenPos.from.y<1)
				{
					_tweenPos.SetStartToCurrentValue();
				}
				
				_tweenPos.to = new Vector3(_tweenPos.to.x,39,_tweenPos.to.z);
			}
		}
	}

	/// <summary>
	/// Callback given to API.Initialise; success decides whether the user profile is fetched.
	/// </summary>
	void loginUser(bool success)
	{
		if (success)
		{
			if (getUserOnLoad)
			{
				Debug.Log("Branding Bar: API Initialised, loading user");
				// Requests the profile for the id already held in API.user; onGetUser stores the
				// result.
				API.GetUser(API.user.userId,onGetUser);
			}
			else
			{
				Debug.Log("Branding Bar: API Initialised, skipping load user");
			}

		}
		else
		{
			Debug.Log("Branding Bar: API Initialisation failed");
		}
	}

	/// <summary>
	/// Replaces API.user with the fetched profile.
	/// </summary>
	public void onGetUser(FOGUser user)
	{
		API.user = user;
	}
  
	/// <summary>
	/// Static, so it lasts across scene loads and tells later copies of this component that one
	/// already exists.
	/// </summary>
	private static bool isCreated = false;
	
	// Make sure it only gets created once, and won't get destroyed between scenes.
    void Awake () 
	{
        // A copy arriving with a later scene destroys itself, so the first instance is the one
        // that draws the bar.
        if(isCreated) 
		{
            Destroy(gameObject);
        } 
		else 
		{
	        if (resizeScreen) 
			{
	  			 // Adds 50 pixels, the height of the strip OnGUI draws, to a windowed screen; this
	  			 // runs for the first instance.
	  			 Screen.SetResolution(Screen.width,Screen.height + 50, false);
			}
        }
        isCreated = true;
        DontDestroyOnLoad (gameObject);
    }
 
	void OnGUI() 
	{
		GUI.depth = 0;
		
		// With the bar off nothing is drawn, including the logo, the more-games button and the
		// store buttons.
		if ( showGradiantBar == false )
		{
			return;
		}
		
		GUI.skin = customSkin;
		GUI.depth = 0;

		int startY = Screen.height-50;
		// Placed here, not at construction, so it follows the height that Awake enlarged.
		miniLogoRect = new Rect(5,Screen.height-45,64,45);
	    // Removing the skin's button and textArea backgrounds turns the GUI.Button calls below
	    // into invisible click areas over the drawn textures.
	    GUI.skin.textArea.normal.background = null;
        GUI.skin.textArea.active.background=null;
        GUI.skin.button.normal.background=null;
        GUI.skin.button.active.background=null;
        GUI.skin.button.hover.background=null;
		
		// A solid backing texture goes first, then the gradient offset by _gradiantScroll, then
		// the stripe with texture coordinates 100 units wide.
		GUI.DrawTexture(new Rect(0,startY,7388,50),_gradient2);
		GUI.DrawTexture(new Rect(_gradiantScroll,startY,7388,50),_gradient1);

		GUI.DrawTextureWithTexCoords(new Rect(0,startY,7388,50),_stripe,new Rect(0,0,100,1));
		
 	
		
		// OnGUI can run several times per frame, so the scroll moves one pixel per GUI event, not
		// per frame.
		_gradiantScroll--;
		
		if ( _gradiantScroll == -7388 )
		{
			_gradiantScroll = 0;
		}
		

		
		if ( Screen.width > maxOverlay )
		{
			maxOverlay = Screen.width;
		}
		
		// A 155 by 50 area at the right end of the strip, under the drawn button texture.
		Rect moreGames = new Rect(Screen.width-155,startY,155,50);
		
		GUI.DrawTexture(moreGames,_moreGamesButton);

		if ( GUI.Button(moreGames,string.Empty) )
		{
			FOG.API.GoToURL(moreGamesURL);
			Debug.Log ("Branding Bar: Opening " + moreGamesURL);
		}

		// Logo animation: one row step every 9 calls, from row 12 down to 0, then a hold until the
		// counter reaches 200, then a restart at row 12.
		counter++;

		if ( counter == 9 )
		{
			if ( row > 0)
			{
				row--;
				 counter = 0;
			}

		}
		else if ( counter >= 200 )
		{
			row= 12;
			counter = 0;
		}
		
		
		// 0.076923 is about 1/13, so v = row/13 selects one of 13 cells, and the rect shows 0.45
		// of the width; row 12 starts near v 0.923.
		GUI.DrawTextureWithTexCoords(miniLogoRect,miniLogo,new Rect(0.5f*column,0.076923f*row,0.45f,0.076923f),true);
		
		Event evt=Event.current;
		
		// The logo uses a raw mouse-down test instead of a button and calls API.GoToFog.
		if (evt.type == EventType.mouseDown) 
		{
			if ( miniLogoRect.Contains(evt.mousePosition) )
			{
				API.GoToFog();
			}
		}
		
		Rect icon;
		
		int _buttonIndex = 0;
		// Icons start at x 70, just right of the logo rect (5 + 64), or at 220 when the 150-wide
		// avatar takes up 70 to 220.
		int _buttonPos = 70;
		
		int _buttonSpace = IconSize + IconSpacing;
		
		if ( ShowAvatar ) 
		{
			GUI.DrawTexture(new Rect(_buttonPos,startY,150,50),avatar);
			
			_buttonPos = 220;
		}
		
		for(int i=0; i < buttonList.Length; i++)
		{
			if ( buttonList[i].showButton == true )
			{
				// _buttonIndex counts only the buttons that are shown, so hidden ones leave no
				// gap; with IconSize 50, IconSpacing 5 and no avatar, the first two icons sit at x
				// 70 and 125, bottom-aligned.
				icon = new Rect((_buttonPos)+(_buttonSpace * _buttonIndex),Screen.height-(IconSize),IconSize,IconSize);
				GUI.DrawTexture(icon,buttonList[i].buttonTex);
				
				if ( GUI.Button(icon,string.Empty) )
				{
					API.GoToExternalURL(buttonList[i].buttonURL);

				}
				
				_buttonIndex++;
			}
		}

	}
	
	
	/// <summary>
	/// Loads the GUI textures and the skin from Resources and builds the two gradient textures in
	/// code; Start calls it before OnGUI needs them.
	/// </summary>
	void loadAssets()
	{
		_stripe = Resources.Load("GradStripe") as Texture;
		_moreGamesButton = Resources.Load("moreGames") as Texture;
		_overlay = Resources.Load("overlay") as Texture;
		_miniLogo = Resources.Load("miniLogo_Sprite") as Texture;
		customSkin = Resources.Load("GradientStyle") as GUISkin;
		miniLogo = Resources.Load("miniLogo_Sprite") as Texture;
		_gradient1 = new Texture2D(10, 1);

		_gradient1.SetPixel(1, 1, new Color(152/255f, 0, 0));
		_gradient1.SetPixel(2, 1, new Color(255/255f, 153/255f, 0));
		_gradient1.SetPixel(3, 1, new Color(255/255f, 204/255f, 0));
		_gradient1.SetPixel(4, 1, new Color(153/255f, 204/255f, 0));
		_gradient1.SetPixel(5, 1, new Color(0,153/255f, 255/255f));
		_gradient1.SetPixel(6, 1, new Color(0,0, 204/255f));
		_gradient1.SetPixel(7, 1, new Color(102/255f,0, 153/255f));
		_gradient1.SetPixel(8, 1, new Color(152/255f,0,0));
		_gradient1.SetPixel(9, 1, new Color(152/255f,0,0));
		_gradient1.SetPixel(10, 1, new Color(152/255f,0,0));
		_gradient1.filterMode = FilterMode.Bilinear;
		_gradient1.wrapMode = TextureWrapMode.Clamp;
		_gradient1.Apply();
		
		_gradient2 = new Texture2D(1, 1);
		_gradient2.SetPixel(1, 1, new Color(152/255f, 0, 0));

		_gradient2.wrapMode = TextureWrapMode.Clamp;
		_gradient2.Apply();
	}

	/// <summary>
	/// Builds the four store buttons from the serialized URLs and show flags; array order sets the
	/// left-to-right order in OnGUI: googleMoreGames, iOSMoreGames, amazonMoreGames,
	/// windowsMoreGames.
	/// </summary>
	void loadButtons()
	{
		androidLogo = Resources.Load("Playstore_ico") as Texture;
		windowsLogo = Resources.Load("Winstore_ico") as Texture;
		iosLogo = Resources.Load("Appstore_ico") as Texture;
		amazonLogo = Resources.Load("Amazon_ico") as Texture;
		avatar = Resources.Load("Getit_ico") as Texture;

        buttonList = new ShopButton[4];
        buttonList[0] = new ShopButton(androidLogo, googleMoreGames, showAndroid);
        buttonList[1] = new ShopButton(iosLogo, iOSMoreGames, showIOS);
        buttonList[2] = new ShopButton(amazonLogo, amazonMoreGames, showAmazon);
        buttonList[3] = new ShopButton(windowsLogo, windowsMoreGames, showWindows);
	}
}
