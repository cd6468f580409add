// Stand-in for the Unity engine: what the host program (the player, in Unity) does. It registers the
// scenes and assets it builds in code, runs the frames, holds keys, tilts the phone and reports the
// collisions a physics engine would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        // A scene Application.LoadLevel can load by name; the build order gives Application.loadedLevel.
        public static void AddScene(string name, Action build)
        {
            if (!Engine.scenes.ContainsKey(name)) Engine.sceneOrder.Add(name);
            Engine.scenes[name] = build;
        }

        // Builds objects the way a loaded scene comes up: no message before the build ends, then
        // Awake and OnEnable for every active object, Start before the first Update.
        public static void Build(Action build) { Engine.Build(build); }

        // Makes an object (and its children) an asset, a prefab: outside every scene, never woken.
        public static T Prefab<T>(T asset) where T : Object
        {
            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go != null) Engine.MarkAsset(go, true);
            return asset;
        }

        // An asset Resources.Load finds by its path.
        public static void AddResource(string path, Object asset) { Engine.resources[path] = Prefab(asset); }

        public static void LoadScene(string name)
        {
            Application.LoadLevel(name);
            Frame();
        }

        public static void Frame() { Engine.Frame(FrameTime); }

        /// <summary>
        /// Time moves in fixed 0.02 s frames here, not real time as in Unity: Run(1) runs 50
        /// frames, and Run(0.01) runs none.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0; frames--) Frame();
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) Input.held.Add(key);
            else Input.held.Remove(key);
        }

        public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0f, -1f); }

        // The physics engine's report that a and b collided at that speed: each gets OnCollisionEnter
        // with the point where it was struck, and the crash leaves both at rest, pressed together.
        public static void Collide(GameObject a, GameObject b, float speed)
        {
            // Unity's physics takes the contact from the colliders. Here it lies on the line
            // between the centres, no more than 2.3 from each.
            Vector3 between = b.transform.position - a.transform.position;
            Vector3 direction = between == Vector3.zero ? Vector3.forward : between.normalized;
            float reach = Mathf.Min(between.magnitude * 0.5f, 2.3f);
            Report(a, b, direction * speed, a.transform.position + direction * reach);
            Report(b, a, direction * -speed, b.transform.position - direction * reach);
        }

        static void Report(GameObject self, GameObject other, Vector3 relativeVelocity, Vector3 contact)
        {
            Rigidbody body = self.GetComponent<Rigidbody>();
            if (body != null && !body.isKinematic)
            {
                body.velocity = Vector3.zero;
                body.contact = other.GetComponent<Rigidbody>();
            }
            Collision collision = new Collision { gameObject = other, relativeVelocity = relativeVelocity, contacts = new[] { new ContactPoint { point = contact } } };
            foreach (Component c in self.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.Call(mb, "OnCollisionEnter", collision, true);
        }

        // Every object of the running game, in the order they came.
        public static IList<GameObject> Objects { get { return Engine.objects.ToArray(); } }

        // Exceptions the game's messages threw (Unity logs them and goes on).
        public static IList<Exception> Errors { get { return Engine.errors; } }

        // Ends the running game: every object destroyed, time and input back to the start, and
        // PlayerPrefs read again from its file, as when the player starts the game anew.
        public static void Reset() { Engine.Reset(); }
    }
}
