using System;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Starts the game and reads commands from standard input until quit or the end of input. Saved
    /// data goes to the folder named by the first argument, or to "save" next to the program.
    /// </summary>
    public static int Main(string[] args)
    {
        string saveFolder = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
        StandIn.PrintLevel = LogType.Warning;
        GameHost.Boot(saveFolder);
        Console.WriteLine("Game started. Commands: wait SECONDS, click TYPE.METHOD [ARGS], screen, touch X Y | touch up, quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!GameHost.Execute(line, Console.Out)) break;
        }
        return 0;
    }
}
