using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine, a fresh data folder and an ad SDK with no ads, before each test.</summary>
public abstract class SceneTest : IDisposable
{
    protected SceneTest(int seed = 1)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Engine.Reset(seed);
        Together.TGSDK.Reset();
    }

    /// <summary>No script threw while the test ran.</summary>
    public void Dispose() => Assert.Empty(Engine.Errors);
}
