// Stands in for the Android device on a console: starts the app, prints the screen whenever it
// changes and reads the user's commands from standard input (see README).
using System;

namespace AndroidHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The device log (logcat): what the app writes to its debug output, when asked for.
            if (Environment.GetEnvironmentVariable("HOST_LOG") == "1")
                System.Diagnostics.Trace.Listeners.Add(new System.Diagnostics.TextWriterTraceListener(Console.Error));

            using (var device = new AndroidDevice())
            {
                device.Start();
                var shown = device.Screen;
                Console.Write(shown);

                var timer = new System.Threading.Timer(_ => Show(device, ref shown), null, 500, 500);
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    Console.WriteLine($"> {line}");
                    var screen = device.Run(line);
                    lock (device)
                    {
                        if (screen != shown || line.Trim() == "screen" || screen.StartsWith("!"))
                            Console.Write(screen);
                        shown = screen.StartsWith("!") ? screen.Substring(screen.IndexOf('\n') + 1) : screen;
                    }
                }

                timer.Dispose();
            }

            return 0;
        }

        private static void Show(AndroidDevice device, ref string shown)
        {
            lock (device)
            {
                var screen = device.Screen;
                if (screen != shown)
                {
                    Console.Write(screen);
                    shown = screen;
                }
            }
        }
    }
}
