/*
 * Ends the run when the rider's body trigger meets something: a Finish-tagged collider counts as
 * finishing, and an Untagged one counts as a crash. Both outcomes go through the
 * Motorcycle_Controller and MenuManager singletons.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour {
	/// <summary>
	/// Static, so a single flag is shared by every instance; Start clears it, so each new scene
	/// begins unfinished.
	/// </summary>
	public static bool finish = false;

	// Use this for initialization
	void Start ()
	{
		finish = false;
		// Stops the body from colliding with its parent's collider, but only when the parent has
		// one.
		if(transform.parent.collider)
			Physics.IgnoreCollision(collider, transform.parent.collider);
	}

	void OnTriggerEnter(Collider collider)
	{
		if(finish) return;

		if(collider.gameObject.tag == "Finish" && !Motorcycle_Controller.Instance.crash)
		{
			finish = true;
			Motorcycle_Controller.Instance.isControllable = false;
			Motorcycle_Controller MC = transform.root.GetComponentInChildren<Motorcycle_Controller>();
			MC.rearWheel.rigidbody.freezeRotation = true;
			MenuManager.Instance.Finished();
			// On finish, an interstitial ad is requested only when none is loaded yet.
			if(!AdmobAdListener.LoadedAd)
				AdmobAd.Instance().LoadInterstitialAd(true);
		}
		else if(collider.gameObject.tag == "Untagged" && !Motorcycle_Controller.Instance.crash)
		{
			Motorcycle_Controller.Instance.Crashed();
			MenuManager.Instance.Crashed();
		}
	}
}
