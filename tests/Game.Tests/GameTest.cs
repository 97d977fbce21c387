using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test starts the game afresh as a new player would: no save, no preferences, English,
    /// a player folder holding Music/ with the test tracks as the working folder. The engine's state
    /// is global, so the tests run one at a time.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected static readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        protected static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
        protected static readonly string Player = Path.Combine(Root, "player");
        Process server;

        static GameTest()
        {
            Environment.SetEnvironmentVariable("GAME_DATA", Path.Combine(Root, "save"));
            EngineHost.Echo = false;
            Scenes.Register();
        }

        protected GameTest()
        {
            EngineHost.Reset();
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            if (File.Exists(DataSerializer.SLPath)) File.Delete(DataSerializer.SLPath);
            PlayerPrefs.DeleteAll();
            LocalizationCore.getInstance().CurrentType = LocalizationCore.TranslateType.English;
            UniAndroidPermission.Denied = false;
            UnityEngine.Random.InitState(7);
            if (Directory.Exists(Player)) Directory.Delete(Player, true);
            Directory.CreateDirectory(Path.Combine(Player, "Music"));
            foreach (var track in Directory.GetFiles(Path.Combine(Data, "Music")))
                File.Copy(track, Path.Combine(Player, "Music", Path.GetFileName(track)));
            Directory.SetCurrentDirectory(Player);
        }

        /// <summary>Loads the menu, as the start does.</summary>
        protected void StartGame() => EngineHost.LoadScene(0);

        /// <summary>Runs typed commands as the host reads them; returns what they printed.</summary>
        protected static string Do(params string[] commands) => string.Join("\n", commands.Select(Commands.Run));

        /// <summary>What `show` prints: every active Text with its path.</summary>
        protected static string Screen => Commands.Run("show");

        protected static PlayerData Saved => DataSerializer.LoadData();

        protected static T Get<T>(string objectName) where T : Component => Commands.Find(objectName, false).GetComponent<T>();

        /// <summary>Starts the server stand-in on a free loopback port and points GAME_SERVER at it.</summary>
        protected void StartServer(string codesFile = null)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "Server"))) dir = Path.GetDirectoryName(dir);
            var dll = Directory.GetFiles(Path.Combine(dir, "stubs", "Server", "bin"), "Server.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();
            server = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { dll, port.ToString(), codesFile ?? Path.Combine(Data, "codes.txt") },
                RedirectStandardOutput = true, UseShellExecute = false
            });
            server.StandardOutput.ReadLine();
            Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
        }

        public void Dispose()
        {
            if (server != null && !server.HasExited) server.Kill();
            server?.Dispose();
        }
    }
}
