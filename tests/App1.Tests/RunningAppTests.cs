/*
 * Runs one App inside the test process on a background thread through the console platform, so
 * tests can reach App statics between commands. Console input comes from a blocking queue through
 * CommandReader. Console output goes into ScreenWriter, and Do waits until a screen's end marker
 * "\n--\n" has been printed. Before the app starts, the constructor sets the environment and
 * Preferences: help pages marked as seen, favourite 55 read up to episode 3. xUnit builds one
 * RunningApp for all of RunningAppTests, so tests share App state and each one sets the feed, time
 * or flag it relies on before acting.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using Xamarin.Forms;
using Xunit;
using Preferences = Xamarin.Essentials.Preferences;

namespace App1.Tests
{
    /// <summary>
    /// One app in this process, run by the console platform as the head runs it, with Dead Winter a
    /// favourite read up to its latest page: for what a test reaches between commands.
    /// </summary>
    public sealed class RunningApp : IDisposable
    {
        /// <summary>
        /// Supplies the config folder, proxy and sites folder. It is disposed with the fixture.
        /// </summary>
        readonly Head head = new Head();
        /// <summary>
        /// The queue of typed commands. Do adds to it and the app's console reads take from it.
        /// </summary>
        readonly BlockingCollection<string> commands = new BlockingCollection<string>();
        readonly ScreenWriter screen = new ScreenWriter();

        /// <summary>
        /// Whether the favourites list was first filled on the main thread, as bindings need.
        /// </summary>
        public bool? FavouritesFilledOnMainThread;

        public RunningApp()
        {
            // Set before the app thread starts, so the app's settings and web requests use the
            // head's folder and proxy from the first read on.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", head.ConfigFolder);
            Environment.SetEnvironmentVariable("http_proxy", head.Proxy);
            foreach (string seen in new[] { "helpFavesPage", "helplibraryPage", "helpViewComicPage" })
                Preferences.Set(seen, true);
            // Favourites hold the single id 55, and NUM-55 = 3 records episode 3 as read. With the
            // site's latest page at 3, that favourite counts as all read.
            Preferences.Set("FAVOURITES", "55");
            Preferences.Set("NUM-55", 3);
            // Console is redirected before the app thread starts, so the platform's first read and
            // write already go through the queue and the writer.
            System.Console.SetIn(new CommandReader(commands));
            System.Console.SetOut(screen);
            new Thread(() =>
            {
                ConsolePlatform.Platform.Init();
                // Subscribed before Run, so the first fill is seen. "??=" keeps only the first
                // PropertyChanged. IsInvokeRequired being false means the event was raised on the
                // main thread.
                App.FavouriteComicsViewModel.PropertyChanged += (s, e) => FavouritesFilledOnMainThread ??= !Device.IsInvokeRequired;
                ConsolePlatform.Platform.Run(new App());
            }) { IsBackground = true }.Start();
            // Waits from position 0 for the first complete screen before any command is typed.
            screen.WaitForScreen(0);
            // Polls with one-second waits until the app reports that loading has finished. Each
            // wait returns a screen.
            while (!App.IsFinishedLoading)
                Do("wait 1");
        }

        /// <summary>
        /// Makes the site's latest Dead Winter page the one given.
        /// </summary>
        public void LatestPage(int page) =>
            TestSites.Page(head.SitesFolder, "deadwinter.cc/dwrss.xml", ServedComics.Rss($"http://deadwinter.cc/page/{page}"));

        /// <summary>
        /// Types a command and returns what was printed up to the next screen's end.
        /// </summary>
        public string Do(string command)
        {
            // The length is taken before the command is queued, so the returned text holds only
            // output printed after this command.
            int from = screen.Length;
            commands.Add(command);
            return screen.WaitForScreen(from);
        }

        /// <summary>
        /// Types a command that refreshes the favourites and returns what was printed up to the
        /// screen after the refresh has ended: the refresh starts after a short delay, which a busy
        /// machine can stretch past the moment the screen settles.
        /// </summary>
        public string Refresh(string command)
        {
            // Up to ten one-second waits follow, so at most eleven screens. If "[loading hidden]"
            // never shows, the text is returned anyway and the test's own asserts fail.
            string printed = Do(command);
            for (int second = 0; second < 10 && !printed.Contains("[loading hidden]"); second++)
                printed += Do("wait 1");
            return printed;
        }

        public void Dispose()
        {
            // Ends the queue, so the reader's blocked take returns false and ReadLine returns
            // null, which is end of input for the app.
            commands.CompleteAdding();
            head.Dispose();
        }

        class CommandReader : TextReader
        {
            readonly BlockingCollection<string> commands;

            public CommandReader(BlockingCollection<string> commands) => this.commands = commands;

            /// <summary>
            /// Blocks with no timeout until a command arrives or adding is completed. Null then
            /// marks the end of input.
            /// </summary>
            public override string ReadLine() => commands.TryTake(out string command, Timeout.Infinite) ? command : null;
        }

        class ScreenWriter : TextWriter
        {
            readonly StringBuilder text = new StringBuilder();

            public override Encoding Encoding => Encoding.UTF8;

            public int Length { get { lock (text) return text.Length; } }

            /// <summary>
            /// Only the single-character Write is overridden. TextWriter's other Write methods pass
            /// through it by default, so every printed character is appended under the lock and
            /// wakes the waiters.
            /// </summary>
            public override void Write(char value)
            {
                lock (text)
                {
                    text.Append(value);
                    Monitor.PulseAll(text);
                }
            }

            public string WaitForScreen(int from)
            {
                lock (text)
                {
                    DateTime end = DateTime.Now.AddMinutes(1);
                    // One deadline, a minute from the start, covers every wait. The loop checks
                    // the text again after each pulse, because a pulse can come before the end
                    // marker has arrived.
                    while (text.ToString(from, text.Length - from) is string printed && !printed.Contains("\n--\n"))
                        if (!Monitor.Wait(text, end - DateTime.Now))
                            throw new TimeoutException(printed);
                    return text.ToString(from, text.Length - from);
                }
            }
        }
    }

    public class RunningAppTests : IClassFixture<RunningApp>
    {
        readonly RunningApp app;

        public RunningAppTests(RunningApp app)
        {
            this.app = app;
        }

        [Fact]
        public void Loading_fills_the_favourites_list_on_the_main_thread()
        {
            // The value is nullable. It stays null if the favourites never raised PropertyChanged,
            // and then this assert fails as well.
            Assert.True(app.FavouritesFilledOnMainThread);
        }

        [Fact]
        public void Pull_to_refresh_recomputes_every_status()
        {
            // The latest page 3 equals NUM-55, so the favourite is all read (Black). Moving the
            // latest page to 4 makes it unread (DarkGreen).
            app.LatestPage(3);
            string allRead = app.Refresh("pull 4");
            app.LatestPage(4);
            string unread = app.Refresh("pull 4");

            Assert.Contains("[loading] Updating Stuff!", allRead);
            // Only the text after the loading line is searched, so the colour checked is the one
            // printed after the refresh has ended.
            Assert.Contains("(5) Dead Winter {Black} | ", allRead.Substring(allRead.IndexOf("[loading hidden]")));
            Assert.Contains("(5) Dead Winter {DarkGreen} | ", unread.Substring(unread.IndexOf("[loading hidden]")));
        }

        [Fact]
        public void Coming_back_more_than_four_hours_after_the_last_refresh_refreshes_the_favourites()
        {
            // Three hours ago is inside the four-hour limit, so resuming does not refresh. Five
            // hours ago is past it, so resuming refreshes and sets LastRefreshTime to now.
            App.LastRefreshTime = DateTime.Now.AddHours(-3);
            string soon = app.Do("resume");
            App.LastRefreshTime = DateTime.Now.AddHours(-5);
            string later = app.Refresh("resume");

            Assert.DoesNotContain("[loading]", soon);
            Assert.Contains("[loading] Updating Stuff!", later);
            Assert.InRange(App.LastRefreshTime, DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void Notification_details_count_unread_favourites_and_whether_the_count_rose()
        {
            app.LatestPage(3);
            app.Refresh("pull 4");
            var allRead = App.CalculateNotificationDetails();
            app.LatestPage(4);
            app.Refresh("pull 4");
            var rose = App.CalculateNotificationDetails();
            // Called again with no change in between, the count stays 1 but "rose" turns false.
            // Each result is compared with the count from the previous call.
            var same = App.CalculateNotificationDetails();

            Assert.Equal(Tuple.Create(0, false), allRead);
            Assert.Equal(Tuple.Create(1, true), rose);
            Assert.Equal(Tuple.Create(1, false), same);
        }

        [Fact]
        public void Values_are_saved_by_their_key_prefix_and_only_once_loading_has_finished()
        {
            var date = new DateTime(2020, 2, 29, 12, 0, 0);

            // URL-, DAT- and NUM- keys are stored as string, DateTime and int. The XYZ- prefix is
            // not stored at all.
            App.PreferenceSaveAValue("URL-900", "comic/x");
            App.PreferenceSaveAValue("DAT-900", date);
            App.PreferenceSaveAValue("NUM-900", 7);
            App.PreferenceSaveAValue("XYZ-900", "x");
            // While loading is unfinished nothing is saved. The flag is set back to true because
            // the shared fixture's later tests need saving to work.
            App.IsFinishedLoading = false;
            App.PreferenceSaveAValue("NUM-901", 8);
            App.IsFinishedLoading = true;

            Assert.Equal("comic/x", Preferences.Get("URL-900", null));
            Assert.Equal(date, Preferences.Get("DAT-900", DateTime.MinValue));
            Assert.Equal(7, Preferences.Get("NUM-900", 0));
            Assert.False(Preferences.ContainsKey("XYZ-900"));
            Assert.False(Preferences.ContainsKey("NUM-901"));
        }
    }
}
