using System;

/// <summary>
/// The start: plays the engine's part for a player. It loads the splash, then runs the typed
/// commands, one a line, until "quit" or the end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.WriteLine("commands: " + Commands.Help);
        Scenes.Start();
        for (var line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine())
        {
            try
            {
                Commands.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }
}
