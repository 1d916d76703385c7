// Stand-in for the Unity engine (Unity does not run here and no registry serves it): the built-in
// components and UI parts that the game's scripts use, keeping the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    // Falls under gravity, moved once each fixed step.
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public Vector3 centerOfMass;

        // A force over one fixed step; only the push is kept, not the turn it gives.
        public void AddForceAtPosition(Vector3 force, Vector3 position) => velocity += force * (Time.deltaTime / mass);

        internal void Step()
        {
            velocity += Physics.gravity * Time.deltaTime;
            transform.position += velocity * Time.deltaTime;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    // A box of this size centred on its object, turned with it.
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        private Vector3 Extents()
        {
            Quaternion Rot = transform.rotation;
            Vector3 x = Rot * new Vector3(size.x / 2, 0, 0), y = Rot * new Vector3(0, size.y / 2, 0), z = Rot * new Vector3(0, 0, size.z / 2);
            return new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
        }

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 v3Gap = transform.position - other.transform.position, v3Reach = Extents() + other.Extents();
            return Math.Abs(v3Gap.x) < v3Reach.x && Math.Abs(v3Gap.y) < v3Reach.y && Math.Abs(v3Gap.z) < v3Reach.z;
        }
    }

    // No sound is heard here; the source keeps whether it plays.
    public class AudioSource : Behaviour
    {
        public bool loop;
        public bool playOnAwake;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = enabled;

        public void Stop() => isPlaying = false;

        // Enabling a source set to play on awake starts it; disabling one stops it.
        public override bool enabled
        {
            get => base.enabled;
            set
            {
                isPlaying = value && (isPlaying || (!base.enabled && playOnAwake));
                base.enabled = value;
            }
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, int> parameters = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => parameters[name] = value;

        public int GetInteger(string name) => parameters.TryGetValue(name, out int iValue) ? iValue : 0;
    }

    public class MeshRenderer : Behaviour { }

    public class LineRenderer : Behaviour
    {
        public Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    // A perspective camera looking along its forward axis at a screen of pixelWidth by pixelHeight.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        // The live camera tagged MainCamera.
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float fScale = pixelHeight / 2 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) / v.z;
            return new Vector3(pixelWidth / 2 + v.x * fScale, pixelHeight / 2 + v.y * fScale, v.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value = 1;
    }

    // What the host calls when the button is clicked.
    public class Button : Behaviour
    {
        public Action onClick;
    }
}
