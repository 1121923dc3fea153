using System;
using System.IO;
using System.Threading;

// The start: `timeserver [port]` runs the time service; otherwise boots the scene and plays commands from stdin or a file.
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "timeserver")
        {
            TimeServer.Server server = new TimeServer.Server();
            server.Start(args.Length > 1 ? int.Parse(args[1]) : 8125);
            Console.WriteLine("time server at " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
        Scene.Boot();
        using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
        {
            new Player(Console.Out).Run(input);
        }
    }
}
