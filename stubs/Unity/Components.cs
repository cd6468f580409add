// Stand-in for the Unity engine's built-in components. Without physics, rendering or audio they
// keep the values set on them; NavMeshAgent walks straight at its speed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        // The body it last crashed into: the two stay pressed together until they part.
        [System.NonSerialized] internal Rigidbody contact;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public class CapsuleCollider : Collider { }

    public class WheelCollider : Collider
    {
        public float mass = 20f;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;

        public Transform transform { get { return gameObject.transform; } }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(string name) { this.name = name; }

        public Material(Material source) : this(source.name)
        {
            color = source.color;
            foreach (KeyValuePair<string, float> f in source.floats) floats[f.Key] = f.Value;
            foreach (KeyValuePair<string, Vector2> o in source.offsets) offsets[o.Key] = o.Value;
        }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(0, 0); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = { new Material("Default-Material") };
        [System.NonSerialized] bool instanced;

        // As in Unity, reading material(s) gives this renderer its own copies.
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    Material[] own = new Material[sharedMaterials.Length];
                    // Unity names each instanced copy with " (Instance)" after the source's name;
                    // here the copy keeps the same name.
                    for (int i = 0; i < own.Length; i++) own[i] = new Material(sharedMaterials[i]);
                    sharedMaterials = own;
                }
                return sharedMaterials;
            }
        }

        public Material material { get { return materials[0]; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public float emissionRate = 10f;

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rate { get { return new MinMaxCurve(system.emissionRate); } set { system.emissionRate = value.constant; } }
        }

        public EmissionModule emission { get { return new EmissionModule { system = this }; } }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Empty body: this stub holds no particles, so there is nothing to remove.
        /// </summary>
        public void Clear() { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        public bool isPlaying;
        public AudioClip lastPlayed;

        public void Play()
        {
            isPlaying = true;
            lastPlayed = clip;
        }

        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip oneShot) { lastPlayed = oneShot; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is stored here; Unity warns when the controller has no such parameter.
        /// </summary>
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && !go.destroyed)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled) return camera;
                    }
                return null;
            }
        }
    }

    // Unity 5.4 kept NavMeshAgent in UnityEngine. No navigation mesh here: the way is straight.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance = 0.1f;
        public bool updateRotation = true;
        public bool updatePosition = true;
        public Vector3 destination;
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            // Only enabled is checked here; Unity also refuses an agent that has not been placed
            // on a NavMesh.
            if (!enabled) throw new System.InvalidOperationException("\"SetDestination\" can only be called on an active agent.");
            destination = target;
            hasPath = true;
            return true;
        }

        public Vector3 desiredVelocity
        {
            get
            {
                if (!hasPath || !enabled) return Vector3.zero;
                Vector3 toTarget = destination - transform.position;
                toTarget.y = 0f;
                return toTarget.magnitude <= stoppingDistance ? Vector3.zero : toTarget.normalized * speed;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }
}
