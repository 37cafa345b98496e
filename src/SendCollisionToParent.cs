/*
 * Passes a wheel's contact state to the Motorcycle_Controller: entering a collision sets
 * frontGround or rearGround, chosen by isFront, and leaving one clears it.
 */
using UnityEngine;

public class SendCollisionToParent : MonoBehaviour {
    public bool isFront;
    public Motorcycle_Controller bike;
    void OnCollisionEnter(Collision collision)
    {
        if (isFront == true)
        {
            bike.frontGround = true;
        }
        else
        {
            bike.rearGround = true;
        }
     }
    void OnCollisionExit(Collision collision)
    {
        if (isFront == true)
        {
            bike.frontGround = false;
        }
        else
        {
            bike.rearGround = false;
        }
     }
}
