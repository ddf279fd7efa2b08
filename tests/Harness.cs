// Test helpers: each job test plays the game through the stand-in player in a process of its own
// (a fresh start, as a person would), on a data folder of its own.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Play
    {
        public static string NewData() => Directory.CreateTempSubdirectory("bj-test-").FullName;

        /// <summary>Starts the player on the data folder, types the commands, returns what it printed.</summary>
        public static string Run(string data, params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
            };
            foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), "--data", data, "--seed", "1" }) start.ArgumentList.Add(a);
            using var process = Process.Start(start);
            var error = process.StandardError.ReadToEndAsync();
            foreach (string c in commands) process.StandardInput.WriteLine(c);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output + error.Result;
        }

        /// <summary>The text after the last "> screen" line: the screen as last printed.</summary>
        public static string LastScreen(string output) => output.Substring(output.LastIndexOf("> screen", StringComparison.Ordinal));
    }

    /// <summary>For rule tests in this process: a fresh engine with nothing loaded.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest() => EngineLoop.ResetAll();
        public void Dispose() => EngineLoop.ResetAll();
    }
}
