// Plain stand-in of the FOG portal's sign-in API. It is compiled into the game's assembly (see
// Game.csproj), because its user record, FOGUser, is the game's own class. Initialise succeeds at
// a later frame with a guest user; the GoTo... calls open their URL.
using System;
using UnityEngine;

namespace FOG
{
    public enum APIMode { Live, Debug }

    public class ShopButton
    {
        public Texture buttonTex;
        public string buttonURL;
        public bool showButton;

        public ShopButton(Texture texture, string url, bool show)
        {
            buttonTex = texture;
            buttonURL = url;
            showButton = show;
        }
    }

    public static class API
    {
        public static APIMode apiMode;
        public static double customID;
        public static bool customDebug;
        public static FOGUser user;
        static string gameName;

        public static void Initialise(string applicationID, string applicationKey, string uniqueGameId, Action<bool> done)
        {
            Debug.Log("FOG: initialise " + uniqueGameId + " in " + apiMode + " mode");
            Engine.Later(() =>
            {
                user = new FOGUser { userName = "Guest", userId = customID };
                done(true);
            });
        }

        public static void setGameName(string name) { gameName = name; }

        public static void GetUser(double userId, Action<FOGUser> answer)
        {
            Debug.Log("FOG: get user " + userId);
            Engine.Later(() => answer(new FOGUser { userName = user.userName, userId = userId }));
        }

        public static void GoToURL(string url) { Application.OpenURL(url); }
        public static void GoToExternalURL(string url) { Application.OpenURL(url); }
        public static void GoToFog() { Application.OpenURL("portal home page of " + gameName); }
    }
}
