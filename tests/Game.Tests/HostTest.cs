using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests take turns in it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts with a clean host and its own GAME_DATA_PATH folder.</summary>
    public abstract class HostTest : IDisposable
    {
        protected readonly string dataPath;

        protected HostTest()
        {
            dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataPath);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
            Host.Reset();
        }

        public virtual void Dispose()
        {
            Host.Reset();
            Directory.Delete(dataPath, true);
        }
    }
}
