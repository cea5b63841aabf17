// A run of the game: a new player process (statics as at launch, the engine reset) that opens a scene.
// Program starts one; the tests start one each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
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

    static Dictionary<FieldInfo, object> launch;

    /// <summary>The game's static fields as a fresh launch has them: the values their initializers gave,
    /// recorded at the first boot (.NET runs a class constructor only once, so it cannot be run again).</summary>
    static void ResetStatics(Assembly game)
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        if (launch == null)
        {
            launch = new Dictionary<FieldInfo, object>();
            foreach (var type in game.GetTypes())
            {
                if (type.IsGenericTypeDefinition) continue;
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var f in type.GetFields(flags))
                    if (!f.IsLiteral && !f.IsInitOnly) launch[f] = f.GetValue(null);
            }
        }
        foreach (var p in launch) p.Key.SetValue(null, Fresh(p.Value));
    }

    /// <summary>A new copy of a recorded array or list, so what one run puts in it does not reach the next.</summary>
    static object Fresh(object v) =>
        v is Array a ? a.Clone() : v is string || !(v is IEnumerable) ? v : Activator.CreateInstance(v.GetType(), v);
}
