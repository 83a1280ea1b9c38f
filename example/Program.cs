using System;
using System.IO;

namespace Example
{
    /// <summary>
    /// Starts the game at the main menu and plays the commands typed on standard input, one a line,
    /// until input ends. Progress is kept in the user's prefs file (--prefs PATH for another).
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".shooter-example-prefs.json");
            int at = Array.IndexOf(args, "--prefs");
            if (at >= 0 && at + 1 < args.Length) prefs = args[at + 1];
            Game.Start(prefs);
            Console.WriteLine("Main menu. Commands: click NAME [N], wait SECONDS, walk NAME, shoot NAME DAMAGE, screen");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                Game.Command(line, Console.Out);
            }
        }
    }
}
