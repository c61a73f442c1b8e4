using System;
using System.IO;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The base of every test: the engine stand-in is one static world, so each test starts from a reset engine
/// and an empty save folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
    static readonly string s_Data = Path.Combine(Path.GetTempPath(), "standin-tests-" + Environment.ProcessId);

    protected EngineTest()
    {
        Environment.SetEnvironmentVariable("UNITY_STANDIN_DATA", s_Data);
        Directory.CreateDirectory(s_Data);
        Engine.Quiet = true;
        Engine.Reset();
    }

    public virtual void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }
}
