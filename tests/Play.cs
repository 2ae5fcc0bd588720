// What every test starts from: a fresh save folder, the servers' stand-in at a set time, the host's scene
// built and started, and the player's hand (the host's input commands).
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    /// <summary>
    /// Each test gets its own save folder, so no test reads another's save.
    /// </summary>
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "idlefishing-test-" + Guid.NewGuid().ToString("N"));
    protected readonly System.Text.StringBuilder log = new System.Text.StringBuilder();
    /// <summary>The timer's time every test starts at (UTC): outside the hot-time hours and the events' dates.</summary>
    protected static readonly DateTimeOffset Moment = new DateTimeOffset(2026, 1, 10, 9, 0, 0, TimeSpan.Zero);

    protected Play()
    {
        // This is set before the servers and the scene start, so both use this test's folder.
        Environment.SetEnvironmentVariable("UNITY_DATA_DIR", folder);
        GameServers.Start(Path.Combine(folder, "server"));
        // The clock is fixed, so time-based rules see the same moment on every run.
        GameServers.Clock = () => Moment;
        // The game's log lines collect here for Since and for failure messages.
        Debug.output = line => log.AppendLine(line);
        Start();
    }

    /// <summary>Starts the game as the host does: the scene, then frames until the save is loaded.</summary>
    protected void Start(bool tester = false)
    {
        // A fixed seed makes random draws repeat, such as where the first roulette spin stops.
        UnityEngine.Random.InitState(7);
        Scene.Build(tester);
        // Stops after at most 100 frames even if the save never loads; the 5 extra frames let the
        // scene settle.
        for (int i = 0; i < 100 && !player.isLoaded; i++) Loop.Frame();
        Loop.Frames(5);
    }

    /// <summary>The next start, from this save if given.</summary>
    protected void Restart(string save = null, bool tester = false)
    {
        // An exception from the session just ended fails the test before the next start hides it.
        Assert.Empty(Loop.exceptions);
        if (save != null) { PlayerPrefs.SetString("player_data", save); PlayerPrefs.Save(); }
        Start(tester);
    }

    /// <summary>The next start, from a save holding this progress (the current version's form).</summary>
    protected void Load(string save) => Restart("{\"version\":1.31," + save + "}");

    /// <summary>Lets the game run until the condition holds (false if it never did within the time).</summary>
    protected static bool Until(Func<bool> condition, float seconds = 60)
    {
        // The condition is checked before each frame, so an already-true condition returns at
        // once; the limit is in game time.
        for (float end = Time.time + seconds; !condition(); Loop.Frame())
            if (Time.time > end) return false;
        return true;
    }

    /// <summary>One line of the host's input.</summary>
    protected string Do(string line) => Commands.Run(line);

    /// <summary>Ends the test; an exception the game's scripts threw on the way (Unity would log it and go on) fails it.</summary>
    public void Dispose()
    {
        // Copied before teardown, so the errors are still reported after the scene is reset.
        var errors = Loop.exceptions.ToArray();
        Debug.output = Console.WriteLine;
        Scene.Reset();
        GameServers.Stop();
        // A folder that cannot be deleted does not fail the test.
        try { Directory.Delete(folder, true); } catch (IOException) { }
        // The full log is attached to help explain the thrown exceptions.
        if (errors.Length > 0) throw new AggregateException("the game threw:\n" + log, errors);
    }
}
