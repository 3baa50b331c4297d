// Stands in for the Firebase messaging library on Android (Firebase.Messaging): the push host's
// record of this device, its token and the topics it is subscribed to, kept in a file in the app's
// data folder. Each subscription change is written to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Firebase.Messaging
{
    public class FirebaseMessaging
    {
        private static readonly object FileLock = new object();

        private FirebaseMessaging()
        {
        }

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        private static string FilePath => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "firebase-messaging.txt");

        /// <summary>
        /// The device's token: the host makes one when the device first registers and gives the
        /// same one after.
        /// </summary>
        public Task<string> GetToken()
        {
            lock (FileLock)
            {
                return Task.FromResult(Load()[0]);
            }
        }

        public Task SubscribeToTopic(string topic)
        {
            return Change(topic, true);
        }

        public Task UnsubscribeFromTopic(string topic)
        {
            return Change(topic, false);
        }

        private static Task Change(string topic, bool subscribe)
        {
            lock (FileLock)
            {
                var lines = Load();
                if (lines.Skip(1).Contains(topic) != subscribe)
                {
                    if (subscribe)
                    {
                        lines.Add(topic);
                    }
                    else
                    {
                        lines.RemoveAt(lines.LastIndexOf(topic));
                    }

                    File.WriteAllLines(FilePath, lines);
                    Console.WriteLine($"[push] {(subscribe ? "subscribed to" : "unsubscribed from")} {topic}");
                }

                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// The token on the first line, then a topic a line; a device met for the first time is
        /// registered with a new random token.
        /// </summary>
        private static List<string> Load()
        {
            var lines = File.Exists(FilePath) ? File.ReadAllLines(FilePath).ToList() : new List<string>();
            if (lines.Count == 0)
            {
                lines.Add(Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant());
                File.WriteAllLines(FilePath, lines);
            }

            return lines;
        }
    }
}
