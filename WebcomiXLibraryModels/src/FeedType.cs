namespace WebcomiXLibrary.Models
{
    /// <summary>
    /// Picks which item path and link handling ReadLinks applies to a comic's feed.
    /// </summary>
    public enum FeedType
    {
        Rss,Atom
    }
}
