// Stand-in for the Unity engine's built-in components: AudioSource, LineRenderer, BoxCollider,
// Animator (with its state's StateMachineBehaviours), Camera and UI.Text. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>No sound device: playing only marks the source as playing.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[0];

        public float startWidth = 1f, endWidth = 1f;
        public bool useWorldSpace = true;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPositions(Vector3[] newPositions)
        {
            Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length));
        }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual bool Overlaps(Collider other) { return false; }
    }

    /// <summary>A world-axis box around the transform; rotation is ignored.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override bool Overlaps(Collider other)
        {
            if (!(other is BoxCollider box))
                return false;
            Vector3 a = transform.position + center, b = box.transform.position + box.center;
            return Math.Abs(a.x - b.x) * 2 < size.x + box.size.x
                && Math.Abs(a.y - b.y) * 2 < size.y + box.size.y
                && Math.Abs(a.z - b.z) * 2 < size.z + box.size.z;
        }
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>
    /// A controller with one animated state: when a bool parameter turns true, the state is
    /// entered on the next frame and its behaviours are told.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>The animated state's behaviours, as the controller asset would hold them.</summary>
        public List<StateMachineBehaviour> stateBehaviours = new List<StateMachineBehaviour>();
        [NonSerialized] Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        int enterOnFrame = -1;

        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name))
                enterOnFrame = Time.frameCount + 1;
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out bool value) && value;
        }

        internal void Step()
        {
            if (enterOnFrame < 0 || Time.frameCount < enterOnFrame || !enabled)
                return;
            enterOnFrame = -1;
            foreach (StateMachineBehaviour behaviour in stateBehaviours)
                behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }
    }

    /// <summary>A pinhole camera; fieldOfView is vertical, in degrees.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public int pixelWidth { get; set; } = 720;

        public int pixelHeight { get; set; } = 1280;

        /// <summary>The active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Scene())
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && camera != null && camera.enabled)
                        return camera;
                }
                return null;
            }
        }

        /// <summary>Pixels from the bottom left; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = pixelHeight / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            return new Vector3(pixelWidth / 2f + local.x * focal / local.z, pixelHeight / 2f + local.y * focal / local.z, local.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
