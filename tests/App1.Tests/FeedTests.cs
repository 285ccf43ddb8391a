/*
 * Tests the library's feed reading and latest-episode logic directly, without the head.
 * ServedComics builds a comic from a dictionary of page text keyed by address, with
 * ServedComics.Feed as the feed's key. FeedReadingTests pass raw feed text to
 * WebcomiXmlReader.ReadLinks, and LatestEpisodeTests run CalculateLatestEpisodeAsync and check the
 * position, URI and status it leaves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using WebcomiXLibrary.Models;
using Xunit;

namespace App1.Tests
{
    public class FeedReadingTests
    {
        /// <summary>
        /// Reads the feed text as UTF-8 bytes, with a comic that has no pages. ReadLinks takes the
        /// comic for its feed type and link element, and names it in its errors.
        /// </summary>
        static Task<List<Uri>> Read(string feed, FeedType type, string linkElement)
        {
            var comic = ServedComics.Number(new Dictionary<string, string>());
            comic.FeedType = type;
            comic.LinkElement = linkElement;
            return new WebcomiXmlReader().ReadLinks(new MemoryStream(Encoding.UTF8.GetBytes(feed)), comic);
        }

        /// <summary>
        /// Each feed lists page 2 and then page 1, and the links keep that order. The spaces around
        /// the first case's second link are trimmed. In the feedburner case, the item's plain link
        /// is passed over for origLink.
        /// </summary>
        [Theory]
        [InlineData(FeedType.Rss, "link", "<rss><channel><item><link>http://comic.test/page/2</link></item><item><link> http://comic.test/page/1 </link></item></channel></rss>")]
        [InlineData(FeedType.Rss, "guid", "<rss><channel><item><guid isPermaLink=\"true\">http://comic.test/page/2</guid></item><item><guid>http://comic.test/page/1</guid></item></channel></rss>")]
        [InlineData(FeedType.Rss, "feedburner:origLink", "<rss xmlns:feedburner=\"http://rssnamespace.org/feedburner/ext/1.0\"><channel><item><link>http://feeds.test/a</link><feedburner:origLink>http://comic.test/page/2</feedburner:origLink></item><item><feedburner:origLink>http://comic.test/page/1</feedburner:origLink></item></channel></rss>")]
        [InlineData(FeedType.Atom, "link", "<feed xmlns=\"http://www.w3.org/2005/Atom\"><entry><link href=\"http://comic.test/page/2\"/></entry><entry><link href=\"http://comic.test/page/1\"/></entry></feed>")]
        public async Task Links_come_from_the_comics_link_element(FeedType type, string linkElement, string feed)
        {
            var links = await Read(feed, type, linkElement);

            Assert.Equal(new[] { "http://comic.test/page/2", "http://comic.test/page/1" }, links.Select(l => l.OriginalString));
        }

        [Fact]
        public async Task Links_off_the_episode_template_or_carrying_dodgy_data_are_dropped()
        {
            // page/3 is on another host, and the second link's page part is a long run of letters;
            // neither survives, which leaves page/2 alone.
            var links = await Read(ServedComics.Rss("http://other.test/page/3", "http://comic.test/page/QWERTYUIOPQWERTYUIOP", "http://comic.test/page/2"), FeedType.Rss, "link");

            Assert.Equal("http://comic.test/page/2", Assert.Single(links).OriginalString);
        }

        [Fact]
        public async Task A_feed_that_is_not_xml_is_an_error_naming_the_comic()
        {
            // The unclosed p makes this invalid XML; the error names the feed kind and the comic's
            // id, 1.
            var error = await Assert.ThrowsAsync<Exception>(() => Read("<html><body>Moved</p></html>", FeedType.Rss, "link"));

            Assert.Contains("Error reading RSS feed", error.Message);
            Assert.Contains("Id 1", error.Message);
        }
    }

    public class LatestEpisodeTests
    {
        [Fact]
        public async Task The_first_link_that_survives_the_round_trip_is_the_latest_and_a_first_read_starts_there()
        {
            var comic = ServedComics.Number(new Dictionary<string, string>
            {
                [ServedComics.Feed] = ServedComics.Rss("http://comic.test/page/7", "http://comic.test/page/006", "http://comic.test/page/005"),
            });
            // With Format "000", 7 is written back as page/007, not the feed's page/7, so that
            // link fails the round trip. 006 parses as 6 and gives page/006 again, so 6 is the
            // latest and, with no saved position, the starting page.
            comic.Format = "000";

            var latest = await comic.CalculateLatestEpisodeAsync();

            Assert.Equal(6, latest);
            Assert.Equal(6, comic.CurrentValue);
            Assert.Equal("http://comic.test/page/006", comic.CurrentUri.AbsoluteUri);
            Assert.Equal(ComicStatus.AllRead, comic.Status);
        }

        [Fact]
        public async Task A_reversed_feed_takes_its_last_link_and_a_saved_position_behind_it_is_new()
        {
            var comic = ServedComics.Number(new Dictionary<string, string>
            {
                [ServedComics.Feed] = ServedComics.Rss("http://comic.test/page/1", "http://comic.test/page/2", "http://comic.test/page/3"),
            });
            // ReverseFeed makes the last link, page/3, the latest. The saved position of 2 is
            // kept, and being behind 3 makes the status New.
            comic.ReverseFeed = true;
            comic.CurrentValue = 2;

            var latest = await comic.CalculateLatestEpisodeAsync();

            Assert.Equal(3, latest);
            Assert.Equal(2, comic.CurrentValue);
            Assert.Equal(ComicStatus.New, comic.Status);
        }

        [Fact]
        public async Task A_dead_comic_opens_at_its_first_episode_without_reading_its_feed()
        {
            var comic = ServedComics.Number(new Dictionary<string, string>());
            comic.IsDead = true;
            comic.LatestValue = 9;
            // Any fetch through GetFileStream throws here, so a pass shows the feed was not read;
            // the latest is the LatestValue that was set, 9.
            comic.GetFileStream += (s, e) => throw new InvalidOperationException("the feed was read");

            var latest = await comic.CalculateLatestEpisodeAsync();

            Assert.Equal(9, latest);
            Assert.Equal("http://comic.test/page/1", comic.CurrentUri.AbsoluteUri);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not a feed")]
        [InlineData("<rss><channel></channel></rss>")]
        public async Task A_feed_that_cannot_be_read_gives_no_episode_and_fails(string feed)
        {
            // The three cases are no feed page, text that is not XML, and RSS with no items; each
            // gives null and Failed.
            var pages = new Dictionary<string, string>();
            if (feed != null)
                pages[ServedComics.Feed] = feed;
            var comic = ServedComics.Number(pages);

            Assert.Null(await comic.CalculateLatestEpisodeAsync());
            Assert.Equal(ComicStatus.Failed, comic.Status);
        }
    }
}
