/*
 * Caches page text per absolute URI for one comic. Uncached pages are fetched as streams from
 * whoever handles GetFileStream, and each is unescaped once when it enters the cache. Only pages
 * that actually produced a stream are stored, so a failed fetch is tried again on the next call.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace WebcomiXLibrary.Models
{
    public class PageCache
    {
        public event EventHandler<GetFileStreamEventArgs> GetFileStream;
        private Dictionary<string, string> WebPages { get; set; } = new Dictionary<string, string>();
        public async Task<string> GetHtmlAsync(Uri uri)
        {
            string html = "";
            if (WebPages.ContainsKey(uri.AbsoluteUri))
                html = WebPages[uri.AbsoluteUri];
            else
            {
                try
                {
                    GetFileStreamEventArgs p = new GetFileStreamEventArgs { Uri = uri };
                    // Any failure here is swallowed and yields an empty, uncached result,
                    // including one in the handler or while reading.
                    GetFileStream.Invoke(this, p);

                    if (p.Stream != null)
                    {
                        using (System.IO.StreamReader r=new System.IO.StreamReader(p.Stream))
                            html = await r.ReadToEndAsync();
                        html = UnescapeString(html);
                        WebPages.Add(uri.AbsoluteUri, html);
                    }
                }
                catch (Exception)
                {

                }
            }
            return html;
        }

        /// <summary>
        /// Undoes JSON-style escaping, then percent-decoding: the text \"a%20b\" becomes "a b", and
        /// literal \n and \t pairs are removed.
        /// </summary>
        private static string UnescapeString(string html)
        {
            html = html.Replace("\\u003C", "<");
            html = html.Replace("\\n", "");
            html = html.Replace("\\t", "");
            html = html.Replace("\\\"", "\"");
            html = System.Uri.UnescapeDataString(html);
            return html;
        }

        public void StoreThis(Uri uri, string html)
        {
            if (!WebPages.ContainsKey(uri.AbsoluteUri))

                WebPages.Add(uri.AbsoluteUri, UnescapeString(html));
        }
    }
}
