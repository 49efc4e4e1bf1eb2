// The start: the host program that does the engine's part. It registers the game's scenes and prefabs,
// loads scene 0 and reads typed commands, one a line, from standard input (see README.md).
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        GameHost.Register();
        Commands commands = new Commands(Console.Out);
        commands.Run("scene 0");
        string line;
        while (!commands.Quit && (line = Console.ReadLine()) != null)
        {
            try { commands.Run(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        UnityEngine.PlayerPrefs.Save();
        return 0;
    }
}
