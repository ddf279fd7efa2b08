// Test helpers: each job test plays the game through the stand-in player in a process of its own
// (a fresh start, as a person would), on a data folder of its own.
using System;
using System.Collections.Generic;
using Process = System.Diagnostics.Process;
using ProcessStartInfo = System.Diagnostics.ProcessStartInfo;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Play
    {
        public static string NewData() => Directory.CreateTempSubdirectory("bj-test-").FullName;

        /// <summary>A data folder of a player past the first run: terms accepted, welcome chips
        /// collected, tutorial passed (each can be overridden), with the given balance.</summary>
        public static string Returning(int balance, params (string key, int value)[] prefs)
        {
            string data = NewData();
            var values = new Dictionary<string, int> { ["AcceptedTerms"] = 1, ["FirstTimeUser"] = 0, ["TutorialPassed"] = 1, ["Balance"] = balance };
            foreach (var (key, value) in prefs) values[key] = value;
            File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), Newtonsoft.Json.JsonConvert.SerializeObject(values));
            return data;
        }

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

    /// <summary>The game started in this process through the stand-in player, for jobs that only
    /// an outside caller reaches (or whose state a test must read).</summary>
    public sealed class Session : IDisposable
    {
        public readonly string Data = Play.NewData();
        public readonly StringWriter Output = new StringWriter();
        public readonly List<string> Logs = new List<string>();

        public Session(Action<string> prepareData = null)
        {
            EngineLoop.ResetAll();
            FreshStatics(typeof(QuadeRex.GameManager).Assembly);
            prepareData?.Invoke(Data);
            Player.Out = Output;
            Debug.Logged += Log;
            Player.Start(Data, 1);
        }

        void Log(string kind, string text) => Logs.Add(kind + ": " + text);

        public string Command(params string[] commands)
        {
            int from = Output.GetStringBuilder().Length;
            foreach (string c in commands) Player.Command(c);
            return Output.ToString().Substring(from);
        }

        public void Dispose()
        {
            Player.Quit();
            Debug.Logged -= Log;
            Player.Out = Console.Out;
            EngineLoop.ResetAll();
        }

        // A new process starts with fresh statics: clear the game's and run their initializers again.
        static void FreshStatics(Assembly game)
        {
            foreach (Type t in game.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (t.TypeInitializer != null)
                    unsafe { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
            }
        }
    }
}
