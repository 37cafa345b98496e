using UnityEngine;

public class Booster : MonoBehaviour
{
	public float _BoostAmount = 2.0f;
	
	void OnTriggerEnter( Collider other )
	{
		// Boosts again on every fresh entry by the player.
		if(other.tag == "Player" && Motorcycle_Controller.Instance != null)
		{
			Motorcycle_Controller.Instance.Boost( _BoostAmount );
			Debug.Log("boost");
		}
	}
}
