using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ComicSites;

namespace App1.Tests
{
    /// <summary>
    /// Runs the app's console head as a user does: commands in, screens out. Each head has its own
    /// config folder and its own comic sites server, which the app reaches as its proxy.
    /// </summary>
    sealed class Head : IDisposable
    {
        readonly string folder = Directory.CreateTempSubdirectory("head").FullName;
        readonly SitesServer sites;

        public Head()
        {
            TestSites.Write(SitesFolder);
            sites = new SitesServer(SitesFolder);
            sites.Start();
        }

        public string SitesFolder => Path.Combine(folder, "sites");

        public string ConfigFolder => Path.Combine(folder, "config");

        public string Proxy => $"http://127.0.0.1:{sites.Port}";

        /// <summary>
        /// The system theme at the start, light when null.
        /// </summary>
        public string Theme { get; set; }

        string PreferencesFile => Path.Combine(ConfigFolder, "App1.Console", "preferences.txt");

        public string[] Preferences
        {
            get => File.Exists(PreferencesFile) ? File.ReadAllLines(PreferencesFile) : new string[0];
            set
            {
                Directory.CreateDirectory(Path.GetDirectoryName(PreferencesFile));
                File.WriteAllLines(PreferencesFile, value);
            }
        }

        /// <summary>
        /// Starts the app, types the commands and returns all it printed once it has quit.
        /// </summary>
        public string Run(params string[] commands) => Run((System.Collections.Generic.IEnumerable<string>)commands);

        public string Run(System.Collections.Generic.IEnumerable<string> commands)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "App1.Console.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["XDG_CONFIG_HOME"] = ConfigFolder;
            start.Environment["http_proxy"] = Proxy;
            start.Environment["CONSOLE_THEME"] = Theme ?? "light";
            using var app = Process.Start(start);
            app.StandardInput.Write(string.Join("\n", commands.Append("quit")) + "\n");
            app.StandardInput.Close();
            var error = app.StandardError.ReadToEndAsync();
            string output = app.StandardOutput.ReadToEnd();
            if (!app.WaitForExit(120000) || app.ExitCode != 0)
                throw new Exception($"the head failed: {output}\n{error.Result}");
            return output;
        }

        /// <summary>
        /// What was printed from the start to the first screen, then after each command: index N
        /// is what command N gave.
        /// </summary>
        public static string[] Screens(string output) => output.Split("\n--\n");

        public void Dispose()
        {
            sites.Dispose();
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Small comic sites for the head: Dead Winter, a number comic with alt text, at pages 1 to 3,
    /// and Johnny Wander, a url comic, at comic/i to comic/iii, both as the catalogue names them.
    /// </summary>
    static class TestSites
    {
        public static void Write(string folder)
        {
            Page(folder, "deadwinter.cc/dwrss.xml", ServedComics.Rss("http://deadwinter.cc/page/3", "http://deadwinter.cc/page/2", "http://deadwinter.cc/page/1"));
            for (int n = 1; n <= 3; n++)
                Page(folder, $"deadwinter.cc/page/{n}", $"<img src=\"/static/page/strip/{n}.png\" title=\"Alt text of page {n}\" />");

            string[] comics = { "i", "ii", "iii" };
            Page(folder, "www.johnnywander.com/rss.php", ServedComics.Rss(comics.Reverse().Select(c => $"http://www.johnnywander.com/comic/{c}").ToArray()));
            for (int n = 0; n < 3; n++)
                Page(folder, $"www.johnnywander.com/comic/{comics[n]}",
                     (n > 0 ? $"<a class=\"cc-prev\" href=\"/comic/{comics[n - 1]}\">Prev</a>" : "") +
                     (n < 2 ? $"<a class=\"cc-next\" href=\"/comic/{comics[n + 1]}\">Next</a>" : ""));
        }

        public static void Page(string folder, string address, string text)
        {
            string file = Path.Combine(folder, address);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }
    }
}
