/*
 * Records an object's starting position and rotation so they can be put back. ResetGameObject
 * deactivates the object, restores that pose and schedules Reactivate 0.3 seconds later.
 */
using UnityEngine;

public class ResetDynamicObject : MonoBehaviour {
    private bool Set = false;

    Vector3 Position;
    Quaternion Rotation;
	// Use this for initialization
    void Awake()
    {
        if (!Set)
        {
            Position = gameObject.transform.position;
            Rotation = gameObject.transform.rotation;
        }
    }
    public void ResetGameObject()
        
    {
        if (gameObject != null)
        {
            // While inactive, the object takes no part in physics or collisions until Reactivate
            // turns it back on.
            gameObject.SetActive(false);
            gameObject.transform.position = Position;
            gameObject.transform.rotation = Rotation;
            Invoke("Reactivate", 0.3f);
        }
    }
    void Reactivate()
    {
        gameObject.SetActive(true);
    }
}
