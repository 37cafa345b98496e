/*
 * Stops a Rigidbody spinning about chosen local axes: each FixedUpdate turns its angular velocity
 * into local space, zeroes the parts whose _Axis entry is non-zero, and turns the result back into
 * world space.
 */
using UnityEngine;

public class RestrainRigidbody : MonoBehaviour {

    private Rigidbody _Rigidbody;
    private Transform _Transform;
    private Vector3 _OriginalRotation;
    private Vector3 _OriginalPosition;
    
    /// <summary>
    /// Any non-zero component locks that local axis; for example, (1, 0, 1) leaves only spin about
    /// local y.
    /// </summary>
    public Vector3 _Axis;


    private void Start()
    {
        _Rigidbody = rigidbody;
        _Transform = transform;
    }
 
    private void FixedUpdate()
    {
        Vector3 tempAngularVelocity = _Transform.InverseTransformDirection(_Rigidbody.angularVelocity);

        if (_Axis.x != 0)
        {
            tempAngularVelocity.x = 0;
        }
        if (_Axis.y != 0)
        {
            tempAngularVelocity.y = 0;
        }
        if (_Axis.z != 0)
        {
            tempAngularVelocity.z = 0;
        }

        _Rigidbody.angularVelocity = _Transform.TransformDirection(tempAngularVelocity);
    }
}
