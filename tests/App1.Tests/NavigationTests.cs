/*
 * Tests moving between episodes with comics served from dictionaries. Number comics step by number
 * and pass over pages that fail TextValid or TextInvalid. Url comics follow a previous link found
 * by class, text, id or rel. Each AtLatest first runs CalculateLatestEpisodeAsync on a one-link
 * feed, so every move starts from a known latest. The last class loads the catalogue.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WebcomiXLibrary.Models;
using Xunit;

namespace App1.Tests
{
    public class NumberComicNavigationTests
    {
        const string Strip = "<img class=\"comic-strip\" />";

        /// <summary>
        /// The feed's only link makes page 3 both the latest and the current page; the caller's
        /// pages get the feed key added.
        /// </summary>
        static async Task<NumberComic> AtLatest(Dictionary<string, string> pages, List<string> errors = null)
        {
            pages[ServedComics.Feed] = ServedComics.Rss("http://comic.test/page/3");
            var comic = ServedComics.Number(pages, errors);
            await comic.CalculateLatestEpisodeAsync();
            return comic;
        }

        [Fact]
        public async Task Previous_passes_over_a_page_without_the_valid_text()
        {
            var comic = await AtLatest(new Dictionary<string, string>
            {
                ["http://comic.test/page/2"] = "<p>Filler</p>",
                ["http://comic.test/page/1"] = Strip,
            });
            // Page 2 lacks "comic-strip", so the step back from 3 goes past it and lands on page
            // 1.
            comic.TextValid = "comic-strip";

            await comic.GotoPrevious();

            Assert.Equal(1, comic.CurrentValue);
            Assert.Equal("http://comic.test/page/1", comic.CurrentUri.AbsoluteUri);
        }

        [Fact]
        public async Task Previous_passes_over_a_page_with_the_invalid_text()
        {
            var comic = await AtLatest(new Dictionary<string, string>
            {
                ["http://comic.test/page/2"] = "<p>Page does not exist</p>",
                ["http://comic.test/page/1"] = Strip,
            });
            comic.TextInvalid = "Page does not exist";

            await comic.GotoPrevious();

            Assert.Equal(1, comic.CurrentValue);
        }

        [Fact]
        public async Task Next_gives_up_after_fifteen_missing_pages_and_goes_back_to_where_it_was()
        {
            var errors = new List<string>();
            var comic = await AtLatest(new Dictionary<string, string>(), errors);

            // No episode pages are served, so every page after 3 is missing. Once it gives up,
            // TooManyTries is reported, page 3 is current again and BusyNavigating is back to
            // false.
            await comic.GotoNext();

            Assert.Contains(errors, e => e.Contains("TooManyTries"));
            Assert.Equal(3, comic.CurrentValue);
            Assert.Equal("http://comic.test/page/3", comic.CurrentUri.AbsoluteUri);
            Assert.False(comic.BusyNavigating);
        }
    }

    public class UrlComicNavigationTests
    {
        /// <summary>
        /// comic/ii is the latest and holds the test's page; comic/i, behind it, has no nav links.
        /// </summary>
        static async Task<UrlComic> AtLatest(string navElementType, string previousToken, string latestPage, List<string> errors = null)
        {
            var comic = ServedComics.Url(new Dictionary<string, string>
            {
                [ServedComics.Feed] = ServedComics.Rss("http://comic.test/comic/ii"),
                ["http://comic.test/comic/ii"] = latestPage,
                ["http://comic.test/comic/i"] = "<p>The first one</p>",
            }, errors);
            comic.NavElementType = navElementType;
            comic.PreviousToken = previousToken;
            await comic.CalculateLatestEpisodeAsync();
            return comic;
        }

        /// <summary>
        /// The previous link to comic/i is found by class cc-prev beside a next link, by the text
        /// Previous inside a span, by the id of a div around it, or by rel=prev beside rel=next.
        /// The last two cases use relative hrefs.
        /// </summary>
        [Theory]
        [InlineData("A", "cc-prev", "<a class=\"cc-next\" href=\"http://comic.test/comic/iii\">Next</a><a class=\"cc-prev\" href=\"http://comic.test/comic/i\">Back</a>")]
        [InlineData("A", "Previous", "<a href=\"http://comic.test/comic/i\"><span>Previous</span></a>")]
        [InlineData("ID", "prev", "<div id=\"prev\"><a href=\"/comic/i\">Back</a></div>")]
        [InlineData("REL", "prev", "<a rel=\"next\" href=\"/comic/iii\">Next</a><a rel=\"prev\" href=\"/comic/i\">Back</a>")]
        public async Task Previous_follows_the_nav_link_found_by_class_text_id_or_rel(string navElementType, string previousToken, string latestPage)
        {
            var comic = await AtLatest(navElementType, previousToken, latestPage);

            await comic.GotoPrevious();

            Assert.Equal("comic/i", comic.CurrentValue);
            Assert.Equal("http://comic.test/comic/i", comic.CurrentUri.AbsoluteUri);
            Assert.True(comic.CanGoNext);
            Assert.False(comic.CanGoPrevious);
        }

        [Fact]
        public async Task A_page_without_its_nav_link_is_reported_and_the_comic_stays_put()
        {
            var errors = new List<string>();
            // The page has only the next link, so the token cc-prev finds no class; the error is
            // reported and comic/ii stays current.
            var comic = await AtLatest("A", "cc-prev", "<a class=\"cc-next\" href=\"/comic/iii\">Next</a>", errors);

            await comic.GotoPrevious();

            Assert.Contains(errors, e => e.Contains("No classes found in HTML for token \"cc-prev\""));
            Assert.Equal("comic/ii", comic.CurrentValue);
        }

        [Fact]
        public void A_flag_that_fails_with_no_error_handler_reads_false()
        {
            // A comic made by hand has no error handler, and CanGoNext fails yet gives false
            // instead of throwing.
            var comic = new UrlComic { LatestValue = "comic/ii" };

            Assert.False(comic.CanGoNext);
        }
    }

    public class CatalogueTests
    {
        [Fact]
        public async Task The_catalogue_holds_89_comics_and_flags_those_added_after_LastComicAdded()
        {
            var collection = new ComicCollection();

            // LoadComicData fills the collection from the catalogue. 120 counts as newly added and
            // 118 does not, so the LastComicAdded boundary lies at 118 or 119.
            await collection.LoadComicData();

            Assert.Equal(89, collection.NoComics);
            Assert.Equal(89, collection.LibraryComicsList.Count);
            Assert.True(collection.GetComicById(120).IsNewlyAdded);
            Assert.False(collection.GetComicById(118).IsNewlyAdded);
        }
    }
}
