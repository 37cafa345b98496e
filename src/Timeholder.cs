/*
 * Holds the star time limits for each zone and counts the stars the player has earned. Awake
 * registers the static _instance and fills default limits of 180, 240 and 300 seconds into any
 * level whose 3-star time is 0. Getstartime looks up a level's limits. GetTotalStars adds
 * LevelStars over every zone and level, reading best times and collected-star keys from
 * PlayerPrefs.
 */
using UnityEngine;

public class Timeholder : MonoBehaviour {
    public static Timeholder _instance;
	public ZoneTime[] Times = new ZoneTime[4];
	// Use this for initialization
    void Awake()
    {
        _instance = this;
        foreach (ZoneTime zone in Times)
        {
            for (int i = 0; i < zone.Times.Length;i++)
            {
                if (zone.Times[i].time3star == 0)
                {
                    zone.Times[i].time3star = 180;
                    zone.Times[i].time2star = 240;
                    zone.Times[i].time1star = 300;
                }
            }
        }
    }
	public levelTime Getstartime(string zone, int level)
    {
        foreach (ZoneTime z in Times)
        {
            if (z.ZoneName == zone)
            {
                // level is 1-based; the first zone matched by name ends the search, and a 3-star
                // limit of 0 falls through to the defaults below.
                if (z.Times[level - 1].time3star != 0)
                {
                    return z.Times[level - 1];
                }
                else
                {
                    break;
                }
            }
        }

        // Defaults for an unknown zone or an unset level, the same values Awake fills in.
        levelTime TheTimes = new levelTime();
        TheTimes.time3star = 180;
        TheTimes.time2star = 240;
        TheTimes.time1star = 300;
        return TheTimes;
    }

    /// <summary>
    /// Returns the integer sum as a float; each level can give up to 5.
    /// </summary>
    public float GetTotalStars()
    {
        int stars = 0;
        foreach (ZoneTime z in Times)
        {
            for (int i = 0; i < z.Times.Length; i++)
            {
                stars += LevelStars(z.ZoneName, i + 1, z.Times[i]);
            }
        }
        return stars;
    }
    int LevelStars(string ZoneName, int LevelNumber, levelTime Times)
    {
        int Star = 0;
        // The best-time key joins best, the zone, a dash, the level, a dash and the current
        // vehicle, so time stars count only for the selected vehicle.
        if (PlayerPrefs.HasKey("best" + ZoneName + "-" + LevelNumber + "-" + MenuManager.Instance._Vehicle))
        {
            float best = PlayerPrefs.GetFloat("best" + ZoneName + "-" + LevelNumber + "-" + MenuManager.Instance._Vehicle);
            // The first limit met wins: with 180/240/300, a best of 200 gives 2 and 301 gives 0.
            if (best <= Times.time3star)
            {
                Star = 3;
            }
            else if (best <= Times.time2star)
            {
                Star = 2;
            }
            else if (best <= Times.time1star)
            {
                Star = 1;
            }
            else
            {
                Star = 0;
            }
        }
        // Each collected star object adds one; a best of 200 plus Star1 gives 3.
        if (PlayerPrefs.HasKey(ZoneName + "-" + LevelNumber + "Star1"))
        {
            Star++;
        }
        if (PlayerPrefs.HasKey(ZoneName + "-" + LevelNumber + "Star2"))
        {
            Star++;
        }

        return Star;
    }
	
}

/// <summary>
/// Star time limits of one level, in seconds.
/// </summary>
[System.Serializable]
public class levelTime
{
    /// <summary>
    /// Upper limits in seconds, inclusive; lower times earn more stars.
    /// </summary>
    public float time3star;
    public float time2star;
    public float time1star;
}

/// <summary>
/// A zone's name and the star times of its levels, level 1 first.
/// </summary>
[System.Serializable]
public class ZoneTime
{
    public string ZoneName;
    public levelTime[] Times;
}
