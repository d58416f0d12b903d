// Test helpers: one stand-in server for the run, and a fresh scene for each test, driven by the
// Player's own commands.
using System;
using System.IO;
using StubServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static StandInServer server;

    public static string StudyLog { get { return Server.StudyLogPath; } }

    public static StandInServer Server
    {
        get
        {
            if (server == null)
            {
                string root = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(root, "ProcessViewer.slnx")))
                {
                    root = Path.GetDirectoryName(root.TrimEnd('/'));
                }
                Directory.SetCurrentDirectory(root);
                PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "processviewer-tests", "playerprefs.txt");
                server = Program.StartServer(Path.Combine(Path.GetTempPath(), "processviewer-tests", "study-log-" + Guid.NewGuid() + ".txt"));
            }
            return server;
        }
    }

    /// <summary>
    /// Builds the scene as the Player does and runs its first frame.
    /// </summary>
    public static void Scene(string name)
    {
        StandInServer stub = Server;
        Engine.Reset();
        Scenes.Build(name, stub);
        Engine.Frame();
    }

    /// <summary>
    /// Runs Player commands, one a line.
    /// </summary>
    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    public static GameObject Find(string path)
    {
        return Program.Find(path);
    }

    public static string Dump(string path)
    {
        return Program.Dump(Find(path).transform, 0);
    }
}
