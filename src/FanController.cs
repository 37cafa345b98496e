/*
 * Pushes a player rigidbody along this object's up axis on every physics step while it stays in
 * the trigger.
 */
using UnityEngine;

public class FanController : MonoBehaviour
{
	public float _Strength = 10.0f;
	
	void OnTriggerStay( Collider other )
	{
		if(other.tag == "Player")
		{
			other.rigidbody.AddForce(transform.up * _Strength * Time.deltaTime, ForceMode.Force);
		}
	}
}
