// Stand-in for Unity's physics API: rigidbody velocities changed by forces (no integration, no
// collision detection: the host reports contacts), colliders, ignored pairs and layers.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        Vector3 angular;
        public float maxAngularVelocity = 7;
        public RigidbodyConstraints constraints;
        public bool freezeRotation;
        public bool isKinematic;

        public Vector3 angularVelocity
        {
            get { return angular; }
            set { angular = value.magnitude > maxAngularVelocity ? value.normalized * maxAngularVelocity : value; }
        }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        Vector3 Change(Vector3 v, ForceMode mode, int frozen)
        {
            // Velocity changes at once and neither mass nor inertia is used, so Force adds the
            // value times fixedDeltaTime and Impulse adds the value itself. Unity instead divides
            // force by mass and torque by inertia, and applies them at the next physics step.
            if (mode == ForceMode.Force) v = v * Time.fixedDeltaTime;
            int c = (int)constraints;
            return new Vector3((c & frozen) != 0 ? 0 : v.x, (c & frozen * 2) != 0 ? 0 : v.y, (c & frozen * 4) != 0 ? 0 : v.z);
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += Change(force, mode, (int)RigidbodyConstraints.FreezePositionX);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic && !freezeRotation) angularVelocity += Change(torque, mode, (int)RigidbodyConstraints.FreezeRotationX);
        }

        public void AddForceAtPosition(Vector3 force, Vector3 at, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(at - position, force), mode);
        }
    }

    public struct RaycastHit { }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Collision { }

    public static class Physics
    {
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            Engine.ignored.RemoveAll(p => (p[0] == a && p[1] == b) || (p[0] == b && p[1] == a));
            if (ignore) Engine.ignored.Add(new[] { a, b });
        }

        public static void IgnoreLayerCollision(int a, int b, bool ignore = true)
        {
            if (ignore) Engine.ignoredLayers.Add(Engine.LayerPair(a, b));
            else Engine.ignoredLayers.Remove(Engine.LayerPair(a, b));
        }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string name) { return Engine.Layers.TryGetValue(name, out int l) ? l : -1; }
    }
}
