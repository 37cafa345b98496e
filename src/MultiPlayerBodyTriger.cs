/*
 * Sends the rider's trigger contacts to the bike. A "Finish" collider finishes the race once,
 * unless the bike has crashed, and any "Untagged" collider crashes it.
 */
using UnityEngine;

public class MultiPlayerBodyTriger : MonoBehaviour {

    public Motorcycle_controlor_Multiplayer _player;
    private bool finish;

    void OnTriggerEnter(Collider collider)
    {

        // Once finish is set, all later contacts are ignored, including crashes.
        if (finish == true)
            return;
        
        if (collider.gameObject.tag == "Finish" && _player.crashed == false)
        {
             finish = true;
            _player.Finished();
        }
        else if (collider.gameObject.tag == "Untagged" && _player.crash == false)
        {
            _player.Crashed();
        }
        
    }
}
