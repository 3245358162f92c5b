using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine with its own persistentDataPath and the scenes of the start.
/// </summary>
public abstract class EngineTest
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "leveltests", Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Directory.CreateDirectory(data);
        Environment.SetEnvironmentVariable("LEVELS_DATA_PATH", data);
        Scenes.Register();
        Engine.Reset();
    }
}
