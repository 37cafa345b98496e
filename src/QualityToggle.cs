/*
 * Steps Unity's quality level up or down from two UI arrows and hides an arrow at its limit. The
 * top reachable level is names.Length - 2, one below the last defined level, and the bottom is 0.
 */
using UnityEngine;

public class QualityToggle : MonoBehaviour {
    public UILabel Info;
    public UISprite QualityDown;
    public UISprite QualityUp;
	// Use this for initialization
	void Awake () {
        // With six quality levels, the up arrow hides at index 4.
        if (QualitySettings.GetQualityLevel() == QualitySettings.names.Length - 2)
        {
            QualityUp.enabled = false;
        }
        else if (QualitySettings.GetQualityLevel() == 0)
        {
            QualityDown.enabled = false;
        }
	}
    /// <summary>
    /// Shows the name of the current quality level.
    /// </summary>
    public void UpdateText()
    {
        Info.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
    }

    public void IncreaseQuality()
    {
        if (QualitySettings.GetQualityLevel() != QualitySettings.names.Length - 2)
        {
            // true also applies settings that are costly to switch, such as anti-aliasing.
            QualitySettings.IncreaseLevel(true);
            Info.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
            QualityDown.enabled = true;
            if (QualitySettings.GetQualityLevel() == QualitySettings.names.Length - 2)
            {
                QualityUp.enabled = false;
            }
        }
    }
    public void DecreaseQuality()
    {
        if (QualitySettings.GetQualityLevel() != 0)
        {
            QualitySettings.DecreaseLevel(true);
            Info.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
            if (QualitySettings.GetQualityLevel() == 0)
            {
                QualityDown.enabled = false;
            }
            QualityUp.enabled = true;
        }


    }
}
