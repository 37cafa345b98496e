/*
 * Rotates loading tips in a label: Awake shows a random tip, and Update moves to the next one
 * every chnagetime seconds, wrapping back to the first.
 */
using System;
using UnityEngine;

public class TipControl : MonoBehaviour {
    public float chnagetime = 3;
    public UILabel Text;
    int step;
    public string[] LoadingText;
    private float timer;
    void Awake()
    {
        // Range with ints leaves out the maximum, so step is 0 to Length - 1.
        step = UnityEngine.Random.Range(0, LoadingText.Length);
        Text.text = LoadingText[step];
    }
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= chnagetime)
        {
            // Resetting to 0 drops any time past chnagetime.
            timer = 0;
            NextStep();

        }
    }
    void NextStep()
    {
        step++;
        if (step >= LoadingText.Length)
        {
            step = 0;
        }
        Text.text = LoadingText[step];
    }
}
