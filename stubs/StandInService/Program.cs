/*
 * Starts the stand-in for the document-integration web service (see StandInService.cs):
 *   mono StandInService.exe --port 8080 [--user NAME --password PWD]
 */
using System;
using System.Threading;

namespace StandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8080;
            string user = null, password = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--user") user = args[i + 1];
                else if (args[i] == "--password") password = args[i + 1];
                else throw new ArgumentException("Unknown option " + args[i]);
            }

            StandInService service = new StandInService(port, user, password);
            service.Start();
            Console.WriteLine("Stand-in service at " + service.Url + " (Ctrl+C stops it)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
