/*
 * Each test gets its own save. xUnit makes a new instance per test; its constructor points
 * UNITY_PREFS_DIR at a fresh temp folder, and Dispose deletes that folder. The helpers boot
 * scenes, run text commands, find components by object name and read the shared session log, so
 * tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a new run of the game with its own save folder, started through the start's scenes.</summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// The folder name comes from a new GUID, so no two instances share a save folder.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest() => Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", prefs);
    public void Dispose() { if (Directory.Exists(prefs)) Directory.Delete(prefs, true); }

    protected static void Boot(string scene, bool desktop = false) => Session.Boot(scene, desktop);
    protected static void Do(params string[] commands) { foreach (var c in commands) Commands.Run(c); }
    protected static T Get<T>(string name) where T : Component => Commands.Find(name).GetComponent<T>();
    /// <summary>
    /// The kind must match exactly, but the text only needs to contain the given string.
    /// </summary>
    protected static bool Printed(string kind, string text) => Session.Log.Any(l => l.kind == kind && l.text.Contains(text));
    protected static void NoErrors() => Assert.Empty(Session.Log.Where(l => l.kind == "error"));
}
