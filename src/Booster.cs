using UnityEngine;

public class Booster : MonoBehaviour
{
	public float _BoostAmount = 2.0f;
	
	void OnTriggerEnter( Collider other )
	{
		// Boosts again on every fresh entry by the player.
		// Boosts the bike whose collider entered, not the last bike to wake.
		Motorcycle_Controller bike = other.transform.root.GetComponent<Motorcycle_Controller>();
		if(other.tag == "Player" && bike != null)
		{
			bike.Boost( _BoostAmount );
			Debug.Log("boost");
		}
	}
}
