/*
 * Checks favourites end to end by running the console head as its own process against its local
 * comic sites server. Each test seeds the preferences file, runs commands and splits the output
 * with Head.Screens, where index N is what command N printed. Saved ids and positions are then
 * read back as preference lines such as FAVOURITES, NUM-55 and URL-4.
 */
using System.Linq;
using Xunit;

namespace App1.Tests
{
    /// <summary>
    /// Favourites, through the head and the comic sites server.
    /// </summary>
    public class FavouritesTests
    {
        // Help already shown and no new comics, so only what the test is about prints. A run
        // with favourites begins with "wait 1", which lets the refresh at the start finish.
        static readonly string[] Seen = { "helpFavesPage=True", "helplibraryPage=True", "helpViewComicPage=True", "LastComicCount=119" };

        [Fact]
        public void Saved_favourites_are_restored_at_their_positions_and_refreshed_under_the_overlay()
        {
            using var head = new Head();
            // Dead Winter, id 55 by its NUM-55 key, is saved at page 2 of the 3 served. Johnny
            // Wander, id 4, is saved at comic/iii, its latest. With no help or LastComicCount
            // keys, the start also shows the new comics alert.
            head.Preferences = new[] { "FAVOURITES=999,55,4", "NUM-55=2", "URL-4=comic/iii" };

            var first = Head.Screens(head.Run("wait 1", "tap 5"));
            string second = head.Run();

            // Joined to search every screen at once; both lines must still fall in one screen,
            // since the join also drops the separator's newlines.
            Assert.Contains("[loading] Updating Stuff!\n[loading hidden]", string.Join("", first));
            Assert.Contains("(5) Dead Winter {DarkGreen} | ", first[1]);
            Assert.Contains("(6) Johnny Wander {Black} | ", first[1]);
            Assert.Contains("[alert] WebcomiX: New comics have been added to the library.", first[0]);
            Assert.Contains("[web] http://deadwinter.cc/page/2", first[2]);
            Assert.DoesNotContain("[alert]", second);
        }

        [Fact]
        public void Hearts_add_and_remove_favourites_which_are_listed_saved_and_restored()
        {
            using var head = new Head();
            head.Preferences = Seen;

            // The library row's heart is (11); on the comic page, (5) is previous and (4) the heart.
            var added = Head.Screens(head.Run("tap 2", "type 4 dead winter", "tap 11", "type 4 johnny", "tap 10", "tap 5", "tap 4", "back", "tap 1"));
            string[] saved = head.Preferences;
            var removed = Head.Screens(head.Run("wait 1", "tap 2", "type 4 johnny", "tap 11", "tap 1"));

            Assert.Contains("(11) [grey_full_heart]", added[3]);
            Assert.Contains("[toast] Added to favourites", added[7]);
            Assert.Contains("(5) Dead Winter {Black} | ", added[9]);
            Assert.Contains("(6) Johnny Wander {DarkGreen} | ", added[9]);
            // URL-4 is comic/ii because the heart was tapped after stepping back once from
            // comic/iii, which also leaves Johnny Wander green; Dead Winter, hearted in the
            // library at its latest page, stays black.
            Assert.Contains("FAVOURITES=55,4", saved);
            Assert.Contains("URL-4=comic/ii", saved);
            Assert.Contains("(6) Johnny Wander {DarkGreen} | ", removed[1]);
            Assert.Contains("(5) Dead Winter {Black} | ", removed[5]);
            Assert.DoesNotContain("Johnny Wander", removed[5]);
            Assert.Contains("FAVOURITES=55", head.Preferences);
            Assert.DoesNotContain(head.Preferences, p => p.StartsWith("URL-4"));
        }

        [Fact]
        public void Favourite_names_are_coloured_green_for_new_episodes_red_for_errors_and_plain_when_all_read()
        {
            using var head = new Head();
            head.Preferences = Seen.Concat(new[] { "FAVOURITES=1,55,4", "NUM-55=2", "URL-4=comic/iii" }).ToArray();

            // TestSites serves no XKCD pages, so XKCD's refresh fails and its name turns DarkRed.
            // Dead Winter, at page 2 of 3, is green, and Johnny Wander, at its latest, is black.
            var screens = Head.Screens(head.Run("wait 1"));

            Assert.Contains("(5) Dead Winter {DarkGreen} | ", screens[1]);
            Assert.Contains("(6) Johnny Wander {Black} | ", screens[1]);
            Assert.Contains("(7) XKCD {DarkRed} | ", screens[1]);
        }
    }
}
