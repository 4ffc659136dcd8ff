// A fresh stand-in player for each test: no objects, scenes or logs, saves in a new folder.
using System;
using System.IO;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        ResetEngine();
    }

    /// <summary>The engine as a new start finds it, saving into this test's folder.</summary>
    protected void ResetEngine()
    {
        Engine.Reset();
        Engine.EchoLogs = false;
        Engine.PersistentDataPath = dataPath;
        UnityEngine.Random.InitState(1);
    }

    public virtual void Dispose()
    {
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
