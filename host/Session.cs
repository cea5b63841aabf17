// A run of the game: a new player process (statics as at launch, the engine reset) that opens a scene.
// Program starts one; the tests start one each.
using System;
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

    /// <summary>The game's static fields as a fresh launch has them.</summary>
    static void ResetStatics(Assembly game)
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (var type in game.GetTypes())
        {
            if (type.IsGenericTypeDefinition) continue;
            foreach (var f in type.GetFields(flags))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            type.TypeInitializer?.Invoke(null, null);
        }
    }
}
