/* This file contains the code that checks for swearing in player names */
using UnityEngine;
/// <summary>
/// Static name filter. The word lists are built on each call and dropped afterwards to free memory.
/// </summary>
public class BannedWords : MonoBehaviour { 
	private static string[] BannedList;	//Array that will be loaded from memory.
	private static string[] NiceNames;	//Array that will be loaded from memory.


    private static string[] NewNames;
    public static void LoadWords()
	{
		BannedList = new string[]{		"cock",			"fuck",			"twat",			"dick",			"shit",			"arse",			"fag",			"cunt",			"prat",			"prick",
								  		"nigger",       "nigga",		"bastard",		"pussy",		"penis",		"vagina",		"piss",			"slut",			"slag",			"lesbian",
								  		"dyke",         "dike",			"gay",			"homo",			"slant",		"whore",		"anus",			"bitch",		"tits",			"bollocks",
							      		"chink",        "dildo",		"retard",		"bellend",		"jizz",			"kunt",			"lesbo",		"minge",		"negro",		"paki",
							      		"queef",        "queer",		"smeg",			"testicle",		"wank",			"8=",			"b=",			"crap",			"sex",			"shag",
								  		"schlong",      "nonce",		"paedo",		"saville",		"p3nis",		"ponce",		"spunk",		"anal",			"fanny",		"s3x",
								  		"willy",        ".co",			"d1ck",			"semen",		"secks"    
		};
		
			
		NiceNames = new string[]{		"RainbowPrincess", "Pixie Dust",	"Buttercup",	 "Tulip",		"Sparkle Sparkle","Fairy Princess",	"Potty Mouth",	 "Unicorn",		"It's So Fluffy!","OMG, Shoes!",
                                        "Tinkle Fairy",    "Bluebell",		"Daisy",		 "I <3 FOG",	"Rose Petal",     "Alreet Pet",		"Candyfloss",	 "Pumpkin",		"Cupcake",		"Sunshine",
                                        "I'm so Lovely",   "Cuddles",		"Sweary Mary",	 "Peaches", 	"Sweetie",        "Baby Boo",		"Cookie Monster","Cutesy Pie",	"Princess",		"Clueless",
                                        "Spanners!",       "Bubbles",		"Little Miss Sparkles", "Sugarplum", "Boo-boo",        "Buttercup",		"Cananova",      "Champ",		"Dumpling",     "Peanut Butter",
                                        "Schnookums",      "Stinker",		 "Tarzan",	     "Tiger",	"Munchkin",  "Minion",		"Bambi", 	 "Cookie"

		};

        NewNames = new string[]{        "Philip Pirrip", "Miss Havisham", "Rufus", "Hamilton Fitzwilliam", "Declan", "Carlton", "Ruben", "Seraphina", "Edwina", "Hyasinth", 
                                        "Matilde", "Henry", "Oliver", "Felix", "William", "Elizibeth", "Nile Adams", "Geoffrey", "Aurora", "Delilah", 
                                        "Vivian", "Holden", "Herbert", "Simeon", "Cecil", "Theadore", "Timothy", "Kenneth", "Larry", "Jim", 
                                        "Bill", "Robert", "Sherlock", "Mycroft", "Edwin B. Masterson V", "Harvey Miller", "Joe Anthony", "Roy McAvoy", "Pat Pemberton", "Shivas Irons", 
                                        "Walter Hagan", "Bobby Jones", "Kenny Lee Puckett"
                                    };
	}

	public static void ClearWords()
	{
        NewNames = null;
		NiceNames = null;
		BannedList = null;
	}

	/// <summary>
	/// Loads the lists only long enough to pick one random friendly name, then clears them.
	/// </summary>
	public static string GetName()
	{
        LoadWords();
        
		string niceName = NiceNames[UnityEngine.Random.Range(0, NiceNames.Length)];
		
		ClearWords();
		return niceName;
	}
	public static string checkSwearing(string name)
	{

		//Clear the name, only used when the players dosn't have a name set
		if(name == string.Empty)
		{
			name = GetName();
		}

		LoadWords ();
		
		bool bad = false;	//Temp Bool.
		
		//cycle through every word in the list, checking 
		for(int b = 0; b < BannedList.Length; b ++)
		{
			// This is a substring match without word boundaries, so any name that contains a
			// listed fragment anywhere is caught.
			if(name.ToLower().Contains (BannedList[b]))
			{
				bad = true;
			}
		}
		
		//Has the player used naughty words !
		//find a better word to use at random :D
		if(bad == true)
		{
			// This path returns without calling ClearWords, so the lists stay loaded until the
			// next call.
			return NiceNames[UnityEngine.Random.Range(0, NiceNames.Length)];
		}
		
		//Good boy or girl :D
		
		ClearWords();
		
		return name;
	}
}
