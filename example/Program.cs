// The example's entry point: starts the game with the command-line options and runs the commands read from
// standard input, one a line, printing what each prints (see README for the options and commands).
using System;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var game = new Game();
            game.Start(args);
            string line;
            while (!game.Quit && (line = Console.ReadLine()) != null)
            {
                Console.Write(game.Run(line));
            }
            return 0;
        }
    }
}
