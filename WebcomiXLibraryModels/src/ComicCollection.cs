/*
 * Builds a fixed catalogue of comic entries in memory, keyed by Id, and keeps two views of it
 * sorted by name: every entry, and favourites only. LoadComicData fills the dictionary inside one
 * try block, flags entries whose Id is above the shared LastComicAdded threshold, then rebuilds
 * both views and sets IsLoaded. A status refresher made in the constructor holds a reference back
 * to the collection. Its progress and completion events are re-raised with the collection as
 * sender, and completion also rebuilds the library view. After changing favourite marks, callers
 * run UpdateFavourites so the favourites view and its event follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WebcomiXLibrary.Models
{
    /// <summary>
    /// Holds the built-in catalogue keyed by Id, with two sorted views: the whole library, and
    /// favourites only. It forwards progress from a background status refresher.
    /// </summary>
    public class ComicCollection
    {
        /// <summary>
        /// Keyed by the same number as each entry's Id. The Ids are not contiguous, with gaps such
        /// as 9 to 13, so code must not treat Id as a position.
        /// </summary>
        private Dictionary<int, GenericComic> Comics = new Dictionary<int, GenericComic>();
        /// <summary>
        /// Holds only favourites, ordered by Name. It is replaced wholesale on each rebuild, so
        /// setting it from outside is overwritten by the next rebuild.
        /// </summary>
        public List<GenericComic> FavouritesComicsList { get; set; } = new List<GenericComic>();
        /// <summary>
        /// Holds every entry, ordered by Name in the current culture. It is replaced on load and at
        /// the end of every refresh.
        /// </summary>
        public List<GenericComic> LibraryComicsList { get; set; } = new List<GenericComic>();
        /// <summary>
        /// Sorted during load with the default string comparer. Nothing in this class adds to it.
        /// </summary>
        public List<string> Categories { get; set; } = new List<string>();
        /// <summary>
        /// Static, so every ComicCollection in the process shares one threshold. Changing it before
        /// a load changes which entries that load flags as newly added. The comparison is a strict
        /// "greater than", so the entry whose Id equals this value is not flagged.
        /// </summary>
        public static int LastComicAdded { get; set; } = 119;

        /// <summary>
        /// In this class it is raised only from UpdateFavourites, through
        /// OnCollectionFavouritesChanged, and always with EventArgs.Empty. LoadComicData rebuilds
        /// the favourites list without raising it. A subscriber that needs the first set of
        /// favourites must read FavouritesComicsList once the load has finished, rather than wait
        /// for this event.
        /// </summary>
        public event EventHandler CollectionFavouritesChanged;
        /// <summary>
        /// The refresher's ComicStatusArgs object is passed on as it arrives; only the sender
        /// changes, to this collection. The forwarding is a direct synchronous call, so handlers
        /// run on whatever thread raised the refresher's own event. A handler that touches UI state
        /// must marshal the work itself.
        /// </summary>
        public event EventHandler<ComicStatusArgs> RefreshedAComic;
        /// <summary>
        /// Raised only after LibraryComicsList has been rebuilt. Both lists hold the same entry
        /// objects as the dictionary, so a change the refresher makes to an entry's fields shows
        /// through either list at once. A rebuild changes only which entries a list holds and in
        /// what order.
        /// </summary>
        public event EventHandler RefreshFinished;
        /// <summary>
        /// False while a load is running, and true after a load even if the load stopped early.
        /// </summary>
        public bool IsLoaded { get; set; }
        /// <summary>
        /// Has no access modifier, so it is private. It is assigned once, in the constructor, and
        /// never reassigned in this class. Every StartFavouritesRefresh and ResetLastRefreshDates
        /// call therefore reaches the same refresher, with the same two event subscriptions already
        /// in place.
        /// </summary>
        StatusRefresher StatusRefresher { get; set; }

        /// <summary>
        /// The refresher receives this collection and its events are subscribed at once. Progress
        /// is forwarded even for a refresh started before LoadComicData has run.
        /// </summary>
        public ComicCollection()
        {
            // The refresher keeps a reference to this collection, and this collection keeps one to
            // the refresher. The two share a lifetime.
            StatusRefresher = new StatusRefresher(this);
            // Subscribed before any refresh can be started through this collection, so no progress
            // report is lost. The handlers are never removed. The refresher's delegate list keeps
            // a reference to this collection for as long as the refresher itself is reachable.
            StatusRefresher.RefreshedAComic += OnRefreshedAComic;
            // Completion goes through OnRefreshFinished rather than straight to outside
            // subscribers. That detour lets the library list be rebuilt before any handler of this
            // collection's RefreshFinished event runs.
            StatusRefresher.RefreshFinished += OnRefreshFinished;
        }

        /// <summary>
        /// Builds the catalogue in memory, flags recent titles, then rebuilds both sorted lists.
        /// IsLoaded stays false for the whole load. A second call on the same instance throws on
        /// the first Add because key 1 already exists. The first set of entries then stays in place
        /// and only the lists are rebuilt.
        /// </summary>
        public async Task LoadComicData()
        {
            // The body contains no await, so the whole load runs synchronously on the caller's
            // thread, including the final IsLoaded = true. The returned Task is already complete
            // when the caller gets it. A false value here can only be seen by code on another
            // thread reading during the load, or after outside code sets the public setter.
            IsLoaded = false;
            // The try also covers Categories.Sort and the newly-added flags. The catch is empty:
            // it records nothing and rethrows nothing. After a failed load, the only sign is a
            // smaller NoComics, and lists that hold only the entries added before the failure.
            try
            {
                // Every Add below sits in one try block. A repeated key makes Dictionary.Add throw
                // ArgumentException, and a malformed address makes the Uri constructor throw
                // UriFormatException. Either one jumps to the catch, so every entry after the
                // failing one is skipped. The key must equal the entry's Id, because GetComicById
                // looks entries up by key while the newly-added check reads Id.
                Comics.Add(1, new NumberComic
                {
                    Id = 1,
                    Name = "XKCD",
                    Description = "Comics of romance and math humor",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://xkcd.com/rss.xml"),
                    EpisodeTemplate = new List<string>() { "https://xkcd.com/", "/" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Geek",
                    AltTextToken = "imgs.xkcd.com/comics/",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // With Format "D", an integer gets no zero padding: 7 formats as "7".
                Comics.Add(2, new NumberComic
                {
                    Id = 2,
                    Name = "Diesel Sweeties",
                    Description = "Love and Pixels",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://www.dieselsweeties.com/ds-unifeed.xml"),
                    EpisodeTemplate = new List<string>() { "https://www.dieselsweeties.com/ics/", "/" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Geek",
                    AltTextToken = "",
                    YearStarted = 2000,
                    IsDead = false,
                });
                // Id 3 is a NumberComic whose template ends in a query parameter, with an empty
                // second part. Its feed address uses https while its template prefix uses http, so
                // code must not assume the two share a scheme. Its AltTextToken is one short word,
                // looser than the host and path fragments that entries 1 and 18 use.
                Comics.Add(3, new NumberComic
                {
                    Id = 3,
                    Name = "Dinosaur Comic",
                    Description = "Funny Dinosaurs",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("https://www.qwantz.com/rssfeed.php"),
                    EpisodeTemplate = new List<string>() { "http://www.qwantz.com/index.php?comic=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "comic",
                    YearStarted = 2003,
                    IsDead = false,
                });
                // A UrlComic takes a string path as FirstValue, while a NumberComic takes an
                // integer. Entries of this type also carry NavElementType, NextToken and
                // PreviousToken. NumberComic entries never set them here.
                Comics.Add(4, new UrlComic
                {
                    Id = 4,
                    Name = "Johnny Wander",
                    Description = "Actually this is a number of different stories on the same site.  They include Barbarous, Lucky Penny and a few others.",
                    PatreonName = "johnnywander",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/i",
                    LatestValue = null,
                    FeedUri = new Uri("http://www.johnnywander.com/rss.php"),
                    EpisodeTemplate = new List<string>() { "http://www.johnnywander.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2008,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "cc-next",
                    PreviousToken = "cc-prev",
                });
                // Id 5 is the first NumberComic in key order with a non-empty PatreonName; Id 4
                // before it is a UrlComic. Format D adds no padding, so a page number of 250 is
                // written as 250. Genre is a free string, so a different spelling or letter case
                // here would be a different Genre value.
                Comics.Add(5, new NumberComic
                {
                    Id = 5,
                    Name = "Questionable Content",
                    Description = "Centers around an average frustrated 20-something music nerd, his PC and Faye",
                    PatreonName = "jephjacques",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://www.questionablecontent.net/QCRSS.xml"),
                    EpisodeTemplate = new List<string>() { "http://questionablecontent.net/view.php?comic=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Id 6 has a feed address on http and a template on https. LatestValue is null, so
                // no last page is set. Its template's second part is empty, unlike entries such as
                // 1, 2 and 21, whose second part is "/".
                Comics.Add(6, new NumberComic
                {
                    Id = 6,
                    Name = "Megatokyo",
                    Description = "Two hardcore American gamers get stuck in Tokyo with no money",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://megatokyo.com/rss/megatokyo.xml"),
                    EpisodeTemplate = new List<string>() { "https://megatokyo.com/strip/", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2000,
                    IsDead = false,
                });
                // Id 7 is the only UrlComic whose FirstValue begins with a slash. It also ends
                // with one. Its template prefix already ends in a slash, so anyone building
                // addresses from these two values should check how they meet. It is also the only
                // entry with the ir-next and ir-prev tokens.
                Comics.Add(7, new UrlComic
                {
                    Id = 7,
                    Name = "Loading Artist",
                    Description = "Loosely based on the life of an artist who wants to get better and get noticed",
                    PatreonName = "LoadingArtist",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "/comic/born/",
                    LatestValue = null,
                    FeedUri = new Uri("https://loadingartist.com/feed"),
                    EpisodeTemplate = new List<string>() { "https://loadingartist.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "ir-next",
                    PreviousToken = "ir-prev",
                });
                // Id 8 is the last entry before a gap in the keys. No entries 9 to 13 exist, so
                // GetComicById(9) returns null. Its template ends in a page query parameter with
                // an empty second part. It keeps Format D, so page 7 is written as 7.
                Comics.Add(8, new NumberComic
                {
                    Id = 8,
                    Name = "Quantum Vibe",
                    Description = "One mad scientist sets off with his sparky young assistant, on a tour through the Solar System",
                    PatreonName = "scottbieser",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://www.quantumvibe.com/qvrss"),
                    EpisodeTemplate = new List<string>() { "http://www.quantumvibe.com/strip?page=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Id 14 is a UrlComic whose FirstValue is a date-shaped path ending in a slash.
                // Its navigation tokens, comic-nav-next and comic-nav-previous, are the pair most
                // often used across the catalogue. An edit to one of these entries' tokens
                // therefore does not reach the others, because each entry holds its own strings.
                Comics.Add(14, new UrlComic
                {
                    Id = 14,
                    Name = "Scenes from a Multiverse",
                    Description = "Multistuff",
                    PatreonName = "jonrosenberg",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/2010/06/14/parenthood/",
                    LatestValue = null,
                    FeedUri = new Uri("http://amultiverse.com/feed/"),
                    EpisodeTemplate = new List<string>() { "http://amultiverse.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous",
                });
                // The only entry whose LinkElement is an empty string.
                Comics.Add(15, new UrlComic
                {
                    Id = 15,
                    Name = "Grrl Power",
                    Description = "A webcomic about superheroines",
                    PatreonName = "davebarrack",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "archives/comic/gp0001/",
                    LatestValue = null,
                    FeedUri = new Uri("http://feeds.feedburner.com/GrrlPower"),
                    EpisodeTemplate = new List<string>() { "https://grrlpowercomic.com/", "" },
                    LinkElement = "",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Superhero",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous",
                });
                // Every entry marked IsDead in this catalogue also sets a LatestValue. Ongoing
                // titles mostly leave it null.
                Comics.Add(17, new UrlComic
                {
                    Id = 17,
                    Name = "The Adventures of Dr. McNinja",
                    Description = "In a world where a doctor can also be a ninja, you can expect many things",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "archives/comic/0p1/",
                    LatestValue = "archives/comic/33p147/",
                    FeedUri = new Uri("http://drmcninja.com/feed/"),
                    EpisodeTemplate = new List<string>() { "http://drmcninja.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Superhero",
                    AltTextToken = "",
                    YearStarted = 2003,
                    IsDead = true,
                    NavElementType = "A",
                    NextToken = "next",
                    PreviousToken = "prev",
                });
                // Id 18 is a dead NumberComic with a closed range: FirstValue 1 and LatestValue
                // 1243. With Format D, the last page is written as 1243. Its AltTextToken combines
                // a host name and a path segment, which makes it one of the longer tokens here.
                Comics.Add(18, new NumberComic
                {
                    Id = 18,
                    Name = "A Softer World",
                    Description = "Philosophical photo comic",
                    PatreonName = "joeycomeau",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = 1243,
                    FeedUri = new Uri("http://asofterworld.com/rssfeed.php"),
                    EpisodeTemplate = new List<string>() { "http://www.asofterworld.com/index.php?id=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Philosophical",
                    AltTextToken = "www.asofterworld.com/clean",
                    YearStarted = 2010,
                    IsDead = true,
                });
                // The only entry that sets PreferHttps. It is also one of two entries that set
                // DodgyLinkData, both to the same value.
                Comics.Add(19, new UrlComic
                {
                    Id = 19,
                    Name = "Buttersafe",
                    Description = "These comics will have pictures and probably some words. Nothing else is guaranteed",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "2007/04/03",
                    LatestValue = null,
                    FeedUri = new Uri("http://buttersafe.com/feed/"),
                    EpisodeTemplate = new List<string>() { "http://www.buttersafe.com/", "" },
                    LinkElement = "guid",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "",
                    YearStarted = 2007,
                    IsDead = false,
                    PreferHttps = true,
                    DodgyLinkData = "/?p=",
                    NavElementType = "REL",
                    NextToken = "next",
                    PreviousToken = "prev",
                });
                // One of three entries with a non-empty TextInvalid. The others are 29 and 32.
                Comics.Add(20, new NumberComic
                {
                    Id = 20,
                    Name = "A Girl and Her Fed",
                    Description = "The story of a Girl being watched by government agents",
                    PatreonName = "KBSpangler",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://www.agirlandherfed.com/rss-1.xml"),
                    EpisodeTemplate = new List<string>() { "http://www.agirlandherfed.com/1.", ".html" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "Comic for 16 October 2006",
                    TextValid = "",
                    Genre = "Action",
                    AltTextToken = "img/strip/",
                    YearStarted = 2006,
                    IsDead = false,
                });
                // Uses the namespace-prefixed element name "feedburner:origLink" rather than
                // "link". It is also the only entry with a non-empty TextValid.
                Comics.Add(21, new NumberComic
                {
                    Id = 21,
                    Name = "Looking For Group",
                    Description = "The Comic follows the adventures of Cale'Anon and Richard, as well as their companions",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://feeds.feedburner.com/LookingForGroup"),
                    EpisodeTemplate = new List<string>() { "https://www.lfg.co/page/", "/" },
                    LinkElement = "feedburner:origLink",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = @"<div id=""comic"">",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2006,
                    IsDead = false,
                });
                // Id 25 has the only navigation tokens that start with a capital letter, Next and
                // Prev; every other entry uses lower case. Its YearStarted of 1998 is the earliest
                // in the catalogue, shared with Id 46. Its FirstValue is a path with no trailing
                // slash.
                Comics.Add(25, new UrlComic
                {
                    Id = 25,
                    Name = "PvP",
                    Description = "The adventures of a fictional video game magazine company and its employees",
                    PatreonName = "scottkurtz",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/archive/1998/05",
                    LatestValue = null,
                    FeedUri = new Uri("http://pvponline.com/feed"),
                    EpisodeTemplate = new List<string>() { "http://pvponline.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Games",
                    AltTextToken = "",
                    YearStarted = 1998,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "Next",
                    PreviousToken = "Prev",
                });
                // Uses NavElementType "ID". Other entries use "A", "REL", "PEL", "SPAN", "DIV" or
                // "LI".
                Comics.Add(27, new UrlComic
                {
                    Id = 27,
                    Name = "Little Gamers",
                    Description = "Hot swedish love",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "2000/12/01/99/",
                    LatestValue = null,
                    FeedUri = new Uri("https://feeds2.feedburner.com/little-gamers/XrRa"),
                    EpisodeTemplate = new List<string>() { "https://www.little-gamers.com/", "" },
                    LinkElement = "feedburner:origLink",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Games",
                    AltTextToken = "",
                    YearStarted = 2000,
                    IsDead = false,
                    NavElementType = "ID",
                    NextToken = "next",
                    PreviousToken = "previous",
                });
                // Id 29 sets TextInvalid and reads links from the guid element. Only Ids 19, 29,
                // 31 and 77 use guid. Its AltTextToken is a host and path fragment. Its Name is
                // spelled as written here, and the library list sorts on that exact spelling.
                Comics.Add(29, new NumberComic
                {
                    Id = 29,
                    Name = "Abstruce Goose",
                    Description = "A webcomic......... that is all",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://feeds.feedburner.com/AbstruseGoose"),
                    EpisodeTemplate = new List<string>() { "https://abstrusegoose.com/", "" },
                    LinkElement = "guid",
                    Format = "D",
                    TextInvalid = "Page does not exist",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "abstrusegoose.com/strips",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Id 30 is a NumberComic whose template ends in a strip_id query parameter. Id 102
                // uses the same parameter name on a different host. It has a PatreonName and no
                // LatestValue, so its range is open-ended.
                Comics.Add(30, new NumberComic
                {
                    Id = 30,
                    Name = "VG Cats",
                    Description = "Video games and cats",
                    PatreonName = "VGCats",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://www.vgcats.com/vgcats.rdf.xml"),
                    EpisodeTemplate = new List<string>() { "http://www.vgcats.com/comics/?strip_id=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Games",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Id 31 is a NumberComic that reads links from the guid element, while the other
                // guid entries, 19 and 77, are UrlComic objects. Its template's second part is
                // "/". With Format D, page 12 is written as 12, with no padding.
                Comics.Add(31, new NumberComic
                {
                    Id = 31,
                    Name = "Left Handed Toons",
                    Description = "Left-Handed Toons... By Right Handed People!",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://feeds.feedburner.com/lefthandedtoons/awesome"),
                    EpisodeTemplate = new List<string>() { "http://www.lefthandedtoons.com/", "/" },
                    LinkElement = "guid",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Starts at 45 and ends at 7061, so not every number in that range needs to be a
                // page.
                Comics.Add(32, new NumberComic
                {
                    Id = 32,
                    Name = "Little Dee",
                    Description = "An all-ages funny-strip about a little girl lost in the woods and the three animals who care for her",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 45,
                    LatestValue = 7061,
                    FeedUri = new Uri("http://www.littledee.net/?feed=rss2"),
                    EpisodeTemplate = new List<string>() { "http://www.littledee.net/?p=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "Sorry, no posts matched your criteria",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = true,
                });
                // Id 34 is dead, with range 1 to 3548. Its template's second part is ".html", as
                // it is for Ids 20, 50 and 66. It keeps Format D, so page 7 is 7, while 50 and 66
                // pad with D4 to give 0007.
                Comics.Add(34, new NumberComic
                {
                    Id = 34,
                    Name = "Surviving The World",
                    Description = "Daily Lessons in Science, Literature, Love, and Life . . .",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = 3548,
                    FeedUri = new Uri("http://survivingtheworld.net/feed.xml"),
                    EpisodeTemplate = new List<string>() { "http://survivingtheworld.net/Lesson", ".html" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Philosophical",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = true,
                });
                // Id 36 is a UrlComic whose FirstValue is a single slug ending in a slash, with no
                // directory before it. Its pager--next and pager--prev tokens appear on no other
                // entry. Genre Philosophical is shared with Ids 18, 34 and 104.
                Comics.Add(36, new UrlComic
                {
                    Id = 36,
                    Name = "Cat & Girl",
                    Description = "About a cat, a girl, and experimental metanarrative",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "cat-and-girl-versus-the-abandoned-house/",
                    LatestValue = null,
                    FeedUri = new Uri("http://catandgirl.com/?feed=rss2"),
                    EpisodeTemplate = new List<string>() { "http://catandgirl.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Philosophical",
                    AltTextToken = "",
                    YearStarted = 2008,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "pager--next",
                    PreviousToken = "pager--prev",
                });
                // The only entry with NavElementType "PEL".
                Comics.Add(37, new UrlComic
                {
                    Id = 37,
                    Name = "Least I Could Do",
                    Description = "It is a bit rude!",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/20081109",
                    LatestValue = null,
                    FeedUri = new Uri("http://feeds.feedburner.com/LICD"),
                    EpisodeTemplate = new List<string>() { "https://leasticoulddo.com/comic/", "" },
                    LinkElement = "feedburner:origLink",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Mature",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "PEL",
                    NextToken = "next",
                    PreviousToken = "prev",
                });
                // The second template part here is a query fragment rather than a path ending.
                Comics.Add(39, new NumberComic
                {
                    Id = 39,
                    Name = "Altermeta",
                    Description = "Altermeta is about a group of teenage outcasts that are just dealing with the boredom of small town life however they can.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = 178,
                    FeedUri = new Uri("http://feeds.feedburner.com/Altermeta"),
                    EpisodeTemplate = new List<string>() { "http://altermeta.net/archive.php?comic=", "&view=showfiller" },
                    LinkElement = "feedburner:origLink",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Furry",
                    AltTextToken = "",
                    YearStarted = 2009,
                    IsDead = true,
                });
                // Id 41 has its feed address on https and its template prefix on http, the same
                // mismatch as Ids 3, 110 and 116. The template ends in a query parameter with an
                // empty second part. Format D means page 1 is written as 1.
                Comics.Add(41, new NumberComic
                {
                    Id = 41,
                    Name = "Gunnerkrigg Court",
                    Description = "A science-fantasy webcomic",
                    PatreonName = "gunnerkrigg",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("https://www.gunnerkrigg.com/rss.xml"),
                    EpisodeTemplate = new List<string>() { "http://www.gunnerkrigg.com/?p=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2005,
                    IsDead = false,
                });
                // Id 42 is dead, with range 1 to 900, and its template's second part is empty. It
                // is a NumberComic, so FirstValue and LatestValue are integers here, unlike the
                // dead UrlComic entries, whose limits are path strings.
                Comics.Add(42, new NumberComic
                {
                    Id = 42,
                    Name = "Gunshow",
                    Description = "Gunshow is a comic about a lot of different things.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = 900,
                    FeedUri = new Uri("http://gunshowcomic.com/rss.xml"),
                    EpisodeTemplate = new List<string>() { "http://gunshowcomic.com/", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "",
                    YearStarted = 2008,
                    IsDead = true,
                });
                // Id 43 started in 1999, the only entry with that year. Its template ends in a
                // query parameter. Its feed and template prefix both use http but differ in host
                // prefix, so the two should be treated as separate addresses.
                Comics.Add(43, new NumberComic
                {
                    Id = 43,
                    Name = "PHD Comic",
                    Description = "About graduate students, by a university professor",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://phdcomics.com/gradfeed.php"),
                    EpisodeTemplate = new List<string>() { "http://www.phdcomics.com/comics.php?f=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Geek",
                    AltTextToken = "",
                    YearStarted = 1999,
                    IsDead = false,
                });
                // The template host includes an explicit port number, which the Uri form of the
                // feed address does not.
                Comics.Add(45, new NumberComic
                {
                    Id = 45,
                    Name = "Shi Long Pang",
                    Description = "Shi Long Pang is an historical fiction/fantasy about a wandering Shaolin monk in 17th century China.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://shilongpang.com/rss"),
                    EpisodeTemplate = new List<string>() { "http://www.shilongpang.com:65000/?number=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Id 46's template prefix ends in a hyphen, so whatever follows it sits right
                // after that hyphen. Its AltTextToken is a path fragment with no host. YearStarted
                // is 1998, equal to the earliest year in the catalogue.
                Comics.Add(46, new NumberComic
                {
                    Id = 46,
                    Name = "Puck",
                    Description = "Puck is vaguely (make that VERY vaguely) based upon the character from Shakespeare.",
                    PatreonName = "puckcomics",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://www.puckcomics.com/?feed=rss2"),
                    EpisodeTemplate = new List<string>() { "http://www.puckcomics.com/?comic=puck-", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "wp-content/uploads",
                    YearStarted = 1998,
                    IsDead = false,
                });
                // Starts numbering at 300 rather than 1.
                Comics.Add(47, new NumberComic
                {
                    Id = 47,
                    Name = "The Devils Panties",
                    Description = "It's not Satanic Porn",
                    PatreonName = "jenniebreeden",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 300,
                    LatestValue = null,
                    FeedUri = new Uri("http://thedevilspanties.com/feed"),
                    EpisodeTemplate = new List<string>() { "https://thedevilspanties.com/archives/", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Mature",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Id 49 is a UrlComic even though its FirstValue ends in a number. FirstValue is
                // therefore a string, and Format is empty, so no numeric padding applies. Its
                // Genre, Life, is shared only with Id 91.
                Comics.Add(49, new UrlComic
                {
                    Id = 49,
                    Name = "2 Guys and Guy",
                    Description = "A strip about the lives of Frank, Wayne and Guy, a group of friends which best is described as “less than perfect people”.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "archives/4",
                    LatestValue = null,
                    FeedUri = new Uri("http://twogag.com/comic/rss"),
                    EpisodeTemplate = new List<string>() { "http://twogag.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Life",
                    AltTextToken = "",
                    YearStarted = 2011,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "cc-next",
                    PreviousToken = "cc-prev",
                });
                // Format "D4" is a standard numeric format: 7 becomes "0007" and 12345 stays
                // "12345", since the width is a minimum.
                Comics.Add(50, new NumberComic
                {
                    Id = 50,
                    Name = "Order of the Stick",
                    Description = "Stick man adventure gaming",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://www.giantitp.com/comics/oots.rss"),
                    EpisodeTemplate = new List<string>() { "http://www.giantitp.com/comics/oots", ".html" },
                    LinkElement = "link",
                    Format = "D4",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2003,
                    IsDead = false,
                });
                // The only entry with NavElementType "SPAN". It is also one of the entries whose
                // EpisodeTemplate ends in "/".
                Comics.Add(52, new UrlComic
                {
                    Id = 52,
                    Name = "Perry Bible Fellowship",
                    Description = "Offbeat comic strip",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comics/stiff-breeze/",
                    LatestValue = null,
                    FeedUri = new Uri("https://pbfcomics.com/feed/"),
                    EpisodeTemplate = new List<string>() { "https://pbfcomics.com/", "/" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "SPAN",
                    NextToken = "pbf-nav-next",
                    PreviousToken = "pbf-nav-previous",
                });
                // Id 53's FirstValue begins with a question mark, so it is a query string, not a
                // path. Only Ids 53, 69 and 71 start that way. YearStarted 2016 is among the later
                // years, but 53 is below LastComicAdded, so it is not flagged as new.
                Comics.Add(53, new UrlComic
                {
                    Id = 53,
                    Name = "Kohta The Samurai",
                    Description = "A Mature Fantasy Online Comic.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "?comic=chapter-01-page-01-jpg-3",
                    LatestValue = null,
                    FeedUri = new Uri("http://kohtathesamurai.com/?feed=rss2"),
                    EpisodeTemplate = new List<string>() { "http://kohtathesamurai.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2016,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous",
                });
                // Starts at 1901 rather than 1 and ends at 8130. With Format "D6", 1901 becomes
                // "001901".
                Comics.Add(54, new NumberComic
                {
                    Id = 54,
                    Name = "Homestuck",
                    Description = "AKA MS Paint Adventure",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1901,
                    LatestValue = 8130,
                    FeedUri = new Uri("http://www.mspaintadventures.com/rss/rss.xml"),
                    EpisodeTemplate = new List<string>() { "http://www.mspaintadventures.com/?s=6&p=", "" },
                    LinkElement = "link",
                    Format = "D6",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = true,
                });
                // Id 55's AltTextToken begins and ends with a slash, unlike the host-first tokens
                // of Ids 1, 18 and 29. It has a PatreonName and an open range. With Format D, page
                // 300 is written as 300.
                Comics.Add(55, new NumberComic
                {
                    Id = 55,
                    Name = "Dead Winter",
                    Description = "An action-filled modern fantasy/sci-fi horror story about a post- apocalypse living-dead zombie infested present-day world",
                    PatreonName = "deadwinter",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://deadwinter.cc/dwrss.xml"),
                    EpisodeTemplate = new List<string>() { "http://deadwinter.cc/page/", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "/static/page/strip/",
                    YearStarted = 2007,
                    IsDead = false,
                });
                // The navigation tokens here are image file names rather than class names, unlike
                // most "A" entries.
                Comics.Add(56, new UrlComic
                {
                    Id = 56,
                    Name = "Powernap",
                    Description = "In man's struggle against the world, bet on the world.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "d/20201029.html",
                    LatestValue = null,
                    FeedUri = new Uri("http://powernapcomic.com/rss.xml"),
                    EpisodeTemplate = new List<string>() { "http://www.powernapcomic.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2011,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "next.jpg",
                    PreviousToken = "previous.jpg",
                });
                // Id 57 uses the navi-next and navi-prev tokens, which Ids 112 and 125 share; Id
                // 120 uses longer variants ending in -in. Its FirstValue is a date-shaped path
                // with a trailing slash. Its template prefix ends in a slash, and its second part
                // is empty.
                Comics.Add(57, new UrlComic
                {
                    Id = 57,
                    Name = "Housepets",
                    Description = "An anthropomorphic webcomic.",
                    PatreonName = "rickgriffin",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/2008/06/02/when-boredom-strikes/",
                    LatestValue = null,
                    FeedUri = new Uri("https://www.housepetscomic.com/feed/"),
                    EpisodeTemplate = new List<string>() { "https://www.housepetscomic.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Furry",
                    AltTextToken = "",
                    YearStarted = 2008,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "navi-next",
                    PreviousToken = "navi-prev",
                });
                // One of the few entries that set a LatestValue while IsDead is false.
                Comics.Add(58, new UrlComic
                {
                    Id = 58,
                    Name = "GaMER Cat",
                    Description = "He's a cat. He plays video games.",
                    PatreonName = "thegamercat",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/06102011/",
                    LatestValue = "pawsed",
                    FeedUri = new Uri("https://thegamercat.com/feed/"),
                    EpisodeTemplate = new List<string>() { "https://thegamercat.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Games",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous",
                });
                // Id 60 is a UrlComic that reads links from an origLink element. Its feed uses
                // http while its template uses https. The next key is 65, so keys 61 to 64 are
                // absent, and GetComicById returns null for each of them.
                Comics.Add(60, new UrlComic
                {
                    Id = 60,
                    Name = "Chanelate",
                    Description = "Funnies",
                    PatreonName = "ryanhudson",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/wear-a-clean-shirt/",
                    LatestValue = null,
                    FeedUri = new Uri("http://feeds2.feedburner.com/channelATE"),
                    EpisodeTemplate = new List<string>() { "https://www.channelate.com/", "" },
                    LinkElement = "feedburner:origLink",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "",
                    YearStarted = 2008,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous",
                });
                // Id 65's template prefix ends with page- and its second part is "/". Id 96 has
                // the same shape. The entry has a PatreonName and keeps Format D, so page 9 is
                // written as 9 and page 120 as 120.
                Comics.Add(65, new NumberComic
                {
                    Id = 65,
                    Name = "Cucumber Quest",
                    Description = "A comic about bunny kids going on adventures and having fun.",
                    PatreonName = "ggdg",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://cucumber.gigidigi.com/feed/"),
                    EpisodeTemplate = new List<string>() { "http://cucumber.gigidigi.com/cq/page-", "/" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2011,
                    IsDead = false,
                });
                // Id 66 pairs Format D4 with a ".html" second part. D4 sets a minimum width of
                // four digits: 12 becomes 0012, and 12345 keeps all five digits. The template's
                // first part ends in a slash.
                Comics.Add(66, new NumberComic
                {
                    Id = 66,
                    Name = "Darth & Droids",
                    Description = "A humorous take on the Star Wars films.",
                    PatreonName = "dmmaus",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://www.darthsanddroids.net/rss.xml"),
                    EpisodeTemplate = new List<string>() { "http://www.darthsanddroids.net/episodes/", ".html" },
                    LinkElement = "link",
                    Format = "D4",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2011,
                    IsDead = false,
                });
                // Id 67's template prefix ends with a hash sign, so the value follows a fragment
                // marker instead of a path or query. Its feed address carries its own query
                // string, which the Uri constructor accepts. Format D4 writes 1 as 0001.
                Comics.Add(67, new NumberComic
                {
                    Id = 67,
                    Name = "Ava's Demon",
                    Description = "A comic following a young girl tormented by a demon who seems to be determined to ruin her life.",
                    PatreonName = "avasdemon",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://feeds.feedburner.com/AvasDemon?format=xml"),
                    EpisodeTemplate = new List<string>() { "https://www.avasdemon.com/pages.php#", "" },
                    LinkElement = "link",
                    Format = "D4",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2012,
                    IsDead = false,
                });
                // Id 68's FirstValue joins a section name and a date with a slash and has no
                // trailing slash. It uses the cc-next and cc-prev tokens, the second most common
                // pair in the catalogue. Its feed uses http while its template uses https.
                Comics.Add(68, new UrlComic
                {
                    Id = 68,
                    Name = "Misfile",
                    Description = "The story of Ash Upton and Emily McArthur who find that their lives change dramatically.",
                    PatreonName = "misfile",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "hell-high/2019-08-29",
                    LatestValue = null,
                    FeedUri = new Uri("http://www.misfile.com/rss.php"),
                    EpisodeTemplate = new List<string>() { "https://www.misfile.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "cc-next",
                    PreviousToken = "cc-prev",
                });
                // AltTextToken here is a plain word, and the navigation tokens are image file
                // names.
                Comics.Add(69, new UrlComic
                {
                    Id = 69,
                    Name = "Curvy",
                    Description = "An erotic sci-fi adventure comic for adults.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "?date=20080329",
                    LatestValue = null,
                    FeedUri = new Uri("http://www.c.urvy.org/curvy_rss2.xml"),
                    EpisodeTemplate = new List<string>() { "http://www.c.urvy.org/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Mature",
                    AltTextToken = "fb-share-button",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "next.png",
                    PreviousToken = "prev.png",
                });
                // Id 70 is a NumberComic whose template's second part is "/". Its feed uses http
                // while its template uses https. It has a PatreonName and an open range, and with
                // Format D, page 45 is written as 45.
                Comics.Add(70, new NumberComic
                {
                    Id = 70,
                    Name = "TwoKinds",
                    Description = "This story focuses around a love interest between Trace and Flora.",
                    PatreonName = "twokinds",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://twokinds.keenspot.com/rss.php"),
                    EpisodeTemplate = new List<string>() { "https://twokinds.keenspot.com/comic/", "/" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Furry",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Id 71 is dead, and both its FirstValue and LatestValue are query strings
                // starting with a question mark. Its PatreonName is shared with Ids 72 and 73, so
                // PatreonName is not a unique key for an entry.
                Comics.Add(71, new UrlComic
                {
                    Id = 71,
                    Name = "Nodwick",
                    Description = "This is a comic about a hapless henchman and the adventurers who abuse him",
                    PatreonName = "dogooderpress",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "?comic=2001-01-01-2",
                    LatestValue = "?comic=2013-04-05",
                    FeedUri = new Uri("http://comic.nodwick.com/?feed=rss2"),
                    EpisodeTemplate = new List<string>() { "http://comic.nodwick.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = true,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous",
                });
                // Id 72 shares its PatreonName with Ids 71 and 73. Those three entries mix both
                // subclasses, so code grouping by PatreonName will meet integer and string
                // FirstValue types together. Its FirstValue is a path with a trailing slash.
                Comics.Add(72, new UrlComic
                {
                    Id = 72,
                    Name = "PS238",
                    Description = "Superheroes eventually want to start families, and so the need arose for a public school for their ultra-powerful kids.",
                    PatreonName = "dogooderpress",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/12072006/",
                    LatestValue = null,
                    FeedUri = new Uri("http://ps238.nodwick.com/feed"),
                    EpisodeTemplate = new List<string>() { "http://ps238.nodwick.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Superhero",
                    AltTextToken = "",
                    YearStarted = 2006,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous",
                });
                // Starts at 6 rather than 1.
                Comics.Add(73, new NumberComic
                {
                    Id = 73,
                    Name = "Full Frontal Nerdity",
                    Description = "Join four guys, usually around a gaming table, as they celebrate and dissect everything geekdom has to offer.",
                    PatreonName = "dogooderpress",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 6,
                    LatestValue = null,
                    FeedUri = new Uri("http://ffn.nodwick.com/?feed=rss2"),
                    EpisodeTemplate = new List<string>() { "http://ffn.nodwick.com/?p=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Games",
                    AltTextToken = "",
                    YearStarted = 2001,
                    IsDead = false,
                });
                // One of two entries with NavElementType "DIV", both using the "nav-next" and
                // "nav-previous" tokens.
                Comics.Add(74, new UrlComic
                {
                    Id = 74,
                    Name = "Brain Slug",
                    Description = "Video games gags.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/brainslug-alien-tongues/",
                    LatestValue = null,
                    FeedUri = new Uri("http://brainslug.com/feed/"),
                    EpisodeTemplate = new List<string>() { "http://brainslug.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Games",
                    AltTextToken = "",
                    YearStarted = 2006,
                    IsDead = false,
                    NavElementType = "DIV",
                    NextToken = "nav-next",
                    PreviousToken = "nav-previous",
                });
                // Id 75's navigation tokens are gif file names rather than class names. Its
                // template's second part is "/", and its FirstValue also ends with a slash. Its
                // Description contains odd capital letters, but this class never reads
                // Description.
                Comics.Add(75, new UrlComic
                {
                    Id = 75,
                    Name = "Weregeek",
                    Description = "About a RELatively ordinary guy who is still coming to terms with his geekiness.",
                    PatreonName = "weregeek",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "2006/11/27/",
                    LatestValue = null,
                    FeedUri = new Uri("http://www.weregeek.com/feed"),
                    EpisodeTemplate = new List<string>() { "http://www.weregeek.com/", "/" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Geek",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "next_day.gif",
                    PreviousToken = "previous_day.gif",
                });
                // Id 76 uses NavElementType DIV and reads links from an origLink element. It
                // shares its PatreonName and template prefix with Id 77, but 77 reads guid and
                // navigates by REL, so entries on one site can still differ in every parsing
                // field.
                Comics.Add(76, new UrlComic
                {
                    Id = 76,
                    Name = "Gaia",
                    Description = "Gaia, a story about the nature of reality, and the answer to Lilith’s simple, meek, world-shattering question: “Will you come along?”",
                    PatreonName = "sandraandwoo",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "gaia/2011/11/01/cover/",
                    LatestValue = null,
                    FeedUri = new Uri("http://www.sandraandwoo.com/gaia/feed/"),
                    EpisodeTemplate = new List<string>() { "http://www.sandraandwoo.com/", "" },
                    LinkElement = "feedburner:origLink",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "DIV",
                    NextToken = "nav-next",
                    PreviousToken = "nav-previous",
                });
                // Shares its DodgyLinkData value and its REL navigation style with the other entry
                // that sets DodgyLinkData.
                Comics.Add(77, new UrlComic
                {
                    Id = 77,
                    Name = "Sandra and Woo",
                    Description = "Sandra and Woo is a comedy comic strip featuring the 12-year-old girl Sandra North and her mischievous pet raccoon Woo.",
                    PatreonName = "sandraandwoo",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "2000/01/01/welcome-to-sandra-and-woo/",
                    LatestValue = null,
                    FeedUri = new Uri("http://www.sandraandwoo.com/feed"),
                    EpisodeTemplate = new List<string>() { "http://www.sandraandwoo.com/", "" },
                    LinkElement = "guid",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Action",
                    AltTextToken = "",
                    YearStarted = 2008,
                    IsDead = false,
                    DodgyLinkData = "/?p=",
                    NavElementType = "REL",
                    NextToken = "next",
                    PreviousToken = "prev",
                });
                // Id 78's AltTextToken is the plain word strip. Its feed host and its template
                // host differ only by a www prefix. Its tokens, next and previous, are short
                // words, so they may also appear in other parts of a page.
                Comics.Add(78, new UrlComic
                {
                    Id = 78,
                    Name = "Oglaf",
                    Description = "A weekly comedic webcomic centered on a medieval fantasy realm",
                    PatreonName = "oglaf",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "cumsprite/",
                    LatestValue = null,
                    FeedUri = new Uri("https://oglaf.com/feeds/rss/"),
                    EpisodeTemplate = new List<string>() { "https://www.oglaf.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Mature",
                    AltTextToken = "strip",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "next",
                    PreviousToken = "previous",
                });
                // Id 80 is the last entry before another gap in the keys: keys 81 to 84 are
                // absent. Its feed uses http while its template uses https. With Format D, page 1
                // is written as 1.
                Comics.Add(80, new NumberComic
                {
                    Id = 80,
                    Name = "Slightly Damned",
                    Description = "Adventures set in the Ring of the Slightly Damned on the outskirts of Hell.",
                    PatreonName = "raizap",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://www.sdamned.com/rss.php"),
                    EpisodeTemplate = new List<string>() { "https://www.sdamned.com/comic/", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // This entry and the three after it share one site prefix in EpisodeTemplate and
                // differ only in their path values.
                Comics.Add(85, new UrlComic
                {
                    Id = 85,
                    Name = "Menage a 3",
                    Description = "Follows the lives of comic book geek, Gary and his roommates in their Montreal apartment.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "menage-a-3/for-new-readers",
                    LatestValue = "menage-a-3/welcome-to-mnage-3",
                    FeedUri = new Uri("https://pixietrixcomix.com/menage-a-3/rss"),
                    EpisodeTemplate = new List<string>() { "https://pixietrixcomix.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Mature",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = true,
                    NavElementType = "A",
                    NextToken = "cc-next",
                    PreviousToken = "cc-prev",
                });
                // Id 86 is dead. Its FirstValue and LatestValue both start with the same section
                // name as its feed path. The template prefix is shared with 85, 88 and 89, so the
                // site part of an address cannot tell these entries apart.
                Comics.Add(86, new UrlComic
                {
                    Id = 86,
                    Name = "Sticky Dilly Buns",
                    Description = "A new comic starring Dillon from Ma3.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "sticky-dilly-buns/awesome-leading-man",
                    LatestValue = "sticky-dilly-buns/welcome-to-sticky-dilly-buns",
                    FeedUri = new Uri("https://pixietrixcomix.com/sticky-dilly-buns/rss"),
                    EpisodeTemplate = new List<string>() { "https://pixietrixcomix.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Mature",
                    AltTextToken = "",
                    YearStarted = 2013,
                    IsDead = true,
                    NavElementType = "A",
                    NextToken = "cc-next",
                    PreviousToken = "cc-prev",
                });
                // Id 88 is dead, and its values begin with its own section name, as with 85 and
                // 86. Its Description is the same string as Id 89's, so Description cannot be used
                // to tell entries apart. Sorting uses Name only.
                Comics.Add(88, new UrlComic
                {
                    Id = 88,
                    Name = "Dangerously Chloe",
                    Description = "Chicks and stuff",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "dangerously-chloe/volume-1-page-1",
                    LatestValue = "dangerously-chloe/welcome-to-dangerously-chloe",
                    FeedUri = new Uri("https://pixietrixcomix.com/dangerously-chloe/rss"),
                    EpisodeTemplate = new List<string>() { "https://pixietrixcomix.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Mature",
                    AltTextToken = "",
                    YearStarted = 2012,
                    IsDead = true,
                    NavElementType = "A",
                    NextToken = "cc-next",
                    PreviousToken = "cc-prev",
                });
                // Id 89 is dead, and its LatestValue differs from the others on this site in
                // naming pattern. It shares a Description with 88 and a Genre with 85, 86 and 88.
                // Entry keys stay unique even where every text field but Name repeats.
                Comics.Add(89, new UrlComic
                {
                    Id = 89,
                    Name = "Sandra on the Rocks",
                    Description = "Chicks and stuff",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "sandra-on-the-rocks/start-by-running",
                    LatestValue = "sandra-on-the-rocks/the-end-3",
                    FeedUri = new Uri("https://pixietrixcomix.com/sandra-on-the-rocks/rss"),
                    EpisodeTemplate = new List<string>() { "https://pixietrixcomix.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Mature",
                    AltTextToken = "",
                    YearStarted = 2011,
                    IsDead = true,
                    NavElementType = "A",
                    NextToken = "cc-next",
                    PreviousToken = "cc-prev",
                });
                // Id 90's feed uses http while its template uses https. From here on, several
                // initializers end without a trailing comma after the last assignment. C# accepts
                // either form, so the values set are the same.
                Comics.Add(90, new UrlComic
                {
                    Id = 90,
                    Name = "Grim Tales from Down Below",
                    Description = "Comics based on movies, games, music, and pop culture.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "swmcomic/i-killed-an-ewok-to-look-this-good/",
                    LatestValue = null,
                    FeedUri = new Uri("http://snafu-comics.com/swmseries/grimtales/feed/"),
                    EpisodeTemplate = new List<string>() { "https://snafu-comics.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "previous",
                    PreviousToken = "next"
                });
                // Id 91 is dead, with a string range whose two ends share the same comic prefix.
                // YearStarted 2017 is later than many live entries. Genre Life is shared only with
                // Id 49.
                Comics.Add(91, new UrlComic
                {
                    Id = 91,
                    Name = "Stuck at 32",
                    Description = "32 is a series of little autobio comics about life, cats, and whatever's in between.",
                    PatreonName = "dcorsetto",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/1-figure-drawing",
                    LatestValue = "comic/29-lock",
                    FeedUri = new Uri("http://stuckat32.com/rss.php"),
                    EpisodeTemplate = new List<string>() { "http://stuckat32.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Life",
                    AltTextToken = "",
                    YearStarted = 2017,
                    IsDead = true,
                    NavElementType = "A",
                    NextToken = "cc-next",
                    PreviousToken = "cc-prev"
                });
                // Id 94's FirstValue has no trailing slash, and its template's second part is
                // empty. Its feed and template sit on different hosts. It uses the common
                // comic-nav token pair.
                Comics.Add(94, new UrlComic
                {
                    Id = 94,
                    Name = "My Hero",
                    Description = "My Hero! follows the adventures of a Guardian named Hasera who cannot perform even the most rudimentary requirement of her job: Healing.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/ch1-00",
                    LatestValue = null,
                    FeedUri = new Uri("http://feeds.feedburner.com/myherocomic/fZsj"),
                    EpisodeTemplate = new List<string>() { "https://www.myherocomic.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous"
                });
                // Id 95's template's second part is "/", and its FirstValue already ends with a
                // slash. Its Description ends with a space. This class neither trims nor reads
                // Description, and sorting uses Name only, so the space has no effect here.
                Comics.Add(95, new UrlComic
                {
                    Id = 95,
                    Name = "Buni",
                    Description = "A naive optimist with terrible luck, Buni is constantly being crushed by the real world. ",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/buni-124/",
                    LatestValue = null,
                    FeedUri = new Uri("http://www.bunicomic.com/feed/"),
                    EpisodeTemplate = new List<string>() { "http://www.bunicomic.com/", "/" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "",
                    YearStarted = 2011,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous"
                });
                // Id 96 has the same template shape as Id 65: a prefix ending in page- and a
                // second part of "/". With Format D, page 3 is written as 3. Its range is open,
                // since LatestValue is null.
                Comics.Add(96, new NumberComic
                {
                    Id = 96,
                    Name = "Rubiwhipple",
                    Description = "Dunno, might be something with witches.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://rubiwhipple.com/feed/"),
                    EpisodeTemplate = new List<string>() { "http://rubiwhipple.com/comic/page-", "/" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Id 98 uses the comic-nav tokens and a FirstValue path ending in a slash. Its
                // feed uses http while its template uses https. Genre Furry is shared with Ids 39,
                // 57 and 70.
                Comics.Add(98, new UrlComic
                {
                    Id = 98,
                    Name = "Replay",
                    Description = "As civilization collapses under endless waves of monsters, a group of survivors desperately tries to find the means to fight back.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/red-desert/",
                    LatestValue = null,
                    FeedUri = new Uri("http://replaycomic.com/feed/"),
                    EpisodeTemplate = new List<string>() { "https://replaycomic.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Furry",
                    AltTextToken = "",
                    YearStarted = 2011,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous"
                });
                // Id 99 has a PatreonName and a FirstValue path ending in a slash. Feed and
                // template both use https here. YearStarted 2015 is shared with Ids 109 and 122.
                Comics.Add(99, new UrlComic
                {
                    Id = 99,
                    Name = "Mare Internum",
                    Description = "A science fiction comic about Mars and its most isolated inhabitants. Updates weekly.",
                    PatreonName = "shingworks",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/intro-page-1/",
                    LatestValue = null,
                    FeedUri = new Uri("https://www.marecomic.com/feed/"),
                    EpisodeTemplate = new List<string>() { "https://www.marecomic.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2015,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous"
                });
                // Id 101 uses the comic-nav token pair. Its FirstValue sits under a comic
                // directory, like many UrlComic entries. Key 101 is followed by 102, and key 100
                // is absent.
                Comics.Add(101, new UrlComic
                {
                    Id = 101,
                    Name = "Space: The Comic",
                    Description = "A Lego space comic.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/blacktron-new-and-improved/",
                    LatestValue = null,
                    FeedUri = new Uri("http://spacethecomic.com/feed/"),
                    EpisodeTemplate = new List<string>() { "http://spacethecomic.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2008,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous"
                });
                // The only entry in the catalogue with ReverseFeed set to true. All others use
                // false.
                Comics.Add(102, new NumberComic
                {
                    Id = 102,
                    Name = "Flaky Pastry",
                    Description = "Flaky Pastry is about the unlikely adventures of three room mates: MaRELle, Nitrine and Zintiel.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = true,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://flakypastry.runningwithpencils.com/flakypastryrss.xml"),
                    EpisodeTemplate = new List<string>() { "http://flakypastry.runningwithpencils.com/comic.php?strip_id=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2005,
                    IsDead = false,
                });
                // Format "D5" pads 1 to "00001".
                Comics.Add(103, new NumberComic
                {
                    Id = 103,
                    Name = "Ravens Dojo",
                    Description = "Action packed adventure.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://ravensdojo.com/feed/"),
                    EpisodeTemplate = new List<string>() { "http://ravensdojo.com/", "" },
                    LinkElement = "link",
                    Format = "D5",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Action",
                    AltTextToken = "",
                    YearStarted = 2005,
                    IsDead = false,
                });
                // Id 104 is a plain NumberComic: Format D, an empty second template part, and an
                // open range. With D, page 42 is written as 42. YearStarted 2014 is below the
                // threshold test, which reads Id rather than year.
                Comics.Add(104, new NumberComic
                {
                    Id = 104,
                    Name = "Existential Comics",
                    Description = "A comic about the inevitable anguish of living a brief life in an absurd world. Also jokes.",
                    PatreonName = "ExistentialComics",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://existentialcomics.com/rss.xml"),
                    EpisodeTemplate = new List<string>() { "http://existentialcomics.com/comic/", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Philosophical",
                    AltTextToken = "",
                    YearStarted = 2014,
                    IsDead = false,
                });
                // Id 105 has a template prefix of just a host and a trailing slash, so the value
                // forms the whole path. Format D adds no padding. Its Name is short and sorts
                // among the early titles in the current culture.
                Comics.Add(105, new NumberComic
                {
                    Id = 105,
                    Name = "Back",
                    Description = "Supernatural adventures.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://backcomic.com/rss.xml"),
                    EpisodeTemplate = new List<string>() { "http://backcomic.com/", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2005,
                    IsDead = false,
                });
                // Id 107 navigates by REL and reads links from an origLink element. The REL
                // entries are 19, 77 and 107. Its FirstValue sits under a comic directory with a
                // trailing slash.
                Comics.Add(107, new UrlComic
                {
                    Id = 107,
                    Name = "Poorly Drawn Lines",
                    Description = "Animal cartoons",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/hardly-essayists/",
                    LatestValue = null,
                    FeedUri = new Uri("http://feeds.feedburner.com/PoorlyDrawnLines"),
                    EpisodeTemplate = new List<string>() { "http://www.poorlydrawnlines.com/", "" },
                    LinkElement = "feedburner:origLink",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "",
                    YearStarted = 2005,
                    IsDead = false,
                    NavElementType = "REL",
                    NextToken = "next",
                    PreviousToken = "prev",
                });
                // Starts at 1121. Format "D5" writes it as "01121".
                Comics.Add(109, new NumberComic
                {
                    Id = 109,
                    Name = "Goodbye To Halos",
                    Description = "Goodbye to Halos is an action-adventure modern fantasy webcomic with an entire cast of queer characters. Updates on Tuesdays and Fridays most of the time.",
                    PatreonName = "goodbyetohalos",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1121,
                    LatestValue = null,
                    FeedUri = new Uri("https://www.goodbyetohalos.com/comic/rss"),
                    EpisodeTemplate = new List<string>() { "https://www.goodbyetohalos.com/comic/", "" },
                    LinkElement = "link",
                    Format = "D5",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2015,
                    IsDead = false,
                });
                // Format "D3" pads 1 to "001". Values of 1000 and above are written in full.
                Comics.Add(110, new NumberComic
                {
                    Id = 110,
                    Name = "Vattu",
                    Description = "Vattu is an anthropological fantasy epic; a story following a member of a nomadic culture caught in the midst of a clash of cultures",
                    PatreonName = "evandahm",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("https://node2.feed43.com/2023102361452841.xml"),
                    EpisodeTemplate = new List<string>() { "http://www.rice-boy.com/vattu/index.php?c=", "" },
                    LinkElement = "link",
                    Format = "D3",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Id 111 uses Format D3, so 7 becomes 007 and 1234 stays 1234. Its feed uses http
                // while its template uses https. It has a PatreonName and an open range.
                Comics.Add(111, new NumberComic
                {
                    Id = 111,
                    Name = "Junior Scientist Power Hour",
                    Description = "Some autobiographical stuff.",
                    PatreonName = "abbyhoward",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://www.jspowerhour.com/comics.rss"),
                    EpisodeTemplate = new List<string>() { "https://www.jspowerhour.com/comics/", "" },
                    LinkElement = "link",
                    Format = "D3",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Geek",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Id 112 uses the navi-next and navi-prev tokens, like 57. Its FirstValue ends in
                // a slash under a comic directory. Its feed and template share the same host.
                Comics.Add(112, new UrlComic
                {
                    Id = 112,
                    Name = "Black & Blue",
                    Description = "A noir/sci-fi comic by Jason Clarke.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/bb-00/",
                    LatestValue = null,
                    FeedUri = new Uri("http://www.blackandbluecomic.com/feed/"),
                    EpisodeTemplate = new List<string>() { "http://www.blackandbluecomic.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "navi-next",
                    PreviousToken = "navi-prev",
                });
                // One of only two entries with FeedType.Atom. It is also the only entry whose
                // LinkElement is "id"; the other entries use "link", "guid", an origLink element
                // or an empty string.
                Comics.Add(113, new NumberComic
                {
                    Id = 113,
                    Name = "Sombulus",
                    Description = "A humorous fantasy adventure in the spirit of Discworld and style of a shounen manga.",
                    PatreonName = "",
                    FeedType = FeedType.Atom,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("http://www.sombulus.com/feed"),
                    EpisodeTemplate = new List<string>() { "http://www.sombulus.com/comic/", "" },
                    LinkElement = "id",
                    Format = "D3",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // The only entry with NavElementType "LI".
                Comics.Add(114, new UrlComic
                {
                    Id = 114,
                    Name = "Realm of Owls",
                    Description = "If you love owls, you will love this.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comics/home-is-where-the-food-is",
                    LatestValue = null,
                    FeedUri = new Uri("https://realmofowls.com/rss"),
                    EpisodeTemplate = new List<string>() { "https://realmofowls.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Fantasy",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "LI",
                    NextToken = "next_bg",
                    PreviousToken = "prev_bg",
                });
                // Id 115 uses the cc token pair. Its FirstValue has no trailing slash. It has a
                // PatreonName, so PatreonName is set on both subclasses across the catalogue.
                Comics.Add(115, new UrlComic
                {
                    Id = 115,
                    Name = "Three Panel Soul",
                    Description = "A comic done in a LOT of different styles.",
                    PatreonName = "threepanelsoul",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/a-test-comic",
                    LatestValue = null,
                    FeedUri = new Uri("http://www.threepanelsoul.com/comic/rss"),
                    EpisodeTemplate = new List<string>() { "http://www.threepanelsoul.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Action",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "cc-next",
                    PreviousToken = "cc-prev",
                });
                // Id 116 uses Format D3, so 45 becomes 045. Its feed uses https while its template
                // uses http. Its Description ends with a space, which this class never trims.
                Comics.Add(116, new NumberComic
                {
                    Id = 116,
                    Name = "What it Takes",
                    Description = "It's a post-apocalyptic action/adventure that follows Colbey O'Conner as she searches for her fiance in a harsh and violent wasteland. ",
                    PatreonName = "kezhound",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("https://acityinaplace.com/rss.php"),
                    EpisodeTemplate = new List<string>() { "http://acityinaplace.com/?comic_id=", "" },
                    LinkElement = "link",
                    Format = "D3",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                });
                // Id 117 is below the threshold of 119, so it is not flagged as new, even though
                // its YearStarted of 2019 is recent. Format D3 writes 1 as 001.
                Comics.Add(117, new NumberComic
                {
                    Id = 117,
                    Name = "Homestuck 2",
                    Description = "An official continuation of Homestuck.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("https://www.homestuck2.com/story/rss"),
                    EpisodeTemplate = new List<string>() { "https://www.homestuck2.com/story/", "" },
                    LinkElement = "link",
                    Format = "D3",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2019,
                    IsDead = false,
                });
                // Id 118 is the highest key that is not flagged with the threshold of 119. No
                // entry has Id 119. Its FirstValue is a date path with a trailing slash.
                Comics.Add(118, new UrlComic
                {
                    Id = 118,
                    Name = "Scare",
                    Description = "The latest comic from Scary Go Round.",
                    PatreonName = "scarygoround",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/2020-02-17/",
                    LatestValue = null,
                    FeedUri = new Uri("https://badmachinery.com/feed/"),
                    EpisodeTemplate = new List<string>() { "https://badmachinery.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Action",
                    AltTextToken = "",
                    YearStarted = 2020,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "comic-nav-next",
                    PreviousToken = "comic-nav-previous"
                });
                // Description is joined from string literals at compile time into a single value.
                Comics.Add(120, new UrlComic
                {
                    Id = 120,
                    Name = "Wapsi Square",
                    Description = "Wapsi Square is a slice of paranormal life graphic novel that combines cute and creepy while following " +
                    "the lives of supernatural creatures of mythology and the humans whose lives they just want to fit in with.  Updates " +
                    "daily Monday through Friday.",
                    PatreonName = "pablowapsi",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/09092001/",
                    LatestValue = null,
                    FeedUri = new Uri("http://wapsisquare.com/feed/"),
                    EpisodeTemplate = new List<string>() { "http://wapsisquare.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Action",
                    AltTextToken = "",
                    YearStarted = 2001,
                    IsDead = false,
                    NavElementType = "A",
                    NextToken = "navi-next-in",
                    PreviousToken = "navi-prev-in"
                });
                // Id 121 is above 119, so the flagging pass marks it as newly added. Its
                // AltTextToken is the plain word title. Format D writes 1 as 1, with no padding.
                Comics.Add(121, new NumberComic
                {
                    Id = 121,
                    Name = "The Nurbs",
                    Description = "An occasional webcomic.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 1,
                    LatestValue = null,
                    FeedUri = new Uri("https://thenurbs.xyz/TheNurbs.xml"),
                    EpisodeTemplate = new List<string>() { "http://www.thenurbs.xyz/home/ShowComic?comicNo=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "title",
                    YearStarted = 2003,
                    IsDead = false,
                });
                // Sets PreviousToken before NextToken. Order in an object initializer does not
                // matter for these plain assignments.
                Comics.Add(122, new UrlComic
                {
                    Id = 122,
                    Name = "Miss Melee",
                    Description = "Miss Melee is an ongoing superhero webcomic that updates every Saturday, following the exploits and adventures of its titular character, Miss Melee, as she juggles her job, family, and superhero career.",
                    PatreonName = "",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/1-0/",
                    LatestValue = null,
                    FeedUri = new Uri("https://miss-melee.com/feed/"),
                    EpisodeTemplate = new List<string>() { "https://miss-melee.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Superhero",
                    AltTextToken = "",
                    YearStarted = 2015,
                    IsDead = false,
                    NavElementType = "A",
                    PreviousToken = "comic-nav-previous",
                    NextToken = "comic-nav-next"
                });
                // The only entry whose FirstValue is 0 rather than a positive number.
                Comics.Add(123, new NumberComic
                {
                    Id = 123,
                    Name = "Gifts of Wandering Ice",
                    Description = "A scifi story set in a green postapocalyptic world where the apocalypse has - surprisingly! - made people better. They now live in a peaceful matriarchal society where wars are forgotten and human life is valued greatly. These people explore the world together, as friends and comrades. The world is full of danger, though, because \"ice gifts\" (ancient things melting icebergs bring) can be anything. Usually, they are the remains of a civilization long dead and forgotten.",
                    PatreonName = "mildegard",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = 0,
                    LatestValue = null,
                    FeedUri = new Uri("http://giftscomic.com/rss.php"),
                    EpisodeTemplate = new List<string>() { "http://giftscomic.com/index.php?comic_id=", "" },
                    LinkElement = "link",
                    Format = "D",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Sci-Fi",
                    AltTextToken = "",
                    YearStarted = 2020,
                    IsDead = false,
                });
                // Another entry that lists PreviousToken before NextToken, with no effect on the
                // values.
                Comics.Add(124, new UrlComic
                {
                    Id = 124,
                    Name = "I Roved Out in Search of Truth and Love",
                    Description = "A fantasy romance saga",
                    PatreonName = "alexisflower",
                    FeedType = FeedType.Rss,
                    ReverseFeed = false,
                    FirstValue = "comic/iro/",
                    LatestValue = null,
                    FeedUri = new Uri("http://irovedout.com/feed/"),
                    EpisodeTemplate = new List<string>() { "https://irovedout.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Mature",
                    AltTextToken = "",
                    YearStarted = 2010,
                    IsDead = false,
                    NavElementType = "A",
                    PreviousToken = "comic-nav-previous",
                    NextToken = "comic-nav-next"
                });
                // The second Atom entry. Unlike the other, it keeps LinkElement as "link".
                Comics.Add(125, new UrlComic
                {
                    Id = 125,
                    Name = "Moonbeard",
                    Description = "Internet Comic",
                    PatreonName = "",
                    FeedType = FeedType.Atom,
                    ReverseFeed = false,
                    FirstValue = "2011/04/moon/",
                    LatestValue = null,
                    FeedUri = new Uri("https://moonbeard.com/feed/atom/"),
                    EpisodeTemplate = new List<string>() { "https://moonbeard.com/", "" },
                    LinkElement = "link",
                    Format = "",
                    TextInvalid = "",
                    TextValid = "",
                    Genre = "Humour",
                    AltTextToken = "",
                    YearStarted = 2011,
                    IsDead = false,
                    NavElementType = "A",
                    PreviousToken = "navi-prev",
                    NextToken = "navi-next"
                });

                // Runs inside the try after all the Adds. If an Add throws, this sort is skipped
                // along with the newly-added flags.
                Categories.Sort();

                // Only entries whose Id is above LastComicAdded get flagged, so with 119 the
                // entries 120 to 125 are marked new and 118 is not. A title added later needs an
                // Id above this threshold to be flagged. Raising the threshold to 125 would clear
                // the flag from all of them.
                var newComics = Comics.Values.Where(c => c.Id > LastComicAdded).ToList();
                // Sets the flag to true only and never clears it. An entry already marked true
                // keeps the mark even if the threshold is later raised above its Id.
                foreach (var comic in newComics)
                {
                    // The list holds references to the same objects stored in the dictionary, so
                    // setting the flag here also marks the entries that both rebuilt lists will
                    // hold a few lines below.
                    comic.IsNewlyAdded = true;
                }
            }
            catch (Exception)
            {
            }

            // These run after the catch, so the lists are rebuilt and IsLoaded is set to true even
            // when loading stopped early. If the load stopped early, the lists hold only the
            // entries added before the failure.
            UpdateLibraryComicsList();
            // Runs after the library rebuild. No initializer above sets IsFavourite, so right
            // after a first load this list holds whichever entries already carry the flag from
            // their own defaults.
            UpdateFavouriteComicsList();
            // Set last so that a caller polling IsLoaded only sees true once both lists have been
            // replaced.
            IsLoaded = true;
        }

        /// <summary>
        /// Call this after changing IsFavourite on any entry. Until it runs, FavouritesComicsList
        /// and NoUnreadComics still reflect the old favourites.
        /// </summary>
        public async Task UpdateFavourites()
        {
            // No await runs in this method, so the rebuild and the event both happen synchronously
            // on the caller's thread before the returned Task is handed back.
            UpdateFavouriteComicsList();
            // Raised only after the list has been replaced, so handlers that read
            // FavouritesComicsList see the new contents.
            OnCollectionFavouritesChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Counts every catalogue entry, including dead ones. After a load that stopped early it
        /// counts only the entries added so far.
        /// </summary>
        public int NoComics { get { return Comics.Count; } }

        /// <summary>
        /// Counts favourites whose Status is New, using the cached FavouritesComicsList. That list
        /// is rebuilt only by LoadComicData and UpdateFavourites, not when a refresh finishes. A
        /// favourite toggled since the last rebuild is not counted until one of those runs. An
        /// empty favourites list gives 0.
        /// </summary>
        public int NoUnreadComics()
        {
            // The count is a full pass over the favourites list on every call.
            return FavouritesComicsList.Where(c => c.Status == ComicStatus.New).Count();
        }

        /// <summary>
        /// Returns null for an unknown id instead of throwing, so callers must handle null.
        /// </summary>
        public GenericComic GetComicById(int id)
        {
            // Stays null unless the key check below passes. Unknown ids such as 9 or 119 therefore
            // return null.
            GenericComic result = null;
            // Keys is a collection that implements Contains directly, so this is a hashed lookup
            // rather than a scan. The later indexer call therefore cannot throw
            // KeyNotFoundException.
            if (Comics.Keys.Contains(id))
            {
                // A second lookup, made only after the key has been confirmed. It returns the
                // shared entry object itself, so changes a caller makes through it appear in both
                // lists and in the dictionary.
                result = Comics[id];
            }
            // Either a catalogue entry or null; this method has no other outcome and throws
            // nothing for a missing key.
            return result;
        }

        /// <summary>
        /// Returns the entry at a position in the dictionary's key sequence. The caller must keep
        /// index within 0 to NoComics - 1.
        /// </summary>
        public GenericComic GetComicByIndex(int index)
        {
            // The position follows the Dictionary's enumeration order, not the Id or the name, so
            // index 0 is not necessarily the lowest Id. An index below 0 or at or above NoComics
            // throws ArgumentOutOfRangeException from ElementAt. Each call walks the keys from the
            // start, so looping over every index costs time proportional to the square of the
            // count.
            var keyAtIndex = Comics.Keys.ElementAt(index);
            // The key came from the dictionary's own key sequence, so this indexer lookup cannot
            // miss. It returns the same shared object that GetComicById would return for that key.
            return Comics[keyAtIndex];
        }

        /// <summary>
        /// Replaces FavouritesComicsList with a new list instead of editing it. Code that kept the
        /// old reference, such as a bound view, keeps the stale contents until it reads the
        /// property again.
        /// </summary>
        void UpdateFavouriteComicsList()
        {
            // Takes a list snapshot of the dictionary's values. The filter and sort below then run
            // on that copy, and the dictionary is left as it was.
            var tempList = Comics.Values.ToList();
            // OrderBy is a stable sort. Two favourites with the same Name keep their dictionary
            // order. Strings use the default comparer, which follows the current culture.
            tempList = tempList.Where(c => c.IsFavourite).OrderBy(c => c.Name).ToList();
            // The new list replaces the old one in a single assignment. Readers never see a
            // half-built list through this property, only the old one or the new one.
            FavouritesComicsList = tempList;
        }

        /// <summary>
        /// Replaces LibraryComicsList with a new list rather than changing it in place, so earlier
        /// references keep the previous order and contents. Every entry is included, favourite or
        /// not, dead or alive.
        /// </summary>
        void UpdateLibraryComicsList()
        {
            // Copies the values into a fresh list so that the in-place Sort below reorders only
            // this copy, never the dictionary.
            var tempList = Comics.Values.ToList();
            // List.Sort is not stable. Entries with equal names may swap places from one rebuild
            // to the next. The comparison follows the current culture, so the order can differ
            // between device languages.
            tempList.Sort((comic1, comic2) => string.Compare(comic1.Name, comic2.Name, StringComparison.CurrentCulture));
            // A single assignment swaps in the sorted list. A caller that read the property
            // earlier keeps the old list, and its old order.
            LibraryComicsList = tempList;
        }

        /// <summary>
        /// Awaits the whole refresh. Progress arrives through RefreshedAComic and completion
        /// through RefreshFinished, both forwarded by the handlers wired in the constructor.
        /// </summary>
        public async Task StartFavouritesRefresh()
        {
            // Any exception the refresher's task throws comes back out of this await to the
            // caller. The events may fire before the task completes, so this method's completion
            // alone does not mark when the lists were rebuilt.
            await StatusRefresher.StartRefresh();
        }

        /// <summary>
        /// Protected, so a derived class can raise the favourites event without access to the
        /// private list logic.
        /// </summary>
        protected void OnCollectionFavouritesChanged(EventArgs e)
        {
            // The null-conditional invoke reads the delegate once. If the last handler is removed
            // on another thread between the check and the call, the call still goes ahead on the
            // copy it read.
            CollectionFavouritesChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Re-raises the refresher's progress event with this collection as sender. Subscribers
        /// never see the refresher itself, which stays private.
        /// </summary>
        private void OnRefreshedAComic(object sender, ComicStatusArgs e)
        {
            // With no subscribers this does nothing, because of the null-conditional invoke.
            RefreshedAComic?.Invoke(this, e);
        }

        /// <summary>
        /// The library list is rebuilt before the event is forwarded, so handlers of
        /// RefreshFinished read the rebuilt list. The favourites list is not rebuilt here.
        /// </summary>
        private void OnRefreshFinished(object sender, EventArgs e)
        {
            // Rebuilds from the dictionary, so the library list matches the current entries once a
            // refresh has run.
            UpdateLibraryComicsList();
            // Handlers run after the library rebuild on the same thread that raised the
            // refresher's event. With no subscribers, the null-conditional invoke does nothing.
            RefreshFinished?.Invoke(this, e);
        }

        /// <summary>
        /// Delegates to the refresher. The collection keeps no refresh dates of its own.
        /// </summary>
        public void ResetLastRefreshDates()
        {
            // A direct pass-through to the single refresher made in the constructor. Whatever the
            // refresher does with its dates happens there, and nothing in this collection changes.
            StatusRefresher.ResetLastRefreshDates();
        }
    }
}
