using UnityEngine;

namespace page.lum
{
    /// <summary>
    /// The menu's play button. It also keeps the total time played, added up each time it is saved.
    /// </summary>
    public class PlayButton : MonoBehaviour
    {
        private float _SavedAt;

        public void SavePlayTime()
        {
            PlayerPrefs.SetFloat("PlayTime", PlayerPrefs.GetFloat("PlayTime", 0) + Time.time - _SavedAt);
            _SavedAt = Time.time;
            PlayerPrefs.Save();
        }
    }
}
