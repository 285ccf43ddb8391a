/*
 * Runs each tab's jobs on a fresh Head and checks the printed screens, reading screens[n] as the
 * screen after the nth command. Rows counts "[grey_info]" markers, one per listed comic. Headers
 * collects the group titles printed on lines of the form "-- title --". Together these check
 * grouping, sorting and search counts without comparing whole screens. The other tests assert on
 * alerts, browser, share and email lines, and the colours printed in the page header.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace App1.Tests
{
    /// <summary>
    /// The jobs of the tabs, through the head as a user runs it.
    /// </summary>
    public class ScreenTests
    {
        /// <summary>
        /// Each library row prints one "[grey_info]" marker, so the count is the number of comics
        /// listed.
        /// </summary>
        static int Rows(string screen) => Regex.Matches(screen, @"\[grey_info\]").Count;

        /// <summary>
        /// With Multiline, ^ and $ match at each line, so every "-- title --" line gives one
        /// header, in printed order.
        /// </summary>
        static string[] Headers(string screen) => Regex.Matches(screen, @"^-- (.*) --$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void Start_shows_the_three_tabs_and_each_help_and_the_new_comics_alert_once()
        {
            using var head = new Head();

            // Both runs use the same head. Help and new-comics alerts show only on the first run,
            // so the second prints no alert at all.
            string first = head.Run("tap 2");
            string second = head.Run("tap 2");

            // The start screen's tab line is checked, and the asterisk marks the selected tab.
            Assert.StartsWith("(1) Favourites*  (2) Library  (3) About", Head.Screens(first)[0].Split("\n").First(l => l.StartsWith("(1)")));
            Assert.Contains("[alert] Help: This is where you see your favourite comics.", first);
            Assert.Contains("[alert] Help: This is a list of all the comics in the app.", first);
            Assert.Contains("[alert] WebcomiX: New comics have been added to the library.", first);
            Assert.DoesNotContain("[alert]", second);
        }

        [Fact]
        public void Library_groups_all_89_comics_by_first_letter_and_the_sort_control_regroups_them()
        {
            using var head = new Head();

            // Controls 6, 7 and 8 pick the other groupings and 5 goes back to grouping by letter.
            // Screens 1 to 5 follow that order.
            var screens = Head.Screens(head.Run("tap 2", "tap 6", "tap 7", "tap 8", "tap 5"));

            Assert.Equal(89, Rows(screens[1]));
            // Digits sort before letters, so the "2" group comes before "A".
            Assert.Equal("2", Headers(screens[1])[0]);
            Assert.Equal("A", Headers(screens[1])[1]);
            Assert.Contains("(6) Genre*", screens[2]);
            Assert.Equal(new[] { "Action", "Fantasy", "Furry", "Games", "Geek" }, Headers(screens[2]).Take(5));
            // The headers after "tap 7" are numbers and must already be in ascending numeric
            // order.
            Assert.Equal(Headers(screens[3]).OrderBy(int.Parse), Headers(screens[3]));
            Assert.Contains("2007", Headers(screens[3]));
            Assert.Equal(new[] { "New", "Old" }, Headers(screens[4]));
            Assert.Equal(89, Rows(screens[4]));
            // Going back to the first grouping gives the same headers as the first library screen.
            Assert.Equal(Headers(screens[1]), Headers(screens[5]));
        }

        [Fact]
        public void Search_filters_by_name_or_description_from_three_characters_or_at_the_search_key()
        {
            using var head = new Head();

            // Commands run in order: "zombie", empty, "ed", the search key, "xkcd". screens[2] to
            // [6] hold their results.
            var screens = Head.Screens(head.Run("tap 2", "type 4 zombie", "type 4 ", "type 4 ed", "search 4", "type 4 xkcd"));

            // "zombie" is found only in one comic's description, so a description match counts as
            // well as a name match.
            Assert.Equal(1, Rows(screens[2]));
            Assert.Contains("(10) Dead Winter | An action-filled", screens[2]);
            Assert.Equal(89, Rows(screens[3]));
            // Two characters do not filter yet, so all 89 rows stay. The search key then applies
            // "ed", which leaves between 2 and 88 rows.
            Assert.Equal(89, Rows(screens[4]));
            Assert.InRange(Rows(screens[5]), 2, 88);
            Assert.Equal(1, Rows(screens[6]));
            Assert.Contains("(10) XKCD |", screens[6]);
        }

        [Fact]
        public void Info_page_opens_the_comics_web_site_and_its_patreon_page_where_it_has_one()
        {
            using var head = new Head();

            // On the Comic Info page, (4) opens the web site and (5) the patreon page. screens[3]
            // to [5] are the first comic's info, site and patreon.
            var screens = Head.Screens(head.Run("tap 2", "type 4 dead winter", "tap 12", "tap 4", "tap 5", "back", "type 4 xkcd", "tap 12", "tap 5"));

            Assert.Contains("== Comic Info ==", screens[3]);
            Assert.Contains("Dead Winter\nAn action-filled modern fantasy", screens[3]);
            Assert.Contains("[browser] http://deadwinter.cc/", screens[4]);
            Assert.Contains("[browser] https://www.patreon.com/deadwinter", screens[5]);
            // The second comic has no patreon page, so button (5) is disabled and tapping it opens
            // no browser.
            Assert.Contains("(5) [Visit Patreon Page] (disabled)", screens[8]);
            Assert.DoesNotContain("[browser]", screens[9]);
        }

        [Fact]
        public void About_page_shows_the_comics_version_and_disclaimer_and_its_buttons_open_their_places()
        {
            using var head = new Head();

            // Controls 4 to 8 of the About page are share, three browser links and email. Each
            // shows in the screen after its tap.
            var screens = Head.Screens(head.Run("tap 3", "tap 4", "tap 5", "tap 6", "tap 7", "tap 8"));

            Assert.Contains("We support 89 comics\nVersion 1.0.0\nThe comics featured in this app are in no way affiliated", screens[1]);
            Assert.Contains("[share] Share WebcomiX with friends: https://comicsapp.example/store/android", screens[2]);
            Assert.Contains("[browser] https://comicsapp.example/WebcomiXApp", screens[3]);
            Assert.Contains("[browser] https://comicsapp.example/facebook", screens[4]);
            Assert.Contains("[browser] https://comicsapp.example/discord", screens[5]);
            Assert.Contains("[email] info@comicsapp.example: An email about the marvellous WebcomiX app", screens[6]);
        }

        [Fact]
        public void Theme_follows_the_system_at_the_start_and_when_it_changes()
        {
            using var head = new Head();
            // Setting the head's theme before Run makes the app start in it. A "theme" command
            // then changes the system theme while the app runs.
            head.Theme = "dark";

            var dark = Head.Screens(head.Run("tap 3", "theme light"));
            // With Theme null, the first About screen is printed in light colours.
            head.Theme = null;
            var light = Head.Screens(head.Run("tap 3", "theme dark"));

            Assert.Contains("== About ==  background #000000  text #C8C8C8", dark[1]);
            Assert.Contains("== About ==  background #FFFFFF  text #212121", dark[2]);
            Assert.Contains("== About ==  background #FFFFFF  text #212121", light[1]);
            Assert.Contains("== About ==  background #000000  text #C8C8C8", light[2]);
        }
    }
}
