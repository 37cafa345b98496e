/*
 * Drives a physics vehicle with a rider. Update turns arrow keys and Space into input flags,
 * engine pitch and a boost countdown. FixedUpdate turns those flags into torques on the wheels and
 * body. The lean methods and Jump are public and change the same flags as the keys. Crashed hands
 * the rider to ragdoll physics and clears isControllable, after which Update zeroes every input
 * flag. frontGround and rearGround are read here but never written by this class.
 */
using UnityEngine;
using System.Collections;

public class Motorcycle_Controller : MonoBehaviour {

   
	/// <summary>
	/// Awake assigns this, so it refers to whichever instance woke last.
	/// </summary>
	public static Motorcycle_Controller Instance;
	//VARIABLES

	public bool			forMobile;
	/// <summary>
	/// Gates all key reading, audio pitch, the boost countdown and every torque in FixedUpdate.
	/// </summary>
	public bool			isControllable = true;	//Is this bike controllable
	public float 		speed = 60;				//Speed of the vehicle.
	/// <summary>
	/// Lean torque scale while grounded; inAirRotationSpeed takes over while inAir is true.
	/// </summary>
	public float 		groundedWeightFactor = 20;

	public float 		inAirRotationSpeed = 10;

	public float 		wheelieStrength = 15;

	protected float 	fixedTime;

	public float 		jumpPower = 1000;

	/// <summary>
	/// crash is set at the start of Crashed and crashed at the end. Only Start clears them.
	/// </summary>
	public bool 		crash;

	public bool 		crashed;

	public bool 		frontGround;

	public bool 		rearGround;

	/// <summary>
	/// onGround and inAir are updated together in FixedUpdate from the two wheel contact flags.
	/// </summary>
	public bool 		onGround;

	public bool			inAir;

	//PUBLIC REFS
	public Animation RiderAnimation;

	public Rigidbody 	body;
	public Rigidbody 	rider;
	public Transform 	riderParent;			//Transform of the rider
	public Transform 	frontWheel;
	public Transform 	rearWheel;
	public ParticleSystem exhaustParticle;		//Particle emission of bikes
	
	//PRIVATE
	protected RaycastHit hit;
	public AudioSource _IdleAudio;
	public AudioSource _SplashAudio;
    /// <summary>
    /// Multiplier on accelerate torque and on the wheel speed caps. A value of 1 means no boost.
    /// </summary>
    protected float _BoostAmount = 1;
	protected float pitch;
	protected bool flip;

	//input
	public bool 		accelerate;
	public bool 		brake;
	public bool 		left;
	public bool 		right;
	/// <summary>
	/// Stays true while a lean is held, and stops the idle LookAround animation from being queued.
	/// </summary>
	public bool			leftORright;

	//Boosting
	protected float _SpeedBoostTimer;

	public VehicleMesh Meshes;

	private void Awake()
	{
		Instance = this;
	}


	/// <summary>
	/// Runs as a coroutine. Each run multiplies speed, inAirRotationSpeed and groundedWeightFactor
	/// by 0.88, so speed 60 becomes 52.8. The scaled speed then caps the angular velocity of both
	/// wheels and of the body.
	/// </summary>
	protected IEnumerator Start()
	{
		//One finger too many
		Input.multiTouchEnabled = true;
		crash = false;
        crashed = false;
		isControllable = true;

		Camera.main.GetComponent<CameraController>().ResetCamera(body.transform);

		//Ignore colisions wiht the player
		Physics.IgnoreCollision (frontWheel.collider, body.collider);
		// Stops the wheels from colliding with the body, and the bike from colliding with the
		// ragdoll or with other bikes. Crashed turns the ragdoll and bike collisions back on.
		Physics.IgnoreCollision (rearWheel.collider, body.collider);
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Motorcycle"), LayerMask.NameToLayer("Ragdoll"), true);
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Motorcycle"), LayerMask.NameToLayer("Motorcycle"), true);
		
		//Tune the vehilce
		speed *= 0.88f;
		inAirRotationSpeed *= 0.88f;
		groundedWeightFactor *= 0.88f;
		frontWheel.rigidbody.maxAngularVelocity = speed;
		rearWheel.rigidbody.maxAngularVelocity = speed;
		body.rigidbody.maxAngularVelocity = speed;
        // Both wheels start with rotation frozen, so they cannot spin until UnFreezeWheels is
        // called.
        frontWheel.rigidbody.freezeRotation = true;
        rearWheel.rigidbody.freezeRotation = true;

        // Reads the shared PlayerMats, so MaterlialManager's Awake must have run first. Any colour
        // set through GiveQuad must also be in place by now to show.
        MaterialSetup(MaterlialManager.Instance._playerMats);
 

        yield return new WaitForSeconds(1);
	}




    protected void Update()
    {


        // Key down and key up toggle each flag, so a flag stays set between frames until the
        // matching release.
        if (isControllable)
        {
            //Is Input controllable.
            //Check keyboard inputs
            //UP ARROW
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                accelerate = true;
            }
            else if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                accelerate = false;
            }
            //DOWN ARROW
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                brake = true;
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                brake = false;
            }
            //LEFT ARROW
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                StartLeft();
            }
            else if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                EndLeft();
            }
            //RIGHT ARROW
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                StartRight();
            }
            else if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                EndRight();
            }
            //SPACE
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Jump();
            }

            //Update Audio
            if (accelerate || brake)
            {
                // Pitch rises with how fast the rear wheel spins. For example, sqrMagnitude 1000
                // with speed 52.8 and deltaTime 0.016 gives about 0.30, so pitch is 1.30. The
                // clamp keeps it between 1 and 1.5.
                pitch = rearWheel.rigidbody.angularVelocity.sqrMagnitude / speed;
                pitch *= Time.deltaTime;
                pitch = Mathf.Clamp(pitch + 1, 1, 1.5f);

                // The engine volume ends at 0.5 in both branches; only the pitch differs.
                _IdleAudio.volume = 0f;
                _IdleAudio.volume = 0.5f;
                _IdleAudio.pitch = pitch;


            }
            else
            {
                // Pitch falls by 2 per second, so it drops from 1.5 to 1 in a quarter second.
                pitch = Mathf.Clamp(pitch - Time.deltaTime * 2, 1, 1.5f);

                _IdleAudio.volume = 0.2f;
                _IdleAudio.volume = 0.5f;
                _IdleAudio.pitch = pitch;
            }


            // The boost counts down only while the bike is controllable. When it reaches zero,
            // BoostOver restores normal speed.
            if (_SpeedBoostTimer > 0)
            {
                _SpeedBoostTimer -= Time.deltaTime;
                if (_SpeedBoostTimer <= 0)
                {
                    BoostOver();
                }
            }
        }
        else
        {
            // Crashed clears isControllable, so the engine is muted here.
            if (crashed)
            {
                // A crash mutes the engine.
                _IdleAudio.volume = 0;
            }
            //Reset the input
            accelerate = false;
            // Clearing the flags here stops FixedUpdate and the exhaust from acting on stale input
            // after control is lost.
            brake = false;
            left = false;
            right = false;
            leftORright = false;
        }

        // Queues the idle look-around whenever no other animation is playing and no lean is held.
        if (!RiderAnimation.isPlaying && !leftORright)
        {
            RiderAnimation.PlayQueued("LookAround");
        }

        //A little bit of effect :)
        if (accelerate)
        {
            exhaustParticle.emissionRate = 20;
        }
        else
        {
            exhaustParticle.emissionRate = 1;
        }

    }

    /// <summary>
    /// Lasts 2 seconds. With boostAmount 1.5 and speed 52.8, the wheel caps rise to 79.2 and the
    /// accelerate torque grows by the same factor. Calling it again restarts the timer.
    /// </summary>
    public void Boost(float boostAmount)
    {
        _SpeedBoostTimer = 2;
        _BoostAmount = boostAmount;
        frontWheel.rigidbody.maxAngularVelocity = speed * _BoostAmount;
        rearWheel.rigidbody.maxAngularVelocity = speed * _BoostAmount;
    }

    /// <summary>
    /// All four wheel meshes take _vehicle[0], so that array must have at least one entry.
    /// </summary>
    protected void MaterialSetup(PlayerMats mats)
    {
        Meshes._vehicle.materials = mats._vehicle;
        Meshes._details.materials = mats._details;
        Meshes._frontLeftWheel.material = mats._vehicle[0];
        Meshes._frontRightWheel.material = mats._vehicle[0];
        Meshes._rearLeftWheel.material = mats._vehicle[0];
        Meshes._rearRightWheel.material = mats._vehicle[0];

        Meshes._leftBoot.material = mats._boots;
        Meshes._rightBoot.material = mats._boots;

        Meshes._body.materials = mats._body;
        Meshes._head.material = mats._head;
        Meshes._helmet.material = mats._helmet;
        Meshes._rightHand.material = mats._gloves;
        Meshes._leftHand.material = mats._gloves;

        Meshes._padKneeLeft.material = mats._pads;
        Meshes._padKneeRight.material = mats._pads;
        Meshes._padElbowLeft.material = mats._pads;
        Meshes._padElbowRight.material = mats._pads;
    }

    /// <summary>
    /// Returns the multiplier and wheel caps to their unboosted values.
    /// </summary>
    protected void BoostOver()
    {
		_BoostAmount = 1;
		frontWheel.rigidbody.maxAngularVelocity = speed ;
		rearWheel.rigidbody.maxAngularVelocity = speed;
	}

	/// <summary>
	/// The early return makes a second call do nothing until Start clears crashed.
	/// </summary>
	public void Crashed()
	{
		if (crashed)
			return;

        // Stopping the animation keeps it from fighting the ragdoll bodies for the rider's bones.
        RiderAnimation.animatePhysics = true;
        RiderAnimation.enabled = false;
        RiderAnimation.Stop();
        
       
	
		crash = true;
		
		// Clearing the target stops the camera from following the bike.
		Camera.main.GetComponent<CameraController> ().target = null;
		brake = accelerate = false;

        // Every rigidbody under the rider becomes dynamic and unconstrained, which turns the rider
        // into a ragdoll.
        Rigidbody[] bodyparts = rider.GetComponentsInChildren<Rigidbody>();

        foreach (Rigidbody r in bodyparts)
        {
            r.isKinematic = false;
            r.constraints = RigidbodyConstraints.None;
        }
        //Add a lvl of momentum to the character
        rider.rigidbody.velocity = body.rigidbody.velocity * 5;
        // Like the linear velocity above, the spin is scaled fivefold from the bike. A bike moving
        // at 4 units per second throws the rider at 20.
        rider.rigidbody.angularVelocity = body.rigidbody.angularVelocity * 5;

        body.constraints = RigidbodyConstraints.None;

        // This undoes the ignore set in Start, so the loose rider can now hit the bike.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Ragdoll"), LayerMask.NameToLayer("Motorcycle"), false);

		// Update now stops reading input and zeroes the flags, and FixedUpdate stops applying
		// torque.
		isControllable = false;
        crashed = true;
        Camera.main.nearClipPlane = 0.1f;

        frontWheel.rigidbody.freezeRotation = true;
        rearWheel.rigidbody.freezeRotation = true;
	}

    /// <summary>
    /// Releases the wheel lock set in Start and in Crashed.
    /// </summary>
    public void UnFreezeWheels()
    {
        frontWheel.rigidbody.freezeRotation = false;
        rearWheel.rigidbody.freezeRotation = false;
    }

	/// <summary>
	/// Left leans back. FixedUpdate turns it into positive z torque on the body.
	/// </summary>
	public void StartLeft()
	{
        RiderAnimation.CrossFade("LeanBackStart");

		left = true;
        leftORright = true;

		// Apply wheelie force if we are on the ground.
		if (frontGround) {
			// The impulse is applied half a unit below the front wheel, along the body's up
			// direction, and only while the front wheel is grounded.
			body.AddForceAtPosition (body.transform.up * wheelieStrength, new Vector3 (frontWheel.position.x, frontWheel.position.y - 0.5f, body.transform.position.z), ForceMode.Impulse);
		}
	}
	
	/// <summary>
	/// Clears leftORright even if right is still held.
	/// </summary>
	public void EndLeft()
	{
        RiderAnimation.CrossFade("LeanBackEnd");
		left = false;
        leftORright = false;

        
    }
	
	public void StartRight()
	{
        RiderAnimation.CrossFade("LeanForwardStart");
		right = true;
        leftORright = true;
    }
	
	public void EndRight()
	{
        RiderAnimation.CrossFade("LeanForwardEnd");
		right = false;
        leftORright = false;
    }
	
	/// <summary>
	/// Each grounded wheel gets its own upward push at its position. With both wheels down the
	/// force doubles, and with one wheel down the body is also tipped.
	/// </summary>
	public void Jump()
	{
        if (rearGround) 
        {
            body.AddForceAtPosition (Vector3.up * jumpPower, rearWheel.position);
        } 
        if (frontGround) 
        {
            body.AddForceAtPosition (Vector3.up * jumpPower, frontWheel.position);
        }
	}

	/// <summary>
	/// Runs only while controllable. Accelerate takes precedence over brake, and left over right.
	/// </summary>
	void FixedUpdate()
	{
        if (isControllable)
        {
            if (accelerate)
            {
                // Negative z torque drives the wheels forward. It scales with _BoostAmount and the
                // fixed step.
                frontWheel.rigidbody.AddTorque(new Vector3(0, 0, -speed * _BoostAmount * Time.fixedDeltaTime), ForceMode.Impulse);
                rearWheel.rigidbody.AddTorque(new Vector3(0, 0, -speed * _BoostAmount * Time.fixedDeltaTime), ForceMode.Impulse);
            }
            else if (brake)
            {
                // Braking uses half the base torque in the opposite direction and ignores any
                // boost.
                frontWheel.rigidbody.AddTorque(new Vector3(0, 0, speed * Time.fixedDeltaTime * 0.5f), ForceMode.Impulse);
                rearWheel.rigidbody.AddTorque(new Vector3(0, 0, speed * Time.fixedDeltaTime * 0.5f), ForceMode.Impulse);
            }

            // The same flag uses inAirRotationSpeed when airborne and groundedWeightFactor on the
            // ground.
            if (left)
            {
                if (inAir)
                {
                    body.AddTorque(new Vector3(0, 0, (inAirRotationSpeed) * Time.fixedDeltaTime), ForceMode.Impulse);
                }
                else
                {
                    body.AddTorque(new Vector3(0, 0, groundedWeightFactor * Time.fixedDeltaTime), ForceMode.Impulse);
                }
            }
            else if (right)
            {
                if (inAir)
                {
                    body.AddTorque(new Vector3(0, 0, (-inAirRotationSpeed) * Time.fixedDeltaTime), ForceMode.Impulse);
                }
                else
                {
                    body.AddTorque(new Vector3(0, 0, -(groundedWeightFactor) * Time.fixedDeltaTime), ForceMode.Impulse);
                }
            }

            // inAir becomes true only when onGround drops from true to false. A bike that starts
            // without contact keeps inAir false until its first landing.
            if (frontGround || rearGround)
            {
                if (!onGround)
                {
                    onGround = true;
                }
                inAir = false;
            }
            else
            {
                if (onGround)
                {
                    onGround = false;
                    inAir = true;
                }
            }
        }
	}

    /// <summary>
    /// The check stops repeated calls from restarting a splash that is still playing.
    /// </summary>
    public void PlaySplash()
    {
        if (!_SplashAudio.isPlaying)
        {
            _SplashAudio.Play();
        }
    }
}
