// Stand-in for the Unity engine's renderers, Animator, AudioSource, ParticleSystem and Camera.
// Nothing is drawn or heard: each keeps the state the scripts set, so the host can show it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        [NonSerialized] Material ownMaterial;
        public Material sharedMaterial;

        /// <summary>Reading it gives the renderer its own copy, as in the engine.</summary>
        public Material material
        {
            get
            {
                // The copy keeps the shared material's name unchanged, while Unity's instance copy
                // gets " (Instance)" added to the name.
                if (ownMaterial == null) ownMaterial = new Material { name = sharedMaterial?.name, color = sharedMaterial?.color ?? Color.white };
                return ownMaterial;
            }
            set { sharedMaterial = value; ownMaterial = null; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1, endWidth = 1;
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        /// <summary>Length in seconds of each state; the scene sets those that the scripts wait for.</summary>
        public float defaultStateLength = 1f;
        public List<string> stateNames = new List<string>();
        public List<float> stateLengths = new List<float>();
        public string currentState = "";
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
        /// <summary>
        /// Unity's SetBool only sets the parameter, and states change through the controller's
        /// transitions. Here the state is named from the parameter, so SetBool("Open", true) gives
        /// "OpenOn".
        /// </summary>
        public void SetBool(string parameter, bool value) { bools[parameter] = value; currentState = parameter + (value ? "On" : "Off"); }
        public bool GetBool(string parameter) { return bools.TryGetValue(parameter, out bool v) && v; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            int i = stateNames.IndexOf(currentState);
            return new AnimatorStateInfo { length = i >= 0 ? stateLengths[i] : defaultStateLength };
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float pitch = 1f;
        /// <summary>Plays when its object becomes active; deactivation stops it.</summary>
        public bool playOnAwake;
        public bool isPlaying { get; private set; }
        public int timesPlayed;
        public void Play() { isPlaying = true; timesPlayed++; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 10f;
        public Color backgroundColor = Color.black;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                if (cached == null || !cached.gameObject.activeInHierarchy || cached.tag != "MainCamera")
                    cached = GameObject.AllActive().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
                return cached;
            }
        }
        static Camera cached;
    }
}
