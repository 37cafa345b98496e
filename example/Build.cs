/*
 * Creates GameObjects in code and attaches components with their fields already set, so the Scenes
 * and Prefabs builders can lay out menus, levels and bikes. Obj is the base step: Add, Label,
 * Panel, Tween and Sound all go through it, so each component they return sits on its own new,
 * named object under the given parent. Anim and Box instead add to an object the caller already
 * has. Set writes a field by name through reflection, including non-public ones.
 */
using System.Reflection;
using UnityEngine;

/// <summary>What a scene or prefab file would hold: named objects, components and their fields.</summary>
static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        // The parent is assigned before localPosition, so x and y are measured from the parent;
        // with no parent they are world coordinates.
        if (parent != null) g.transform.parent = parent.transform;
        // Objects built here always lie at z 0.
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    public static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        // Each call makes a fresh object named after the component's role, for example
        // Add<UILabel>("TipLabel", tips) gives a TipLabel child of Tips.
        return Obj(name, parent).AddComponent<T>();
    }

    public static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel l = Add<UILabel>(name, parent);
        l.text = text;
        return l;
    }

    /// <summary>A child of the GUI root: every one but Camera has a UIWidget.</summary>
    public static GameObject Panel(string name, GameObject gui, bool active = true)
    {
        GameObject g = Obj(name, gui);
        g.AddComponent<UIWidget>();
        g.SetActive(active);
        return g;
    }

    public static T Tween<T>(string name, GameObject parent) where T : UITweener, new()
    {
        T t = Add<T>(name, parent);
        // Tweens are built switched off and stay still until other code enables them.
        t.enabled = false;
        return t;
    }

    public static Texture Art(string name) { return new Texture { name = name }; }

    public static AudioSource Sound(string name, GameObject parent, float length = 1)
    {
        AudioSource a = Add<AudioSource>(name, parent);
        // The clip is named after its source with "Clip" appended, so Sound("IdleAudio", root)
        // gets a clip called IdleAudioClip.
        a.clip = new AudioClip { name = name + "Clip", length = length };
        return a;
    }

    public static Animation Anim(GameObject g, params string[] clips)
    {
        Animation a = g.AddComponent<Animation>();
        // Each clip has length 1 and is stored under its own name, so later lookups by clip name
        // find it.
        foreach (string c in clips) a.AddClip(new AnimationClip { name = c, length = 1 }, c);
        return a;
    }

    public static T Box<T>(GameObject g, bool trigger = false) where T : Collider, new()
    {
        T c = g.AddComponent<T>();
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>A private [SerializeField], set as the scene would set it.</summary>
    public static void Set(object target, string field, object value)
    {
        // Only instance fields declared on the target's runtime type are found. An unknown name
        // gives null from GetField, and the call then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
