using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Zombies;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zombies.Tests
{
    // Starts the game as the host does (a GameObject holding Main), plays frames and keeps the log.
    public static class Game
    {
        /// <summary>
        /// Static and shared by every test, which is why the assembly turns off parallel test runs.
        /// </summary>
        public static readonly List<string> Log = new List<string>();

        // Starts the game and plays frames until its startup tasks have all run.
        public static DiContainer Start(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
        {
            DiContainer container = Boot(platform);
            // Stops after 100 frames even if the completion line never appears, so a stuck startup
            // returns instead of hanging; the assertions then fail.
            for (int frame = 0; frame < 100 && !Log.Contains("#Task# all tasks completed"); frame++)
                Frames(1);
            return container;
        }

        // Starts the game and plays its first frame only.
        public static DiContainer Boot(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
        {
            // Both resets come before the new Main so nothing from a previous test's loop or log
            // carries over.
            EngineLoop.Reset();
            Log.Clear();
            Application.platform = platform;
            // Plain logs are stored as they are; every other type gets its name as a prefix, such
            // as "Error: ..." or "Exception: ...", which NoErrors relies on.
            Application.logMessageReceived += (message, stack, type) => Log.Add(type == LogType.Log ? message : type + ": " + message);
            new GameObject("Main").AddComponent<Main>();
            Frames(1);
            return Zaltanix.Zombies.Utils.Injection.InjectionSystem.Zenject;
        }

        public static void Frames(int count, float seconds = 0.1f)
        {
            for (int i = 0; i < count; i++)
                EngineLoop.Tick(seconds);
        }

        public static int Count(string text) => Log.Count(l => l.Contains(text));

        /// <summary>
        /// Only errors and exceptions count; warnings and asserts pass.
        /// </summary>
        public static void NoErrors() => Assert.DoesNotContain(Log, l => l.StartsWith("Exception") || l.StartsWith("Error:"));
    }
}
