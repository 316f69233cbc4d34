// Starts the game: dotnet run --project example -- [scene], then commands on standard input.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new GameHost(Console.Out);
            host.Start(args.Length > 0 ? args[0] : null);
            host.Run(Console.In);
            return 0;
        }
    }
}
