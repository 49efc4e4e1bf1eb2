// Shared set-up: a fresh engine, the host's tables and an empty PlayerPrefs file for each test.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataDir;
    protected readonly StringWriter output = new StringWriter();
    protected readonly Commands host;

    protected GameTest()
    {
        dataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataDir);
        Environment.SetEnvironmentVariable("GAME_DATA", dataDir);
        Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(dataDir, "PlayerPrefs.json"));
        // No server answers unless a test starts the stand-in and points the game at it.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + ClosedPort());
        PlayerPrefs.Reload();
        Engine.Reset();
        // The game's statics outlive scene loads, and so they outlive a test: start each as a fresh game does.
        DashPlayer.inPractice = DashPlayer.isDead = DashPlayer.isEditorPiece = DashPlayer.secretKeyBool = DashPlayer.secretDemonKeyBool = false;
        TriesCounter.countLoads = TriesCounter.level = 0;
        EndTrophyRoom.trophyBool = false;
        GameHost.Register();
        host = new Commands(output);
    }

    static int ClosedPort()
    {
        System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Runs host commands, one a line, and returns what they printed.</summary>
    protected string Run(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (string line in lines) host.Run(line);
        return output.ToString();
    }

    protected static T Find<T>(string name) where T : Component { return Commands.Find(name).GetComponent<T>(); }

    public virtual void Dispose()
    {
        Assert.Empty(Engine.Errors);
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
