/*
 * Releases a set of kinematic bodies the first time the Player enters this trigger, making each
 * one non-kinematic and pushing it with _ForceToAdd.
 */
using UnityEngine;

public class RigidbodyMoveOnTrigger : MonoBehaviour {

    public Vector3 _ForceToAdd = new Vector3(0, -0.1f, 0);
    public Rigidbody[] _ObjectsToEnable;
    

    private bool _HasTriggered;

    private void OnTriggerEnter(Collider other)
    {
        if (_HasTriggered)
        {
            return;
        }

        if (other.tag == "Player")
        {
            // Set before the loop, so later entries by anything do nothing.
            _HasTriggered = true;

            foreach (Rigidbody objectToEnable in _ObjectsToEnable)
            {
                objectToEnable.isKinematic = false;
                objectToEnable.AddForce(_ForceToAdd);
            }
        }
    }
	
}
