// Runs the game server stand-in from the command line until Ctrl+C or SIGTERM:
// dotnet run --project stubs/GameServer -- --urls http://127.0.0.1:5080 --data FILE [--user NAME:PASSWORD ...]
// (--user adds that account to the data file unless one of that name is there.)
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

public static class GameServerProgram
{
    public static int Main(string[] args)
    {
        string url = "http://127.0.0.1:5080";
        string data = Path.Combine(Path.GetTempPath(), "game-server.json");
        List<string> users = new List<string>();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--urls") url = args[i + 1].Split(';')[0];
            else if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--user") users.Add(args[i + 1]);
        }
        if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || uri.Scheme != Uri.UriSchemeHttp || !GameServerStandIn.IsLoopbackHost(uri.Host))
        {
            Console.Error.WriteLine("--urls must be http://127.0.0.1:PORT (this machine only): " + url);
            return 2;
        }
        ManualResetEvent stop = new ManualResetEvent(false);
        using PosixSignalRegistration interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); });
        using PosixSignalRegistration terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
        using GameServerStandIn server = new GameServerStandIn(data, uri.Host, uri.Port);
        foreach (string user in users)
        {
            int colon = user.IndexOf(':');
            if (colon <= 0) { Console.Error.WriteLine("--user takes NAME:PASSWORD: " + user); return 2; }
            server.AddUser(user.Substring(0, colon), user.Substring(colon + 1));
        }
        Console.WriteLine("Game server stand-in on " + server.Url + ", data in " + Path.GetFullPath(data));
        stop.WaitOne();
        return 0;
    }
}
