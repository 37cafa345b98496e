/*
 * Fills Resources.Registered with what Resources.Load looks up by path: blank art, a GUI skin, the
 * star effect, twenty Forest levels and two bike prefabs. Each prefab comes from Engine.Prefab
 * with a callback that builds it from the helpers in Build. The layer numbers are set first
 * because Body and Bike look them up by name. Level lays every course out along the x axis with
 * triggers, props and animated parts. Bike builds one rig and adds the networking pieces only for
 * the multiplayer variant.
 */
using UnityEngine;
using static Build;

/// <summary>The prefabs and art that Resources.Load finds: the levels, the two bikes, the star effect, blank art.</summary>
static class Prefabs
{
    public static void Register()
    {
        // These are set before any bike callback is handed to Engine.Prefab, because Body and the
        // body trigger read Engine.Layers by these names.
        Engine.Layers["Motorcycle"] = 8;
        Engine.Layers["Ragdoll"] = 9;
        foreach (string art in new[] { "GradStripe", "moreGames", "overlay", "miniLogo_Sprite", "Playstore_ico", "Winstore_ico", "Appstore_ico", "Amazon_ico", "Getit_ico" })
            Resources.Registered[art] = Art(art);
        Resources.Registered["GradientStyle"] = new GUISkin { name = "GradientStyle" };
        // One effect object is made here and passed to every level, so all stars in all levels
        // share it.
        GameObject effect = Engine.Prefab("StarEffect", g => g.AddComponent<ParticleSystem>());
        Resources.Registered["StarEffect"] = effect;
        for (int i = 1; i <= 20; i++)
        {
            // The copy gives each lambda its own number. Capturing i directly would share one
            // variable across all twenty callbacks.
            int level = i;
            // The keys run from Forest/Level1 to Forest/Level20, matching the path
            // MenuManager.Load builds from _Zone "Forest" and the level number.
            Resources.Registered["Forest/Level" + i] = Engine.Prefab("Level" + i, g => Level(g, level, effect));
        }
        // MenuManager.Load instantiates this key for single player and names the copy Motorcycle.
        Resources.Registered["Motorcycle"] = Engine.Prefab("Motorcycle", g => Bike(g, false));
        // This is the same rig as Motorcycle, built with multi set to true.
        Resources.Registered["MulitplayerQuad"] = Engine.Prefab("MulitplayerQuad", g => Bike(g, true));
    }

    static GameObject Trigger(string name, GameObject level, float x, string tag = "Untagged")
    {
        // A trigger sits on the ground line (y 0) at the given x, with a trigger BoxCollider.
        GameObject g = Obj(name, level, x, 0, tag);
        Box<BoxCollider>(g, true);
        return g;
    }

    /// <summary>
    /// Lays out one course along x: start at 0, checkpoints at 40, 80 and 120, stars at 30 and 90,
    /// and the Finish-tagged trigger at 150. The number argument only changes the tutorial text ID.
    /// </summary>
    static void Level(GameObject level, int number, GameObject effect)
    {
        // MenuManager spawns the bike here when no checkpoint is saved for the level.
        Obj("StartPosition", level, 0, 1).AddComponent<StartController>();
        // MenuManager finds this child by the name CameraSpline and hands its Spline to the
        // camera, so the name must stay.
        Scenes.Spline("CameraSpline", level);
        Box<BoxCollider>(Obj("Ground", level, 0, -1));
        foreach (string checkpoint in new[] { "CheckpointA", "CheckpointB", "CheckpointC" })
        {
            // Index 10 is the letter after "Checkpoint". A, B and C give 1, 2 and 3, so the
            // checkpoints land at x 40, 80 and 120.
            GameObject c = Trigger(checkpoint, level, 40 * (checkpoint[10] - 'A' + 1));
            Obj("GreenLight", c, 0, 5);
            // MenuManager stores a checkpoint under its object name (CheckpointA and so on) and
            // looks it up by that name on reload.
            Obj("RespawnLocation", c, 0, 1);
            c.AddComponent<CheckPointController>();
        }
        Trigger("Star1", level, 30).AddComponent<StarController>()._Effect = effect;
        Trigger("Star2", level, 90).AddComponent<StarController>()._Effect = effect;
        // The finish carries only its tag and trigger, with no component of its own.
        Trigger("Finish", level, 150, "Finish");
        Trigger("Booster", level, 20).AddComponent<Booster>();
        Trigger("Fan", level, 60).AddComponent<FanController>();

        GameObject activate = Trigger("ActivateOnTrigger", level, 10);
        activate.AddComponent<ActivateOnTrigger>();
        // Bridge and Sign are children of the trigger object, not of the level.
        Obj("Bridge", activate);
        Obj("Sign", activate);
        GameObject crates = Trigger("RigidbodyMoveOnTrigger", level, 50);
        RigidbodyMoveOnTrigger move = crates.AddComponent<RigidbodyMoveOnTrigger>();
        // The crates hang under the level, not under the trigger, and both sit at (55, 5) as
        // kinematic bodies.
        move._ObjectsToEnable = new[] { Crate("Crate1", level), Crate("Crate2", level) };
        GameObject log = Obj("Log", level, 70, 2);
        log.AddComponent<Rigidbody>();
        log.AddComponent<ResetDynamicObject>();
        GameObject swing = Obj("SwingBridge", level, 100);
        // The swing bridge starts with an angular velocity on all three axes. RestrainRigidbody
        // gets the axis mask (1, 0, 1).
        swing.AddComponent<Rigidbody>().angularVelocity = new Vector3(1, 2, 3);
        swing.AddComponent<RestrainRigidbody>()._Axis = new Vector3(1, 0, 1);
        GameObject barrel = Obj("Barrel", level, 110);
        Box<BoxCollider>(barrel);
        barrel.AddComponent<AudioSource>();
        // The barrel gets its own AudioSource next to the two half-second clips that
        // PlaySoundOnCollision can play.
        barrel.AddComponent<PlaySoundOnCollision>()._AudioToPlay = new[] { new AudioClip { name = "Clunk", length = 0.5f }, new AudioClip { name = "Thud", length = 0.5f } };
        // Anim returns the Animation, and its gameObject is the Windmill, so AnimationDelay sits
        // beside the Spin clip with a delay of 2.
        Anim(Obj("Windmill", level, 120), "Spin").gameObject.AddComponent<AnimationDelay>()._Delay = 2;
        GameObject door = Obj("Door", level, 130);
        Anim(door, "Open");
        AnimationMod mod = door.AddComponent<AnimationMod>();
        // _ClipName has to match a clip that Anim added just above, here Open.
        mod._ClipName = "Open";
        mod._Reverse = true;
        mod._Delay = 1;
        mod._Speed = 2;
        GameObject gate = Obj("Gate", level, 140);
        Anim(gate, "Close");
        // As with the door, the reverser's clip name matches the Close clip added just before.
        gate.AddComponent<AnimationReverser>()._ClipName = "Close";
        // The text ID carries the level number, for example Tutorial7 for Level7.
        Trigger("TutorialText", level, 5).AddComponent<TutorialText>().TextID = "Tutorial" + number;
    }

    static Rigidbody Crate(string name, GameObject level)
    {
        Rigidbody r = Obj(name, level, 55, 5).AddComponent<Rigidbody>();
        // Kinematic bodies ignore forces, so the crates stay at (55, 5) until something changes
        // this flag.
        r.isKinematic = true;
        return r;
    }

    static Rigidbody Body(string name, GameObject parent, float x, float y, string layer, string tag = "Untagged")
    {
        GameObject g = Obj(name, parent, x, y, tag);
        // This throws if the layer name was never registered in Register.
        g.layer = Engine.Layers[layer];
        Box<BoxCollider>(g);
        return g.AddComponent<Rigidbody>();
    }

    /// <summary>The single-player Motorcycle and the MulitplayerQuad: the same bike, another controller.</summary>
    static void Bike(GameObject root, bool multi)
    {
        // The multiplayer controller is held in a Motorcycle_Controller variable, so the shared
        // wiring below serves both bikes. It is cast back further down.
        Motorcycle_Controller bike = multi ? root.AddComponent<Motorcycle_controlor_Multiplayer>() : root.AddComponent<Motorcycle_Controller>();
        bike.body = Body("Body", root, 0, 1, "Motorcycle", "Player");
        bike.frontWheel = Body("FrontWheel", root, 1, 0.5f, "Motorcycle").transform;
        bike.rearWheel = Body("RearWheel", root, -1, 0.5f, "Motorcycle").transform;
        foreach (Transform wheel in new[] { bike.frontWheel, bike.rearWheel })
        {
            SendCollisionToParent contact = wheel.gameObject.AddComponent<SendCollisionToParent>();
            // Only the front wheel's contact has isFront true, and both point back to the same
            // controller.
            contact.isFront = wheel == bike.frontWheel;
            contact.bike = bike;
        }
        bike.rider = Body("Rider", root, 0, 2, "Ragdoll");
        // The rider starts kinematic, like each limb below, so none of them fall under physics
        // while riding.
        bike.rider.isKinematic = true;
        bike.riderParent = bike.rider.transform;
        foreach (string part in new[] { "Head", "LeftArm", "RightArm", "Legs" })
        {
            // Each limb is a child of Rider at local (0, 0.5), on the Ragdoll layer, with X and Y
            // rotation frozen.
            Rigidbody r = Body(part, bike.rider.gameObject, 0, 0.5f, "Ragdoll");
            r.isKinematic = true;
            r.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        }
        bike.RiderAnimation = Anim(bike.rider.gameObject, "LookAround", "LeanBackStart", "LeanBackEnd", "LeanForwardStart", "LeanForwardEnd");
        bike.exhaustParticle = Add<ParticleSystem>("Exhaust", root);
        bike._IdleAudio = Sound("IdleAudio", root);
        bike._SplashAudio = Sound("SplashAudio", root, 2);
        GameObject meshes = Obj("Meshes", root);
        bike.Meshes = new VehicleMesh();
        // Each public field of VehicleMesh gets its own MeshRenderer on the one Meshes object.
        // Every material is named after its slot, so Show lists them by slot.
        foreach (System.Reflection.FieldInfo slot in typeof(VehicleMesh).GetFields())
        {
            MeshRenderer renderer = meshes.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material(slot.Name);
            slot.SetValue(bike.Meshes, renderer);
        }

        // The body trigger is a child of Body on the Motorcycle layer. Its name and component
        // differ between the two bikes.
        GameObject trigger = Obj(multi ? "MultiPlayerBodyTriger" : "BodyTrigger", bike.body.gameObject);
        trigger.layer = Engine.Layers["Motorcycle"];
        Box<BoxCollider>(trigger, true);
        if (!multi)
        {
            trigger.AddComponent<BodyTrigger>();
            // Single player ends here. Everything after this point is for the multiplayer bike
            // only.
            return;
        }
        Motorcycle_controlor_Multiplayer quad = (Motorcycle_controlor_Multiplayer)bike;
        trigger.AddComponent<MultiPlayerBodyTriger>()._player = quad;
        quad._myView = root.AddComponent<PhotonView>();
        quad._PlayerName = Add<EasyFontTextMesh>("NameTag", root);
        // There are four colliders: the body, both wheels and the body trigger, and every one
        // starts disabled.
        quad.coliders = new Collider[] { bike.body.collider, bike.frontWheel.collider, bike.rearWheel.collider, trigger.GetComponent<Collider>() };
        foreach (Collider c in quad.coliders) c.enabled = false;
    }
}
