/*
 * Runs the loading screen. It sets the global volume from the saved Sound setting, loads scene 1
 * in the background, and cycles the label through up to five texts every chnagetime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingControler : MonoBehaviour {

    public int chnagetime = 3;
    private float step;
    public string loadingText1;
    public string loadingText2;
    public string loadingText3;
    public string loadingText4;
    public string loadingText5;
    public UILabel LoadingText;

    float timer;
    IEnumerator Start()
    {
        // Sound counts as on when no key is saved, and any stored value other than 1 mutes.
        if (PlayerPrefs.GetInt("Sound", 1) == 1)
        {

            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }

        // Loads build index 1, and the coroutine waits until loading completes.
        AsyncOperation async = Application.LoadLevelAsync(1);
        yield return async;
        Debug.Log("Loading complete");
    }


    static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {

    }



    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;


        // The timer resets to 0 rather than subtracting the overshoot, so each step lands slightly
        // after an exact multiple of chnagetime.
        if (timer >= chnagetime) {

            timer = 0;
            NextStep();

        }


    }

    private void NextStep() {

        // step starts at 0 and is raised before the checks. The first call therefore shows
        // loadingText2, and from the fourth call on loadingText5 stays.
        step++;

        if (step >= 0)
            LoadingText.text = loadingText1;
        if (step >= 1)
            LoadingText.text = loadingText2;
        if (step >= 2)
            LoadingText.text = loadingText3;
        if (step >= 3)
            LoadingText.text = loadingText4;
        if (step >= 4)
            LoadingText.text = loadingText5;

        
    
    }

}
