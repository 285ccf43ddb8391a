/*
 * Drives a fresh Head with typed commands and checks the screens it prints while a comic is being
 * read. Open goes to the Library tab, searches for the comic by name and taps the first listed
 * row, then runs the test's own commands. The tests read the result as one screen per command,
 * with screens[0] the starting screen. The three opening commands therefore leave the reading
 * screen at index 3, and the first extra command shows at index 4.
 */
using System.Linq;
using Xunit;

namespace App1.Tests
{
    /// <summary>
    /// Reading comics, through the head and the comic sites server.
    /// </summary>
    public class ReadingTests
    {
        /// <summary>
        /// A command with a newline, such as "tap 6\n2", taps a control and then answers the prompt
        /// it raises with the text after the newline. An empty answer, as in "tap 8\n", cancels the
        /// prompt.
        /// </summary>
        static string[] Open(Head head, string name, params string[] commands)
        {
            // "tap 2" picks the Library tab, "type 4" fills the search field, and "tap 10" taps
            // the first result row, which the library list numbers (10).
            string[] opening = { "tap 2", $"type 4 {name}", "tap 10" };
            return Head.Screens(head.Run(opening.Concat(commands)));
        }

        [Fact]
        public void Tapping_a_comic_opens_its_latest_episode_and_an_unserved_site_gives_the_alert()
        {
            // The using block disposes the Head at the end of the test, so each test starts from
            // its own head.
            using var head = new Head();

            var deadWinter = Open(head, "dead winter");
            // This second Open runs on the same head after the first one, so it starts from
            // wherever the first left the app.
            var xkcd = Open(head, "xkcd");

            Assert.Contains("[loading] Fetching Comic", deadWinter[3]);
            Assert.Contains("== Dead Winter ==", deadWinter[3]);
            Assert.Contains("[web] http://deadwinter.cc/page/3", deadWinter[3]);
            // The loading indicator is printed while the episode is fetched and then hidden. Page
            // 3 is the latest page the test sites serve for this comic.
            Assert.Contains("[loading hidden]", deadWinter[3]);
            // The sites server has nothing for this comic, so opening it ends in the alert and the
            // app stays on the Library screen instead of a reading screen.
            Assert.Contains("[alert] WebcomiX: Something went wrong.  Try again tomorrow.", xkcd[3]);
            Assert.Contains("== Library ==", xkcd[3]);
        }

        [Fact]
        public void A_number_comic_moves_by_page_and_shows_only_the_buttons_that_apply()
        {
            using var head = new Head();

            // At page 3: (5) previous, (6) first, (7) goto; at 2 (5) previous, (7) first, (8) goto,
            // (11) latest; at 1: (6) goto. The empty answer cancels the second goto.
            var screens = Open(head, "dead winter", "tap 5", "tap 7", "tap 6\n2", "tap 8\n", "tap 11");

            Assert.Contains("[web] http://deadwinter.cc/page/3", screens[3]);
            // At the latest page the next and last buttons are left out. Buttons that are not
            // shown take no number, so the same button can carry different numbers on different
            // pages.
            Assert.DoesNotContain("button_next", screens[3]);
            Assert.DoesNotContain("button_last", screens[3]);
            Assert.Contains("[web] http://deadwinter.cc/page/2\n(5) [button_prev.png]\n(6) [button_next.png]\n(7) [button_first.png]", screens[4]);
            Assert.Contains("[web] http://deadwinter.cc/page/1\n(5) [button_next.png]\n(6) [button_goto.png]", screens[5]);
            // The goto prompt and the page its answer led to both land in screens[6], the screen
            // for "tap 6\n2".
            Assert.Contains("[prompt] Enter episode to go to: 1", screens[6]);
            Assert.Contains("[web] http://deadwinter.cc/page/2\n(5) [button_prev.png]", screens[6]);
            Assert.Contains("[web] http://deadwinter.cc/page/2", screens[7]);
            // The cancelled goto fetches nothing, so no loading line is printed and the page stays
            // at 2.
            Assert.DoesNotContain("[loading]", screens[7]);
            Assert.Contains("[web] http://deadwinter.cc/page/3", screens[8]);
        }

        [Fact]
        public void A_url_comic_moves_by_its_nav_links()
        {
            using var head = new Head();

            // At iii: (5) previous, (6) first, (7) goto; at ii: (7) first, (10) latest; at i: (5) next.
            var screens = Open(head, "johnny", "tap 5", "tap 7", "tap 5", "tap 10", "tap 7\ncomic/i");

            // At the latest episode, (5) to (8) are previous, first, goto and share. The later
            // asserts follow the path ii, i, ii, iii (latest), and then i again through goto.
            Assert.Contains("[web] http://www.johnnywander.com/comic/iii\n(5) [button_prev.png]\n(6) [button_first.png]\n(7) [button_goto.png]\n(8) [button_share.png]", screens[3]);
            Assert.Contains("[web] http://www.johnnywander.com/comic/ii\n", screens[4]);
            Assert.Contains("[web] http://www.johnnywander.com/comic/i\n(5) [button_next.png]", screens[5]);
            Assert.Contains("[web] http://www.johnnywander.com/comic/ii\n", screens[6]);
            Assert.Contains("[web] http://www.johnnywander.com/comic/iii\n", screens[7]);
            // The goto answer is the address part after the site root, here "comic/i".
            Assert.Contains("[web] http://www.johnnywander.com/comic/i\n", screens[8]);
        }

        [Fact]
        public void Alt_text_shows_the_image_title_of_the_current_episode()
        {
            using var head = new Head();

            var screens = Open(head, "dead winter", "tap 5", "tap 9");

            // At page 2, control (9) is the alt-text button, and the alert shows the title of that
            // page's image.
            Assert.Contains("[alert] Dead Winter: Alt text of page 2", screens[5]);
        }

        [Fact]
        public void Share_sends_the_current_episodes_address()
        {
            using var head = new Head();

            var screens = Open(head, "johnny", "tap 8");

            // At the latest episode (8) is the share button, as listed in screens[3], and it sends
            // the address of the episode on screen.
            Assert.Contains("[share] Share Comic: http://www.johnnywander.com/comic/iii", screens[4]);
        }
    }
}
