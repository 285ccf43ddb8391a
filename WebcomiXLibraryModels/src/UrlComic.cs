/*
 * Addresses episodes by a path string relative to the site root and moves between them by scraping
 * the current page for its next or previous link. FindUrlInPage loads the page through the comic's
 * PageCache and looks for a navigation element by id, by rel, or by tag with a class or inner-text
 * match. It takes the first href found and turns it into the new CurrentValue.
 * SetCurrentEpisodeUri then puts that path back between the template prefix and suffix.
 * Comparisons are string equality, so Before and After only say whether two positions differ.
 */
using HtmlAgilityPack;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System;

namespace WebcomiXLibrary.Models
{

    public class UrlComic : GenericComic
    {

        /// <summary>
        /// Chooses the search: ID finds the element whose id equals the token, REL finds anchors
        /// whose rel equals the token, and any other value is used as a tag name.
        /// </summary>
        public string NavElementType { get; set; }

        public string PreviousToken { get; set; }

        public string NextToken { get; set; }


        override protected async Task<Uri> SetCurrentEpisodeUri()
        {
            string url = EpisodeTemplate[0] + ObjectToString(CurrentValue) + EpisodeTemplate[1];
            CurrentUri = new Uri(url);
            SetNewStatus();
            return CurrentUri;
        }
        public override object StringToObject(string data)
        {
            return data;
        }

        public override string ObjectToString(object data)
        {
            return (string)data;
        }

        public override string PreferenceName()
        {
            return $"URL-{Id}";
        }
        /// <summary>
        /// Positions have no order, so both tests are plain inequality; CanGoPrevious is therefore
        /// true whenever the current page is not the first.
        /// </summary>
        public override bool Before(object x)
        {
            return !(CurrentValue.Equals(x));
        }
        public override bool After(object x)
        {
            return !(CurrentValue.Equals(x));

        }

        public override bool AreEquals(object x)
        {
            return CurrentValue.Equals(x);
        }

        
        protected async override Task IncCurrentAsync()
        {
            // Moves CurrentValue to the target of the current page's link for the token; when no
            // link is found it throws, and GotoNext catches that and undoes the move.
            await FindUrlInPage(NextToken);
        }

        protected async override Task DecCurrentAsync()
        {
            await FindUrlInPage(PreviousToken);
        }

        /// <summary>
        /// Pages come through PageCache, so returning to a visited page reuses its stored text.
        /// </summary>
        async Task<HtmlDocument> GetHtmlAsync()
        {
            try
            {
                string html = await PageCache.GetHtmlAsync(CurrentUri);
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(html);
                return doc;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Takes the node's own href, otherwise the first href among its descendants in document
        /// order; returns an empty string when there is none.
        /// </summary>
        string GetUriFromHtml(HtmlNode node)
        {
            string result = "";
            try
            {
                if (node.Attributes.Contains("href"))
                {
                    result = node.GetAttributeValue("href", "");
                    return result;
                }
                foreach (HtmlNode e in node.Descendants())
                {
                    if (e.Attributes.Contains("href"))
                    {
                        result = e.GetAttributeValue("href", "");
                        return result;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        void GetCurrentValueFromUri(string uri)
        {
            try
            {
                if (uri.StartsWith("http"))
                {
                    // The strip uses the current host, so a link to another host keeps its full
                    // address in CurrentValue.
                    CurrentValue = uri.Replace(CurrentUri.Scheme + "://" + CurrentUri.Host + "/", "").Replace("\\", "");
                }
                if (uri.StartsWith("/"))
                {
                    uri = uri.Substring(1);
                    CurrentValue = uri;
                }
            }
            catch (Exception)
            {
                throw;

            }
        }

        async Task FindUrlInPage(string token)
        {
            bool found = false;
            try
            {
                HtmlDocument doc = await GetHtmlAsync();
                if (NavElementType == "ID")
                {
                    var node = doc.GetElementbyId(token);
                    if (node != null)
                    {
                        string uri = GetUriFromHtml(node);
                        if (!string.IsNullOrWhiteSpace(uri))
                        {
                            GetCurrentValueFromUri(uri);
                            found = true;
                        }
                    }
                }
                else if (NavElementType == "REL")
                {
                    // Only the first anchor with this rel that carries a non-empty href is used.
                    var nodes = doc.DocumentNode.Descendants("A").Where(node => node.Attributes["rel"] != null && node.Attributes["rel"].Value == token);
                    if (nodes.Count() != 0)
                    {
                        foreach (var node in nodes)
                        {
                            string uri = GetUriFromHtml(node);
                            if (uri.Length > 0)
                            {
                                GetCurrentValueFromUri(uri);
                                found = true;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Class matches are tried first. Only when none yields a link is any element
                    // of that tag whose inner HTML contains the token tried, such as a link whose
                    // text is the token.
                    var nodes = doc.DocumentNode.Descendants(NavElementType).Where(node => node.HasClass(token));
                    if (nodes.Count() != 0)
                    {
                        foreach (var node in nodes)
                        {
                            string uri = GetUriFromHtml(node);
                            if (uri.Length > 0)
                            {
                                GetCurrentValueFromUri(uri);
                                found = true;
                                break;
                            }
                        }
                    }
                    if (!found)
                    {
                        nodes = doc.DocumentNode.Descendants(NavElementType).Where(node => node.InnerHtml.Contains(token));
                        if (nodes.Count() != 0)
                        {
                            foreach (var node in nodes)
                            {
                                string uri = GetUriFromHtml(node);
                                if (uri.Length > 0)
                                {
                                    GetCurrentValueFromUri(uri);
                                    found = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Throwing here aborts the whole move: GotoNext or GotoPrevious catches it and
                // restores the start position instead of trying again.
                if (!found)
                {
                    throw new Exception($"==({Id}) ERROR No classes found in HTML for token \"{token}\"");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
