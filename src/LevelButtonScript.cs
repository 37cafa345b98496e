/*
 * Fills one level button from saved progress: lock state, three target times, best record, earned
 * trophy and collected stars. The unlock limit is read from the zone's LevelMax key in
 * PlayerPrefs, and target times come from Timeholder for the menu's zone and this level. LoadLevel
 * ignores locked buttons; otherwise it hides the parent panel and asks MenuManager to load the
 * level.
 */
using UnityEngine;
using page.lum;

public class LevelButtonScript : MonoBehaviour
{
    public int LevelName;
    public GameObject Lock;
    public GameObject Label;
    public UILabel[] _Times;
    public GameObject[] _Stars;
    public UISprite ColectedTrophy;
    public UISprite BronzeIcon;
    public UISprite SilverIcon;
    public UISprite GoldIcon;
    private bool LevelLocked = true;

    void OnEnable()
    {
        Label.GetComponent<UILabel>().text = "Level " + LevelName;
        // Everything is reset on each enable, because the same button may have shown different
        // progress before.
        LevelLocked = true;
        ColectedTrophy.spriteName = string.Empty;

        foreach (GameObject go in _Stars)
        {
            go.SetActive(false);
        }

        // Unlocked when LevelName is at most the zone's "LevelMax". With no key, level 1 is open.
        if (LevelName <= PlayerPrefs.GetInt(MenuManager.Instance._Zone + "LevelMax", 1))
        {
            LevelLocked = false;
            BronzeIcon.alpha = 1;
            // _Times indices 0 to 2 hold the gold, silver and bronze targets (the 3, 2 and 1 star
            // times) and index 3 holds the record, so the array needs at least four labels.
            _Times[2].alpha = 1;

            SilverIcon.alpha = 1;
            _Times[1].alpha = 1;

            GoldIcon.alpha = 1;
            _Times[0].alpha = 1;

            levelTime lTime = Timeholder._instance.Getstartime(MenuManager.Instance._Zone, LevelName);

            // Only minutes and seconds are shown, so 95 seconds reads 01:35 and whole hours are
            // dropped.
            System.TimeSpan timespan = System.TimeSpan.FromSeconds(lTime.time3star);

            _Times[0].text = string.Format("{0:D2}:{1:D2}", timespan.Minutes, timespan.Seconds);

            timespan = System.TimeSpan.FromSeconds(lTime.time2star);
            _Times[1].text = string.Format("{0:D2}:{1:D2}", timespan.Minutes, timespan.Seconds);

            timespan = System.TimeSpan.FromSeconds(lTime.time1star);
            _Times[2].text = string.Format("{0:D2}:{1:D2}", timespan.Minutes, timespan.Seconds);
			
			
            if(PlayerPrefs.HasKey("best" + MenuManager.Instance._Zone + "-" + LevelName + "-" + MenuManager.Instance._Vehicle))
            {
                // The best time is truncated to whole seconds before comparing, so 61.9 counts as
                // 61.
                float value = (int)PlayerPrefs.GetFloat("best" + MenuManager.Instance._Zone + "-" + LevelName + "-" + MenuManager.Instance._Vehicle);
                timespan = System.TimeSpan.FromSeconds(value);
                _Times[3].text = "Record: " + string.Format("{0:D2}:{1:D2}", timespan.Minutes, timespan.Seconds);

                // Checks run from bronze to gold, so the highest trophy met wins the sprite. For
                // example, a record of 50 against targets of 90, 60 and 45 gives silver and dims
                // the bronze and silver targets to 0.4.
                if (value <= lTime.time1star)
                {
                    ColectedTrophy.spriteName = "trophy bronze";
                    BronzeIcon.alpha = 0.4f;
                    _Times[2].alpha = 0.4f;
                }
				
                if (value <= lTime.time2star)
                {
                    ColectedTrophy.spriteName = "trophy silver";
                    SilverIcon.alpha = 0.4f;
                    _Times[1].alpha = 0.4f;
                }
				
                if (value <= lTime.time3star)
                {
                    ColectedTrophy.spriteName = "trophy gold";
                    GoldIcon.alpha = 0.4f;
                    _Times[0].alpha = 0.4f;
                }
            }
			
            else
            {
                _Times[3].text = string.Empty;
            }
        }
		
        // Time labels appear only for unlocked levels, and locked levels also hide all three
        // trophy icons.
        foreach (UILabel item in _Times)
        {
            item.gameObject.SetActive(!LevelLocked);
        }
		
        if (LevelLocked)
        {
            BronzeIcon.alpha = 0;
            SilverIcon.alpha = 0;
            GoldIcon.alpha = 0;
        }
		
        Lock.SetActive(LevelLocked);

        // Stars depend only on whether the key exists, whatever value it holds, and are shown even
        // on locked levels; _Stars needs at least two entries.
        if (PlayerPrefs.HasKey(MenuManager.Instance._Zone + "-" + LevelName + "Star1"))
        {
            _Stars[0].SetActive(true);
        }

        if (PlayerPrefs.HasKey(MenuManager.Instance._Zone + "-" + LevelName + "Star2"))
        {
            _Stars[1].SetActive(true);
        }
    }
    public void LoadLevel()
    {
        if (LevelLocked)
        {
            return;
        }
        // The parent panel is hidden before the load request.
        transform.parent.gameObject.SetActive(false);
        Analytics.changeScreen("Start Level " + LevelName);
        MenuManager.Instance.LoadLevel(LevelName);
    }
}
