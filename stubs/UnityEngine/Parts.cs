// Stand-in for the Unity engine's physics, rendering, sound and camera components, not the engine
// itself: plain fields that the game's scripts set and read, with no simulation, drawing or sound.
// See shared/DESIGN.md.
namespace UnityEngine
{
    public enum RigidbodyConstraints { None, FreezeAll }

    /// <summary>Keeps the velocity and the forces it is given; no physics runs.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, force, torque;
        public bool useGravity, isKinematic;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 f) => force += f;
        public void AddTorque(Vector3 t) => torque += t;
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) =>
            force += (transform.position - explosionPosition).normalized * explosionForce;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    /// <summary>A contact, as the host delivers it.</summary>
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public void SetTexture(string name, Texture value) => mainTexture = value;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>A fixed plain mapping: 100 pixels to a unit, the depth kept.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x / 100f, position.y / 100f, position.z);
    }
}
