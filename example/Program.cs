using System;

namespace ReflexVR.Example
{
    /// <summary>
    /// The start: loads the menu and reads one command a line from standard input; at the end of
    /// input the game quits as the player's window would close.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Commands.Clock = System.Diagnostics.Stopwatch.StartNew();
            Commands.Boot();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Commands.Run(line)) return 0;
            }
            Commands.Quit();
            return 0;
        }
    }
}
