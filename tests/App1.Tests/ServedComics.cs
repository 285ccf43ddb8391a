/*
 * Builds a NumberComic and a UrlComic from the models library whose feed and pages come from a
 * dictionary instead of the network. Serve answers the comic's GetFileStream event with a UTF-8
 * stream for a known address, or null for an unknown one. It also adds any TrackError message to
 * the optional list. Rss builds a minimal feed with one item per link. The item element is named
 * "link", which matches LinkElement in both comics. Both comics use the same Feed address, so a
 * dictionary keyed by Feed serves either of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WebcomiXLibrary.Models;

namespace App1.Tests
{
    /// <summary>
    /// Comics of the models library whose feed and pages come from a dictionary, through the
    /// comic's own GetFileStream event, with the errors they report collected.
    /// </summary>
    static class ServedComics
    {
        public const string Feed = "http://comic.test/rss.xml";

        /// <summary>
        /// Rss("a", "b") gives
        /// "&lt;rss&gt;&lt;channel&gt;&lt;item&gt;&lt;link&gt;a&lt;/link&gt;&lt;/item&gt;&lt;item&gt;&lt;link&gt;b&lt;/link&gt;&lt;/item&gt;&lt;/channel&gt;&lt;/rss&gt;",
        /// with items in argument order.
        /// </summary>
        public static string Rss(params string[] links) =>
            "<rss><channel>" + string.Concat(links.Select(l => $"<item><link>{l}</link></item>")) + "</channel></rss>";

        public static NumberComic Number(Dictionary<string, string> pages, List<string> errors = null) =>
            Serve(new NumberComic
            {
                Id = 1,
                FeedType = FeedType.Rss,
                FeedUri = new Uri(Feed),
                LinkElement = "link",
                EpisodeTemplate = new List<string> { "http://comic.test/page/", "" },
                Format = "D",
                FirstValue = 1,
                TextValid = "",
                TextInvalid = "",
            }, pages, errors);

        public static UrlComic Url(Dictionary<string, string> pages, List<string> errors = null) =>
            Serve(new UrlComic
            {
                Id = 2,
                FeedType = FeedType.Rss,
                FeedUri = new Uri(Feed),
                LinkElement = "link",
                EpisodeTemplate = new List<string> { "http://comic.test/", "" },
                Format = "",
                FirstValue = "comic/i",
                TextValid = "",
                TextInvalid = "",
                NavElementType = "A",
                PreviousToken = "cc-prev",
                NextToken = "cc-next",
            }, pages, errors);

        static T Serve<T>(T comic, Dictionary<string, string> pages, List<string> errors) where T : GenericComic
        {
            // Pages are looked up by Uri.AbsoluteUri, so dictionary keys must be spelled the way
            // it prints them. For example, a bare host gains a trailing slash.
            comic.GetFileStream += (s, e) => e.Stream = pages.TryGetValue(e.Uri.AbsoluteUri, out string text) ? new MemoryStream(Encoding.UTF8.GetBytes(text)) : null;
            // With no list given, errors are dropped quietly.
            comic.TrackError += (s, e) => errors?.Add(e.Exception.Message);
            return comic;
        }
    }
}
