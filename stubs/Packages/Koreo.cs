// Stand-in for the Koreographer music-event package: the scene marks a music source with a tempo
// (KoreographyTempo); while that source plays, the event is raised once a beat to every callback
// registered for it. Callbacks of destroyed objects are dropped.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SonicBloom.Koreo
{
    public class KoreographyEvent
    {
        public int StartSample;
    }

    public delegate void KoreographyEventCallback(KoreographyEvent koreoEvent);

    public class Koreographer
    {
        public static Koreographer Instance { get; private set; } = new Koreographer();
        readonly Dictionary<string, List<KoreographyEventCallback>> callbacks = new Dictionary<string, List<KoreographyEventCallback>>();

        internal static void Reset() { Instance = new Koreographer(); }

        public void RegisterForEvents(string eventID, KoreographyEventCallback callback)
        {
            if (!callbacks.TryGetValue(eventID, out var list)) callbacks[eventID] = list = new List<KoreographyEventCallback>();
            list.Add(callback);
        }

        internal void Raise(string eventID, int beat)
        {
            if (!callbacks.TryGetValue(eventID, out var list)) return;
            list.RemoveAll(c => c.Target is Object o && !o);
            foreach (KoreographyEventCallback callback in list.ToList()) EngineLoop.Guard(() => callback(new KoreographyEvent { StartSample = beat }));
        }
    }

    /// <summary>Marks the AudioSource on its object as music with a beat.</summary>
    public class KoreographyTempo : MonoBehaviour
    {
        public float beatsPerMinute = 120f;
        public string eventID = "squareBeat";
        float sinceBeat;
        int beats;

        void Update()
        {
            if (!GetComponent<AudioSource>().isPlaying) return;
            sinceBeat += Time.deltaTime;
            float period = 60f / beatsPerMinute;
            while (sinceBeat >= period)
            {
                sinceBeat -= period;
                Koreographer.Instance.Raise(eventID, ++beats);
            }
        }
    }
}
