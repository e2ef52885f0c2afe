// Stand-in for Unity's data-holding components and assets: Animator (which also keeps its pose), AudioSource, Light,
// Canvas, TextMesh, Renderer, AudioClip, Sprite, Texture2D, and the script attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<Transform, Quaternion> pose = new Dictionary<Transform, Quaternion>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
        public void SetTrigger(string name) { bools[name] = true; }

        void Start()
        {
            foreach (Transform t in GetComponentsInChildren<Transform>())
                if (t != transform) pose[t] = t.localRotation;
        }

        // As a playing animation does each frame, the transforms under it take their pose again.
        internal void WritePose()
        {
            foreach (KeyValuePair<Transform, Quaternion> bone in pose)
                if (bone.Key) bone.Key.localRotation = bone.Value;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        // There is no sound device here, so a clip played at a point is not heard.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Renderer : Component { }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class ExecuteInEditMode : Attribute { }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
