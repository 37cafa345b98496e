/*
 * Hides every child object when enabled, then shows them again the first time a collider tagged
 * Player enters this object's trigger.
 */
using UnityEngine;

public class ActivateOnTrigger : MonoBehaviour
{
	public Transform[] _ObjectsToEnable;
	
	private bool _HasTriggered = false;
	
	void OnEnable()
	{
		// GetComponentsInChildren also returns this object's own transform, so both loops skip it;
		// otherwise the trigger object would switch itself off.
		_ObjectsToEnable = gameObject.GetComponentsInChildren<Transform>();
		
		foreach( Transform t in _ObjectsToEnable )
		{
			if( t != transform )
				t.gameObject.SetActive(false);
		}
	}
	
	void OnTriggerEnter( Collider other )
	{
		if(_HasTriggered) return;
		
		if(other.tag == "Player")
		{
			// Set before enabling the children, so later entries by the player change nothing.
			_HasTriggered = true;
			
			foreach( Transform t in _ObjectsToEnable )
			{
				if( t != transform )
					t.gameObject.SetActive(true);
			}
		}
	}
}
