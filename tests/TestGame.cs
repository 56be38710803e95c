using System;
using System.IO;
using Xunit;

// Runs the game as the host does: GameMain through the Unity stand-in, driven by host commands,
// with the repository root as the working directory so Assets/Resources is found.
public static class TestGame
{
    public static void Root()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.csproj")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        Directory.SetCurrentDirectory(dir);
    }

    // A fresh GameMain, run until the engine has started.
    public static void Start(string name = "GameMain")
    {
        Root();
        UnityEngine.Application.quitRequested = false;
        Program.Start(name);
        Run("frames 2");
    }

    public static void Run(params string[] commands)
    {
        foreach (string c in commands)
        {
            Program.Command(c);
        }
    }
}

[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection
{
}
