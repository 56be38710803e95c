using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// Runs the game as the host does: GameMain through the Unity stand-in, driven by host commands,
// with the repository root as the working directory so Assets/Resources is found and its own
// persistentDataPath (host sessions keep theirs).
public static class TestGame
{
    public static void Root([CallerFilePath] string here = "")
    {
        Directory.SetCurrentDirectory(Path.GetDirectoryName(Path.GetDirectoryName(here)));
    }

    // A fresh GameMain, run until the engine has started.
    public static void Start(string name = "GameMain")
    {
        Root();
        UnityEngine.Application.quitRequested = false;
        UnityEngine.Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "torlero-tests");
        Torlero.Game.Win.TempScritps.Clear();
        // A process boots once: boot.ms queues its resources and Achieve.InitData appends its list.
        Torlero.Game.GamePublicPic.PublicPicRec.Clear();
        Torlero.Game.Achieve.achieveList.Clear();
        Program.Start(name);
        Run("frames 2");
    }

    // A new game through the title's 新游戏, as a player starts one.
    public static void NewGame()
    {
        Torlero.Game.Menu.DelMenuID(-1);
        Start();
        Run("frames 60", "click 400 230", "frames 60");
    }

    // The newest soft message's first line.
    public static string LastMessage()
    {
        return ((Torlero.Game.SoftMessage)Torlero.Game.SoftMessage.msgBuff[Torlero.Game.SoftMessage.msgBuff.Count - 1]).message.lines[0];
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
