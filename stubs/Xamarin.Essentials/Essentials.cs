// Platform side of the Xamarin.Essentials package for the console head, with the signatures of the
// members App1 calls. Preferences persist in one file under the user's config folder; the browser,
// share sheet and mail composer print what a phone would open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Keeps preferences as key=value lines in one file, so values last between runs. Each read
    /// reloads the whole file under one lock, and each write rewrites it. The typed getters parse
    /// the stored text and fall back to the default when the key is absent or the text does not
    /// parse; a DateTime is kept as its ToBinary number. Browser, share and mail print one tagged
    /// line and complete at once, and MainThread hands its work to Device.
    /// </summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public static class Preferences
    {
        static readonly object fileLock = new object();

        // One "key=value" line a key, in <config folder>/<program name>/preferences.txt.
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create),
                                               Assembly.GetEntryAssembly().GetName().Name, "preferences.txt");

        static Dictionary<string, string> Load()
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                        values[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
            return values;
        }

        static string Read(string key)
        {
            lock (fileLock)
            {
                return Load().TryGetValue(key, out string value) ? value : null;
            }
        }

        static void Write(string key, string value)
        {
            lock (fileLock)
            {
                var values = Load();
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllLines(FilePath, values.Select(v => $"{v.Key}={v.Value}"));
            }
        }

        public static bool ContainsKey(string key) => Read(key) != null;

        public static void Remove(string key) => Write(key, null);

        public static string Get(string key, string defaultValue) => Read(key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) => bool.TryParse(Read(key), out bool value) ? value : defaultValue;

        public static int Get(string key, int defaultValue) => int.TryParse(Read(key), out int value) ? value : defaultValue;

        public static DateTime Get(string key, DateTime defaultValue) => long.TryParse(Read(key), out long value) ? DateTime.FromBinary(value) : defaultValue;

        /// <summary>
        /// A null value removes the key.
        /// </summary>
        public static void Set(string key, string value) => Write(key, value);

        public static void Set(string key, bool value) => Write(key, value.ToString());

        public static void Set(string key, int value) => Write(key, value.ToString());

        public static void Set(string key, DateTime value) => Write(key, value.ToBinary().ToString());
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine($"[browser] {uri}");
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode) => OpenAsync(uri.AbsoluteUri, launchMode);
    }

    public abstract class ShareRequestBase
    {
        public string Title { get; set; }
    }

    public class ShareTextRequest : ShareRequestBase
    {
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"[share] {request.Title}: {request.Uri}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"[email] {string.Join(", ", message.To)}: {message.Subject}");
            return Task.CompletedTask;
        }
    }

    public static class AppInfo
    {
        /// <summary>
        /// The version of the program that runs the app: the head's.
        /// </summary>
        public static string VersionString => Assembly.GetEntryAssembly()?.GetName().Version.ToString(3);
    }

    public static class MainThread
    {
        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => Device.InvokeOnMainThreadAsync(funcTask);
    }
}
