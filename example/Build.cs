// Helpers for the scene builders: they make objects and components as the engine's editor would.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Build
{
    /// <summary>
    /// The parent is set with worldPositionStays false and x, y are then written as the local
    /// position, so they are offsets from the parent, or world coordinates when parent is null; z
    /// is always 0.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Runs set on the new component right after AddComponent and returns that same component, so
    /// one call both adds and configures it; with no set the component keeps its defaults.
    /// </summary>
    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// Tagged and Inactive both return the object itself, so they can chain after Make.
    /// </summary>
    public static GameObject Tagged(this GameObject go, string tag) { go.tag = tag; return go; }

    public static GameObject Inactive(this GameObject go) { go.SetActive(false); return go; }

    /// <summary>
    /// The Text is filled first; a TranslatableText is added beside it only when a key is given, so
    /// a null key leaves a fixed text.
    /// </summary>
    public static Text Label(Transform parent, string name, string text, string translationKey = null)
    {
        GameObject go = Make(name, parent);
        Text t = go.Add<Text>(x => x.text = text);
        if (translationKey != null) go.Add<TranslatableText>(x => x.translationKey = translationKey);
        return t;
    }

    /// <summary>
    /// A null onClick gives a button with no listener, for callers that wire their own handler
    /// after adding more components.
    /// </summary>
    public static Button Click(Transform parent, string name, UnityAction onClick)
    {
        GameObject go = Make(name, parent);
        Button b = go.Add<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>A canvas that animates in and out through its own AnimatedEntry.</summary>
    public static GameObject Canvas(string name, Transform parent, bool active = false)
    {
        GameObject go = Make(name, parent);
        go.Add<Canvas>();
        // The entry is made first because the AnimatedCanvas list holds this very entry; the
        // active state is set only after all three components exist.
        AnimatedEntry entry = go.Add<AnimatedEntry>(e => e.effectTime = 0.25f);
        go.Add<AnimatedCanvas>(a => a.animatedEntries = new System.Collections.Generic.List<AnimatedEntry> { entry });
        go.SetActive(active);
        return go;
    }

    public static BoxCollider2D Box(this GameObject go, float w, float h, bool trigger = false)
    {
        return go.Add<BoxCollider2D>(c => { c.size = new Vector2(w, h); c.isTrigger = trigger; });
    }

    /// <summary>
    /// Returns the AudioSource, not the tempo component, so callers can set playback options such
    /// as playOnAwake on it.
    /// </summary>
    public static AudioSource Music(GameObject go, float bpm)
    {
        AudioSource audio = go.Add<AudioSource>();
        go.Add<SonicBloom.Koreo.KoreographyTempo>(t => t.beatsPerMinute = bpm);
        return audio;
    }
}
