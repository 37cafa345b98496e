/*
 * Extends the single-player bike for networked play. Start and Update run the full local setup and
 * input only on the local player's copy. Every other copy is frozen in place, tagged "Opponent"
 * and skinned from its owner's "QuadColour" property. OnPhotonInstantiate sets thisPlayer and
 * links each bike to a quad icon, which is tweened into place and then follows the bike's x
 * position.
 */
using UnityEngine;
using System.Collections;
   
public class Motorcycle_controlor_Multiplayer : Motorcycle_Controller {

   

    //FLAGS
    public bool thisPlayer;

    /// <summary>
    /// These colliders are enabled only on the local player's bike.
    /// </summary>
    public Collider[] coliders;

    public GameObject _QuadIcon;
	public PhotonView _myView;

	public EasyFontTextMesh _PlayerName;

	/// <summary>
	/// Hides the base Start and repeats its setup, but leaves control off while the game is
	/// counting down. It also caps body spin at a tenth of speed rather than the full speed.
	/// </summary>
	private new IEnumerator Start()
	{
        if (thisPlayer)
        {
	

            //One finger too many
            Input.multiTouchEnabled = true;
            crash = false;
            crashed = false;
            if (MultiplayerGameController.Instance._state != GameState.Countdown)
            {
                isControllable = true;
            }
            else
            {
                isControllable = false;
            }

            Camera.main.GetComponent<CameraController>().ResetCamera(body.transform);

            foreach (Collider col in coliders)
            {
                col.enabled = true;
            }

            //Ignore colisions wiht the player
            Physics.IgnoreCollision(frontWheel.collider, body.collider);
            Physics.IgnoreCollision(rearWheel.collider, body.collider);
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Motorcycle"), LayerMask.NameToLayer("Ragdoll"), true);
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Motorcycle"), LayerMask.NameToLayer("Motorcycle"), true);

            //Tune the vehilce
            speed *= 0.88f;
            inAirRotationSpeed *= 0.88f;
            groundedWeightFactor *= 0.88f;
            frontWheel.rigidbody.maxAngularVelocity = speed;
            rearWheel.rigidbody.maxAngularVelocity = speed;

            body.rigidbody.maxAngularVelocity = speed / 10;

            MaterialSetup(MaterlialManager.Instance._playerMats);

			// Hides the local player's own floating name label.
			_PlayerName.gameObject.SetActive(false);
        }
        else
        {
            OpponentSetup();

        }

        yield return new WaitForSeconds(1);
	}



    /// <summary>
    /// Freezes every position and rotation axis on the body and rider, and clears isControllable,
    /// so this copy does not simulate itself.
    /// </summary>
    void OpponentSetup()
    {
        body.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY |
                                 RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

        rider.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY |
                                  RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        isControllable = false;

        // Iterating a Transform visits only its direct children, so deeper objects keep their
        // tags.
        foreach (Transform tran in gameObject.transform)
        {
            tran.tag = "Opponent";
        }
        
		// Looks up this bike's texture from the owner's "QuadColour" property, and falls back to
		// the first quad texture when the name is not found.
		Meshes._vehicle.materials[0].mainTexture = MaterlialManager.Instance.GetQuad((string)_myView.owner.customProperties["QuadColour"]);
		_PlayerName.Text = _myView.owner.name;

    }


    /// <summary>
    /// Input, audio and boost run only on the local copy. Any key after a crash resets the game.
    /// </summary>
    private new void Update()
    {
        if (thisPlayer)
        {
            base.Update();

            if (crashed && Input.anyKey)
            {
                MultiplayerGameController.Instance.Reset();
            }
        }

		// The icon follows the bike only once its entry tween has finished, at the body's x scaled
		// by 1.25.
		if(_QuadIcon != null && !_QuadIcon.GetComponent<TweenPosition>().enabled)
		{
			_QuadIcon.transform.localPosition = new Vector3(body.position.x * 1.25f, 0, 0);
		}
    }

    new public void Crashed()
    {
        base.Crashed();
    }

    /// <summary>
    /// Only the rear wheel is frozen. The game controller is then told the race is over.
    /// </summary>
    public void Finished()
    {
        isControllable = false;
        rearWheel.rigidbody.freezeRotation = true;

        MultiplayerGameController.Instance.Finished();
    }

    //CALLED WHEN THE OPJECT IS NETWORKED AND INSTANTIATED
    void OnPhotonInstantiate(PhotonMessageInfo info)
    {

        // Remote senders get their own icon from the game controller, while the local player uses
        // the shared player quad. Start branches on the thisPlayer value set here.
        if (info.sender.isLocal == false)
        {   
            _QuadIcon = MultiplayerGameController.Instance.getQuadIcon(info.sender);
            thisPlayer = false;
            
        }
        else
        {
            _QuadIcon = MultiplayerGameController.Instance._PlayerQuad.gameObject;
            thisPlayer = true;
            Camera.main.GetComponent<CameraController>().ResetCamera(body.transform);
        }

		// The tween runs from the icon's current spot to the bike's scaled x. Update takes over
		// positioning once the tween is disabled.
		TweenPosition tp = _QuadIcon.GetComponent<TweenPosition>();
		tp.from = _QuadIcon.transform.localPosition;
		tp.to = new Vector3(body.position.x * 1.25f, 0, 0);
		tp.ResetToBeginning();
		tp.PlayForward();
    }
		
	// This is where you'll want to serialize any variables
	// that are required to restore the object's state
	// This is called regularly by the network system,
	// synchronising your object over the network
	void OnPhotonSerializeView( PhotonStream stream, PhotonMessageInfo info ) 
	{
	}
}
