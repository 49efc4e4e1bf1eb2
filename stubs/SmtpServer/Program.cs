// Runs the SMTP stand-in from the command line until Ctrl+C or SIGTERM:
// dotnet run --project stubs/SmtpServer -- --port 2525 --mail DIR
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = 2525;
        string folder = Path.Combine(Path.GetTempPath(), "game-mail");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--mail") folder = args[i + 1];
        }
        ManualResetEvent stop = new ManualResetEvent(false);
        using PosixSignalRegistration interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); });
        using PosixSignalRegistration terminate = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
        using SmtpStandIn server = new SmtpStandIn(folder, port);
        Console.WriteLine("SMTP stand-in on 127.0.0.1:" + server.Port + ", mails written to " + Path.GetFullPath(folder));
        stop.WaitOne();
    }
}
