// The host program: does Unity's part around the game scripts. It builds the Title scene, then
// reads commands, one a line, from standard input (see README.md) until `quit` or the end of input.
using System;
using System.IO;
using StandIn;

static class Program
{
    static void Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--data") data = args[i + 1];
        Engine.PersistentDataPath = Path.GetFullPath(string.IsNullOrEmpty(data) ? "savedata" : data);
        var host = new Host();
        host.Start();
        bool echo = Console.IsInputRedirected;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (echo && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
            if (!host.Execute(line)) break;
        }
    }
}
