using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh engine run. Root objects are built inactive, as a scene being loaded,
/// and woken with SetActive(true) once their fields are set; frames are stepped 0.02 s at a time.
/// </summary>
public abstract class SceneTest
{
    protected static readonly List<string> Errors = new();

    static SceneTest() => Application.logMessageReceived += (message, _, type) =>
    {
        if (type != LogType.Log) Errors.Add(message);
    };

    protected SceneTest()
    {
        Engine.Start();
        Errors.Clear();
    }

    protected static GameObject Obj(string name = "o", Transform parent = null)
    {
        var gameObject = new GameObject(name);
        if (parent == null) gameObject.SetActive(false);
        else gameObject.transform.SetParent(parent, false);
        return gameObject;
    }

    /// <summary>Reads a field or property by name, private ones too, as the inspector shows it.</summary>
    protected static T Get<T>(object target, string member)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        var type = target.GetType();
        return (T)(type.GetField(member, flags)?.GetValue(target) ?? type.GetProperty(member, flags).GetValue(target));
    }

    /// <summary>A curve through time, value pairs, with flat tangents.</summary>
    protected static AnimationCurve Curve(params float[] pairs)
    {
        var keys = new Keyframe[pairs.Length / 2];
        for (var i = 0; i < keys.Length; i++) keys[i] = new Keyframe(pairs[2 * i], pairs[2 * i + 1]);
        return new AnimationCurve(keys);
    }

    protected static void Frames(float seconds) => Engine.Step(0.02f, (int)Math.Round(seconds / 0.02f));
}
