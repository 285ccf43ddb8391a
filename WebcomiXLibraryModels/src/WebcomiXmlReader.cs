/*
 * Parses an RSS or Atom feed stream into the episode links of one comic. ReadLinks loads the XML,
 * selects the items that match the comic's FeedType, and reads the comic's LinkElement from each
 * item. It takes the href attribute, a guid's text or the element's trimmed text. The collected
 * strings are kept only if they start with the first EpisodeTemplate entry, do not contain
 * DodgyLinkData and are well-formed absolute URIs. A null stream yields an empty list, and any
 * error while parsing is rethrown with the comic Id added.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Xml;

namespace WebcomiXLibrary.Models
{
    public class WebcomiXmlReader
    {
        public WebcomiXmlReader() { }

        /// <summary>
        /// Reads all the links from the stream 
        /// </summary>
        public async Task<List<Uri>> ReadLinks(Stream stream, GenericComic comic)
        {
            // linkData holds the raw strings from every matched item, while Items holds only the
            // filtered URIs that are returned.
            List<String> linkData = new List<String>();
            List<Uri> Items = new List<Uri>();
           
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops loading from fetching external DTDs or entities referenced by
            // the feed.
            xmlDoc.XmlResolver = null;
            if (stream != null)
            {
                try
                {
                    bool isRss = (comic.FeedType == FeedType.Rss);

                    xmlDoc.Load(stream);

                    // set up the namespace manager
                    XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);

                    // Binding this prefix lets a LinkElement that uses the feedburner prefix
                    // resolve in the XPath queries below.
                    if (comic.LinkElement.Contains("feedburner"))
                    {
                        ns.AddNamespace("feedburner", "http://rssnamespace.org/feedburner/ext/1.0"); 
                    }

                    // Atom elements sit in a default namespace, so XPath can only match them
                    // through a bound prefix. The same f prefix is added to LinkElement below.
                    if (!isRss)
                    {
                        ns.AddNamespace("f", "http://www.w3.org/2005/Atom");
                    }

                   
                    String itemNodeName = "";

                    if (isRss)
                    {
                        // RSS items are not namespaced and are matched by a path from the document
                        // root.
                        itemNodeName = "rss/channel/item";
                    }
                    else
                    {
                        itemNodeName = "//f:feed/f:entry";
                    }
                   
                    // get the links from the correct element 
                    foreach (XmlNode item in xmlDoc.SelectNodes(itemNodeName, ns))
                    {
                        
                        // For Atom, a LinkElement of link becomes f:link. RSS element names are
                        // used exactly as given.
                        XmlNode itemNode = item.SelectSingleNode(isRss? comic.LinkElement:"f:"+comic.LinkElement, ns);
                        if (itemNode != null)
                        {
                            // handle atom/feed specifically,because the href is in 
                            // attribute
                            string linkValue = "";
                            // Atom link elements keep their URL in the href attribute rather than
                            // in their text.
                            if (itemNode.Attributes.GetNamedItem("href") != null)
                            {
                                linkValue = itemNode.Attributes.GetNamedItem("href").Value;
                            }
                            else if ( 
                                      
                                        (itemNode.Attributes.GetNamedItem("isPermaLink") != null) 
                                     && (comic.LinkElement=="guid")
                                    )
                            {
                                // A guid carrying an isPermaLink attribute is taken as its text
                                // without trimming, whatever value the attribute has.
                                linkValue = itemNode.InnerText;
                            }
                            else
                            {
                                linkValue = itemNode != null ? itemNode.InnerText.Trim() : "";
                            }
                            linkData.Add(linkValue);
                        }

                    }

                  

                    if (linkData.Count > 0)
                    {
                        
                        // A link is kept only if all three tests pass. The prefix test uses
                        // CurrentCulture comparison. A string that is not a well-formed absolute
                        // URI is skipped here instead of reaching the Uri constructor.
                        foreach (string s in linkData)
                        {
                            // really hacky as elements are not consistent throughout the RSS/Atom, so make sure they are 
                            // prefixed with the correct http, and don't contain a dodgy data.
                            // not sure how else to make sure this is robust, but this  works apart
                            // from the comics for all style feeds.
                            
                            if (   (s.StartsWith(comic.EpisodeTemplate[0], StringComparison.CurrentCulture))
                                && (!(s.Contains(comic.DodgyLinkData))) 
                                && Uri.IsWellFormedUriString(s,UriKind.Absolute)
                               )
                            {
                                Items.Add(new Uri(s));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Only the caught exception's message is kept, combined with the comic Id, so
                    // callers receive a plain Exception with no inner exception.
                    throw new Exception(string.Format("Error reading RSS feed.  " +
                                                      "{0} for Id {1}", e.Message, comic.Id));
                    
                }
            }

            // The count is written only to debug output and does not affect the returned list.
            Debug.WriteLine("Links items = " + Items.Count);
            return Items;
        }
    }

}
