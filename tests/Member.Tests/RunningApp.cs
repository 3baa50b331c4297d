using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AndroidHost;
using Server;

namespace Member.Tests
{
    /// <summary>
    /// The app as a user meets it: the club server on a free port (reached through the device's
    /// port forward), a fresh app data folder, and the device booted through AndroidHost's start.
    /// </summary>
    public sealed class RunningApp : IDisposable
    {
        private static readonly string DataFolder = Path.Combine(Path.GetTempPath(), $"member-tests-{Environment.ProcessId}");

        private bool _handedOn;

        /// <summary>
        /// With before, the next start of that device: its server and app data folder stay.
        /// </summary>
        public RunningApp(RunningApp before = null)
        {
            if (before != null)
            {
                before.SwitchOff();
                before._handedOn = true;
                Server = before.Server;
                Device = new AndroidDevice();
                Device.Start();
                return;
            }

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Server = ClubServer.Start(port);
            Environment.SetEnvironmentVariable("DEVICE_PORT_FORWARD", $"5080:{port}");
            Environment.SetEnvironmentVariable("APP_DATA_DIR", DataFolder);
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            Directory.CreateDirectory(DataFolder);

            Device = new AndroidDevice();
            Device.Start();
        }

        public ClubServer Server { get; }

        public AndroidDevice Device { get; }

        public string Run(string command) => Device.Run(command);

        /// <summary>
        /// Waits until the screen shows the text, and returns the screen.
        /// </summary>
        public string WaitFor(string text, int seconds = 15)
        {
            var waited = Stopwatch.StartNew();
            string screen;
            while (!(screen = Device.Screen).Contains(text) && waited.Elapsed.TotalSeconds < seconds)
                Thread.Sleep(100);

            if (!screen.Contains(text))
                throw new Xunit.Sdk.XunitException($"The screen never showed \"{text}\":\n{screen}");
            return screen;
        }

        public void Dispose()
        {
            if (_handedOn)
                return;

            SwitchOff();
            Server.Stop();
        }

        /// <summary>
        /// The database keeps its path for the process; the next app must not share this one's
        /// open cache of a file that is then deleted.
        /// </summary>
        private void SwitchOff()
        {
            var storage = Device.Loop.Invoke(() => App.Platform.Ioc.Resolver.Resolve<App.Platform.Services.DatabaseService.ISqliteStorage>());
            storage.SynchronousConnection.Close();
            storage.AsyncConnection.CloseAsync().Wait();
            Device.Dispose();
        }
    }
}
