/*
 * Base for the game tests: Launch starts the host on a save folder unique to each test object, Do
 * feeds it input commands, and Get and Active look up scene objects by path. Before each launch,
 * every writable static in the game assembly and the stub services and ads are reset, so a
 * relaunch keeps only what the save folder holds. Console output goes to log, which Dispose checks
 * for exceptions.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using VoxelBusters.NativePlugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game through the host on a fresh save folder; each launch starts as a new process would.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "tris-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter log = new StringWriter();
    /// <summary>
    /// A tag name appended to this prefix addresses one encrypted value in the save file.
    /// </summary>
    protected const string Enc = "playerData.es?encrypt=true&encryptiontype=obfuscate&password=SAVE_PASSWORD_PLACEHOLDER&tag=";

    protected void Launch(string scene = "MainMenu")
    {
        // Constants and readonly fields are skipped because they cannot be reassigned; value types
        // get their zero value, references null.
        foreach (Type t in typeof(GameController).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        NPBinding.GameServices.LocalUser = new LocalUser();
        NPBinding.GameServices.Achievements.Clear();
        NPBinding.GameServices.Scores.Clear();
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        Console.SetOut(log);
        Host.Launch(dir, scene);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Do(c);
    }

    protected void StartRound()
    {
        Launch();
        Do("click PlayGameButton", "click DefaultButton", "wait 0.1");
    }

    /// <summary>Swipes from the ball toward a world point.</summary>
    protected static void SwipeTo(Vector3 target)
    {
        Vector3 a = Camera.main.WorldToScreenPoint(GameController.gc.ball.transform.position), b = Camera.main.WorldToScreenPoint(target);
        // Invariant formatting keeps a dot as the decimal separator whatever the culture.
        Do(FormattableString.Invariant($"swipe {a.x} {a.y} {b.x} {b.y}"));
    }

    protected static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();
    protected static bool Active(string path) => GameObject.Find(path) != null;

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        // The folder is deleted before the log check, so it is removed even when that assert
        // fails.
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Assert.DoesNotContain("Exception:", log.ToString());
    }
}
