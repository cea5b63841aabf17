// A run of the game: a new player process (statics as at launch, the engine reset) that opens a scene.
// Program starts one; the tests start one each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Session
{
    public static bool Echo;
    /// <summary>Every printed event of this run: (kind, text).</summary>
    public static readonly List<(string kind, string text)> Log = new List<(string, string)>();

    public static void Boot(string scene, bool desktop = false)
    {
        ResetStatics(typeof(MASTERSCRIPT).Assembly);
        Engine.Reset();
        Log.Clear();
        Engine.Output = (kind, text) =>
        {
            Log.Add((kind, text));
            if (Echo) Console.WriteLine($"[{Time.time,7:F2}] {kind}: {text}");
        };
        Scenes.Desktop = desktop;
        Engine.BuildOrder = Scenes.Order;
        Engine.SceneBuilder = Scenes.Build;
        Engine.LoadScene(scene);
    }

    /// <summary>Each static field's value at launch: read once, which runs the type's initializer.</summary>
    static readonly Dictionary<FieldInfo, object> atLaunch = new Dictionary<FieldInfo, object>();

    /// <summary>The game's static fields as a fresh launch has them (a type initializer cannot be run twice,
    /// so the launch values are kept and copied back).</summary>
    static void ResetStatics(Assembly game)
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (var type in game.GetTypes())
        {
            if (type.IsGenericTypeDefinition) continue;
            foreach (var f in type.GetFields(flags))
            {
                if (f.IsLiteral || f.IsInitOnly) continue;
                if (!atLaunch.TryGetValue(f, out object value)) atLaunch[f] = value = Copy(f.GetValue(null));
                f.SetValue(null, Copy(value));
            }
        }
    }

    /// <summary>Arrays and lists are copied, so one run cannot change what the next one starts with.</summary>
    static object Copy(object value)
    {
        if (value is Array a) return a.Clone();
        if (!(value is IList list)) return value;
        var copy = (IList)Activator.CreateInstance(value.GetType());
        foreach (var x in list) copy.Add(x);
        return copy;
    }
}
