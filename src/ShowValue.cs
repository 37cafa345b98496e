/*
 * Shows the CoinManager coin count in a label and refreshes it on Awake and each time the object
 * is enabled.
 */
using UnityEngine;

public class ShowValue : MonoBehaviour {
    public UILabel Output;
    public string Playerpref;

    void Awake()
    {

        UpdateValue();
    }
    void OnEnable()
    {
        UpdateValue();
    }
    void UpdateValue()
    {
        Output.text = CoinManager.Instance().GetCoins().ToString();
    }
}
