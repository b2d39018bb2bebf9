/*
 * Starts StandInService on a loopback port picked by the operating system, with a fixed user and
 * password, and creates a temporary folder named by a fresh Guid. NewProxy hands out proxies aimed
 * at the service, and WriteFile places test files in the folder. Dispose stops the service and
 * then deletes the folder with everything the tests wrote into it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using StandIn;
using Telrilor.Sandhi.LynX;
using WebProxy = Telrilor.Sandhi.LynX.WebProxy;

namespace LynX.Tests
{
    /// <summary>
    /// Runs the stand-in service, with a user, on a free loopback port, and gives proxies pointed
    /// at it and a folder for the files the tests send.
    /// </summary>
    public class StandInFixture : IDisposable
    {
        public const string User = "clerk";
        public const string Password = "secret";

        public readonly StandInService Service;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public StandInFixture()
        {
            // Port 0 lets the operating system choose a free port, which is read back and released
            // before the service binds it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            Service = new StandInService(port, User, Password);
            Service.Start();
            Directory.CreateDirectory(Folder);
        }

        public WebProxy NewProxy()
        {
            WebProxy proxy = new WebProxy();
            proxy.SetUrl(Service.Url);
            proxy.SetCredentials(User, Password, "");
            return proxy;
        }

        /// <summary>
        /// Files with the same name overwrite each other, and the returned full path is what the
        /// proxy calls take.
        /// </summary>
        public string WriteFile(string name, string text)
        {
            string path = Path.Combine(Folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose()
        {
            Service.Stop();
            Directory.Delete(Folder, true);
        }
    }
}
