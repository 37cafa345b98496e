/*
 * Drives the end-of-level screen. LevelWon fills four time labels and awards a medal by comparing
 * the run time with the level's limits; with set false it only returns the medal and leaves the UI
 * alone. Continue swaps the trophy panel for the buttons. ResetScreen, run from Start, rewinds
 * every tween and resets the labels.
 */
using UnityEngine;
using System;

public class WinScreen : MonoBehaviour {
    public TweenPosition TrophyScreen;
    public TweenPosition ButtonScreen;
    public TweenPosition Title;
    public TweenPosition ias;

    public TweenScale Begin;
    public UISprite ColectedTrophy;
    public UILabel[] Times;
    public TweenColor GoldTweenIcon;
    public TweenColor SilverTweenIcon;
    public TweenColor BronzeTweenIcon;
    public TweenColor GoldTweenLabel;
    public TweenColor SilverTweenLabel;
    public TweenColor BronzeTweenLabel;

	// Use this for initialization
	void Start () {
        ResetScreen();
	}
    // 0 - no medal || 1 - bronze || 2 - silver || 3 - gold
    public int LevelWon(levelTime LevelTimes, float time, bool set=true)
    {
        if (set)
        {
            Begin.PlayForward();
            ColectedTrophy.enabled = true;
        }
        // Labels 0 to 2 show the gold, silver and bronze limits and label 3 the run time, as MM:SS
        // built from the TimeSpan Minutes and Seconds parts; 185.7 seconds shows 03:05.
        TimeSpan t = TimeSpan.FromSeconds(LevelTimes.time3star);
        if (set)
        {
            Times[0].text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        }
        t = TimeSpan.FromSeconds(LevelTimes.time2star);
        if (set)
        {
            Times[1].text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        }
        t = TimeSpan.FromSeconds(LevelTimes.time1star);
        if (set)
        {
            Times[2].text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        }
        t = TimeSpan.FromSeconds(time);
        if (set)
        {
            Times[3].text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        }
        // The time is floored before comparing, so 180.9 seconds still meets a 180 gold limit, and
        // 185.7 floors to 185, which with limits 180/240 gives silver, 2.
        int wholeSeconds = Mathf.FloorToInt(time);
        if (wholeSeconds <= LevelTimes.time3star)
        {
            if (set)
            {
                ColectedTrophy.spriteName = "trophy gold";
                GoldTweenIcon.PlayForward();
                GoldTweenLabel.PlayForward();
            }
            return 3;
        }
        else if (wholeSeconds <= LevelTimes.time2star)
        {
            if (set)
            {
                ColectedTrophy.spriteName = "trophy silver";
                SilverTweenIcon.PlayForward();
                SilverTweenLabel.PlayForward();
            }
            return 2;
        }
        else if (wholeSeconds <= LevelTimes.time1star)
        {
            if (set)
            {
                ColectedTrophy.spriteName = "trophy bronze";
                BronzeTweenIcon.PlayForward();
                BronzeTweenLabel.PlayForward();
            }
            return 1;
        }
        // No medal hides the trophy sprite until the next win shows it again.
        if (set)
        {
            ColectedTrophy.enabled = false;
        }
        return 0;
    }

    public void Continue()
    {
        TrophyScreen.PlayReverse();
        ButtonScreen.PlayForward();
    }
    public void ResetScreen()
    {
        TrophyScreen.ResetToBeginning(true);
        ButtonScreen.ResetToBeginning();
        ias.ResetToBeginning();
        Begin.ResetToBeginning();
        Title.ResetToBeginning();
        ResetTween(GoldTweenIcon);
        ResetTween(SilverTweenIcon);
        ResetTween(BronzeTweenIcon);
        ResetTween(GoldTweenLabel);
        ResetTween(SilverTweenLabel);
        ResetTween(BronzeTweenLabel);
        foreach (UILabel label in Times)
        {
            // Placeholder shown until LevelWon writes real times.
            label.text = "99:99";
        }
    }
    /// <summary>
    /// Disabling before rewinding keeps a medal highlight from playing until LevelWon calls
    /// PlayForward.
    /// </summary>
    public void ResetTween(UITweener Tween)
    {
        Tween.enabled = false;
        Tween.ResetToBeginning();
    }
}
