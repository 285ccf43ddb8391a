/*
 * Models a webcomic whose episodes are addressed by a value placed between a URI prefix and
 * suffix, together with the event-args types it uses to talk to the host app. Feed and page
 * streams come from the host through the GetFileStream event. Saved positions go out through
 * SavePreference, and errors through TrackError. CalculateLatestEpisodeAsync reads the feed to set
 * LatestValue and a status. The Goto methods then move CurrentValue and rebuild CurrentUri through
 * subclass overrides. The value-specific steps are virtual methods that throw in this base:
 * parsing, ordering, stepping and building the URI.
 */
using HtmlAgilityPack;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System;
using System.Web;

namespace WebcomiXLibrary.Models
{
    /// <summary>
    /// Carries the value to persist and the key to store it under; OnSavePreference fills it with
    /// CurrentValue and PreferenceName().
    /// </summary>
    public class SavePreferenceEventArgs : EventArgs
    {
        public object Data
        {
            get;
            set;
        }

        public string Key
        {
            get;
            set;
        }
    }
    /// <summary>
    /// A request and reply in one object: the raiser fills Uri and a handler sets Stream. A Stream
    /// still null after the call counts as nothing found: an empty feed for ReadRssFeed, an empty
    /// page for PageCache.
    /// </summary>
    public class GetFileStreamEventArgs : EventArgs
    {
        public System.IO.Stream Stream { get; set; }
        public Uri Uri { get; set; }
    }
    /// <summary>
    /// Context holds string pairs such as Where plus Comic or What with the Id, and the position
    /// value in play.
    /// </summary>
    public class TrackErrorEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
        public Dictionary<string, string> Context { get; set; }
    }
    public class TrackEventArgs : EventArgs
    {
        public string Name { get; set; }
        public Dictionary<string, string> Context { get; set; }
    }
    /// <summary>
    /// CurrentValue, LatestValue and FirstValue are boxed positions whose type each subclass fixes,
    /// int for NumberComic and string for UrlComic; Before, After and AreEquals compare
    /// CurrentValue against one of them.
    /// </summary>
    public abstract class GenericComic : INotifyPropertyChanged
    {
        public event EventHandler<TrackEventArgs> TrackEvent;
        public event EventHandler<TrackErrorEventArgs> TrackError;
        public event EventHandler ComicFoundAnEpisode;
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<SavePreferenceEventArgs> SavePreference;

        public event EventHandler<GetFileStreamEventArgs> GetFileStream;

        /// <summary>
        /// Protected so a subclass can set its own image; otherwise the getter fills it once from
        /// an embedded cover chosen by Id.
        /// </summary>
        protected ImageSource imageSource;
        public ImageSource ImageSource
        {
            get
            {
                if (imageSource == null)
                {
                    // For Id 12 this loads Resources.Covers.JPEG.cover_12.jpg; the result is kept,
                    // so a later change of Id does not change the image.
                    imageSource = ImageSource.FromResource($"Resources.Covers.JPEG.cover_{Id}.jpg", typeof(Resources.DummyResources));
                }
                return imageSource;
            }
        }

        /// <summary>
        /// Set only by PatreonName's setter; there is no direct setter.
        /// </summary>
        bool canOpenPatreon;
        public bool CanOpenPatreon
        {
            get
            {
                return canOpenPatreon;
            }
        }

        /// <summary>
        /// Each comic has its own cache, shared by navigation, existence checks and alt text for
        /// that comic.
        /// </summary>
        protected PageCache PageCache { get; set; } = new PageCache();
        
        public string DodgyLinkData { get; set; } = "QWERTYUIOPQWERTYUIOP";

        public virtual object CurrentValue { get; set; }

        public virtual object LatestValue { get; set; }

        public virtual object FirstValue { get; set; }

        public int Id { get; set; }


        bool isFavourite;
        public bool IsFavourite
        {
            get
            {
                return isFavourite;
            }
            set
            {
                isFavourite = value;
                // Only the bound icon name is announced; no change event is raised for IsFavourite
                // itself.
                OnPropertyChanged("HeartIconFileName");
            }
        }

        SortOrder sortOrder;

        public SortOrder SortOrder
        {
            get
            {
                return sortOrder;
            }
            set
            {
                sortOrder = value;
            }
        }
        public bool PreferHttps { get; set; }
        public List<string> EpisodeTemplate { get; set; } = new List<string>();

        public string Name { get; set; }
        public string Description { get; set; }
        public string TextInvalid { get; set; }
        public string TextValid { get; set; }
        public FeedType FeedType { get; set; }

        public string Genre { get; set; }

        public string LinkElement { get; set; }

        public string AltTextToken { get; set; }
        public int YearStarted { get; set; }

        public Uri FeedUri { get; set; }

        public bool ReverseFeed { get; set; }

        public bool IsDead { get; set; }
        public bool IsNewlyAdded { get; set; }
        public string Format { get; set; }

        string patreonName;

        public string PatreonName
        {
            get
            {
                return patreonName;
            }
            set
            {
                patreonName = value;
                // A null or whitespace-only name leaves the Patreon link disabled.
                canOpenPatreon = !string.IsNullOrWhiteSpace(PatreonName);
            }
        }
        #region "local variables"
        public DateTime LastUpdated { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Keeps NeedsRefresh true until CalculateLatestEpisodeAsync gets past the feed and null
        /// checks.
        /// </summary>
        public bool FirstTime { get; set; } = true;

        /// <summary>
        /// Guards GotoNext and GotoPrevious against overlapping runs; a call made while it is true
        /// returns without moving.
        /// </summary>
        public bool BusyNavigating { get; set; }

        #endregion "local variables"

        Uri currentUri;
        public Uri CurrentUri
        {
            get
            {
                return currentUri;
            }
            set
            {
                Uri tidyUp = value;
                // Rewrites any assigned Uri to https and drops an explicit port so the scheme
                // default applies: an http address on port 80 comes out as https with no port.
                if (PreferHttps)
                {
                    tidyUp = new UriBuilder(tidyUp) { Scheme = Uri.UriSchemeHttps, Port = -1 }.Uri;
                }
                currentUri = tidyUp;
                OnPropertyChanged("CurrentUri");
            }
        }

        public Uri WebPage
        {
            get
            {
                Uri uri = new Uri(EpisodeTemplate[0]);
                return new Uri($"{uri.Scheme}://{uri.Host}/");
            }
        }

        #region "UI bindings"

        public Color StatusColour
        {
            get
            {
                Color colour = Color.Black;
                // Only New and Failed get their own colours; AllRead and any other status stay
                // black.
                switch (Status)
                {
                    case ComicStatus.New:
                        colour = Color.DarkGreen;
                        break;
                    case ComicStatus.Failed:
                        colour = Color.DarkRed;
                        break;
                    default:
                        break;
                }
                return colour;
            }
        }
        ComicStatus status;
        public ComicStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                OnPropertyChanged("Status");
                // StatusColour is computed from Status, so it is announced together with it.
                OnPropertyChanged("StatusColour");
            }
        }

        public bool NeedsRefresh
        {
            get
            {
                const int RefreshPeriod = 6;
                // With LastUpdated at 09:00 this turns true after 15:00; the default
                // DateTime.MinValue and FirstTime make a fresh comic need a refresh.
                return (DateTime.Now > LastUpdated.AddHours(RefreshPeriod) || FirstTime);
            }
        }

        public string HeartIconFileName
        {
            get
            {
                if (IsFavourite)
                    return "grey_full_heart";
                return "grey_empty_heart";
            }
        }
        public string SortName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Name) || Name.Length == 0)
                    return "?";
                // A name like xkcd sorts under X; only the first character counts.
                return Name[0].ToString().ToUpper();
            }
        }
        public string SortCategory
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Genre) || Genre.Length == 0)
                    return "?";
                return Genre;
            }
        }
        public string SortYear
        {
            get
            {
                return $"{YearStarted}";
            }
        }
        public string SortNew
        {
            get
            {
                if (IsNewlyAdded)
                    return "New";
                return "Old";
            }
        }

        /// <summary>
        /// All four navigation flags swallow failures, such as a null value or a missing
        /// Before/After override, and report false after raising TrackError.
        /// </summary>
        public virtual bool CanGoNext
        {
            get
            {
                bool result = false;
                try
                {
                    // URL positions have no order, so for UrlComic any difference from the latest
                    // counts as a way forward. Other comics ask Before, which for NumberComic is
                    // current < latest. CanGoLatest repeats this same test.
                    if (this is UrlComic)
                        result = !(CurrentValue as string).Equals(LatestValue);
                    else
                        result = Before(LatestValue);
                }
                catch (Exception ex)
                {
                    TrackError?.Invoke(this, new TrackErrorEventArgs { Exception = ex, Context = new Dictionary<string, string>() { { "Where", "CanGoNext" }, { "What", $"{Id}" }, { "LatestValue", $"{LatestValue}" } } });
                }
                return result;
            }
        }

        public virtual bool CanGoPrevious
        {
            get
            {
                bool result = false;
                try
                {
                    // True when the current position lies past the first; for UrlComic After is
                    // plain inequality.
                    result = After(FirstValue);
                }
                catch (Exception ex)
                {
                    TrackError?.Invoke(this, new TrackErrorEventArgs { Exception = ex, Context = new Dictionary<string, string>() { { "Where", "CanGoPrevious" }, { "What", $"{Id}" }, { "FirstValue", $"{FirstValue}" } } });
                }
                return result;
            }
        }

        public virtual bool CanGoLatest
        {
            get
            {
                bool result = false;
                try
                {
                    if (this is UrlComic)
                        result = !(CurrentValue as string).Equals(LatestValue);
                    else
                        result = Before(LatestValue);
                }
                catch (Exception ex)
                {
                    TrackError?.Invoke(this, new TrackErrorEventArgs { Exception = ex, Context = new Dictionary<string, string>() { { "Where", "CanGoLatest" }, { "What", $"{Id}" }, { "LatestValue", $"{LatestValue}" } } });
                }
                return result;
            }
        }


        public virtual bool CanGoFirst
        {
            get
            {
                bool result = false;
                try
                {
                    // Same test as CanGoPrevious.
                    result = After(FirstValue);
                }
                catch (Exception ex)
                {
                    TrackError?.Invoke(this, new TrackErrorEventArgs { Exception = ex, Context = new Dictionary<string, string>() { { "Where", "CanGoFirst" }, { "What", $"{Id}" }, { "FirstValue", $"{FirstValue}" } } });
                }
                return result;
            }
        }



        public virtual bool CanShowAltText
        {
            get
            {
                // GetAltText needs a non-empty token to match images.
                return !string.IsNullOrEmpty(AltTextToken);
            }
        }
        #endregion "UI bindings"

        public GenericComic()
        {
            // Page requests from the cache are relayed to this comic's own GetFileStream event, so
            // one host handler serves both feed and page streams.
            PageCache.GetFileStream += OnGetFileStream;
        }

        /// <summary>
        /// Reads the feed, finds the first episode link that fits EpisodeTemplate, and sets
        /// LatestValue and Status before building CurrentUri. Returns LatestValue, or null when the
        /// feed is empty or a position is still unset.
        /// </summary>
        public async Task<object> CalculateLatestEpisodeAsync()
        {
            bool found = false;
            ComicStatus newStatus = ComicStatus.Failed;
            try
            {
                if (IsDead)
                {
                    // A dead comic skips the feed and starts the reader at FirstValue; LatestValue
                    // must already be set or the null check below fails it.
                    CurrentValue = FirstValue;
                    newStatus = ComicStatus.New;
                }
                else
                {
                    var LinkList = await ReadRssFeed();
                    if (LinkList.Count > 0)
                    {
                        foreach (var item in LinkList)
                        {
                            // Each link must start with the prefix, shed prefix and suffix, parse,
                            // and rebuild to exactly the same string. With prefix P, suffix / and
                            // NumberComic Format 000, link P007/ gives 007, then 7, then P007/ and
                            // matches. Link P7/ rebuilds as P007/ and is skipped.
                            string data = item.OriginalString;

                            if (data.StartsWith(EpisodeTemplate[0], StringComparison.CurrentCulture))
                            {
                                // Replace removes every occurrence of the prefix, not only the
                                // leading one; a link where that changes the result fails the
                                // rebuild comparison below.
                                data = data.Replace(EpisodeTemplate[0], "");
                                if (data.EndsWith(EpisodeTemplate[1], StringComparison.Ordinal))
                                    data = data.Substring(0, data.Length - EpisodeTemplate[1].Length);
                                object latest = StringToObject(data);
                                if (latest != null)
                                {
                                    string testUri = (EpisodeTemplate[0] + ObjectToString(latest) + EpisodeTemplate[1]);
                                    if (testUri == item.OriginalString)
                                    {
                                        found = true;
                                        LatestValue = latest;
                                        if (CurrentValue == null) // this is absolutely first time, so set to very latest
                                        {
                                            CurrentValue = LatestValue;
                                            newStatus = ComicStatus.New;
                                        }
                                        else if (this is UrlComic)
                                        {
                                            // String positions can only be compared for equality,
                                            // so any difference from the latest means there are
                                            // new episodes.
                                            if (!CurrentValue.Equals(LatestValue))
                                                newStatus = ComicStatus.New;
                                            else
                                                newStatus = ComicStatus.AllRead;
                                        }
                                        else
                                        {
                                            if (Before(LatestValue))
                                                newStatus = ComicStatus.New;
                                            else
                                                newStatus = ComicStatus.AllRead;
                                        }
                                        // By this point CurrentValue is set on every path, so the
                                        // loop stops at the first link that round-trips, and
                                        // earlier links in feed order win.
                                        if (CurrentValue == null)
                                        {
                                            CurrentValue = LatestValue;
                                        }
                                        else
                                            break;
                                    }
                                    else if (found)
                                        break;
                                }
                                else if (found)
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // An empty or missing feed fails without touching LastUpdated or
                        // FirstTime, so NeedsRefresh stays as it was.
                        Status = ComicStatus.Failed;
                        return null;
                    }
                }
                // Failing here also returns before FirstTime and LastUpdated change.
                if (CurrentValue == null || FirstValue == null | LatestValue == null)
                {
                    Status = ComicStatus.Failed;
                    return null;
                }
            }
            catch (Exception)
            {
                // An exception still falls through. Status becomes Failed, LastUpdated is stamped,
                // and the previous LatestValue, possibly null, is returned.
                newStatus = ComicStatus.Failed;
            }
            Status = newStatus;
            FirstTime = false;
            if (FirstTime)
                OnSavePreference();
            // The subclasses' SetCurrentEpisodeUri recomputes Status through SetNewStatus, so the
            // status chosen above can be replaced by the plain equal-or-not result. For
            // NumberComic with current 12 and latest 10 the loop gives AllRead, but SetNewStatus
            // gives New.
            if (Status != ComicStatus.Failed)
                await SetCurrentEpisodeUri();
            // Stamped only on this path; it starts the six-hour window of NeedsRefresh.
            LastUpdated = DateTime.Now;

            return LatestValue;
        }

        public async Task<string> GetAltText()
        {
            // This call sits outside the try, and PageCache reads uri.AbsoluteUri before its own
            // try, so a null CurrentUri throws to the caller rather than through TrackError.
            var doc = await PageCache.GetHtmlAsync(CurrentUri);
            string altText = "";
            try
            {
                HtmlAgilityPack.HtmlDocument htmlDoc = new HtmlAgilityPack.HtmlDocument();

                htmlDoc.LoadHtml(doc);
                foreach (HtmlNode node in htmlDoc.DocumentNode.Descendants("img"))
                {
                    // Only images with a title attribute are candidates; the first whose class, id
                    // or src contains AltTextToken supplies the text. A null token makes Contains
                    // throw, which lands in the catch and gives an empty result.
                    if (node.GetAttributeValue("title", null) != null)
                        if (node.GetAttributeValue("class", "").Contains(AltTextToken) || node.GetAttributeValue("id", "").Contains(AltTextToken) || node.GetAttributeValue("src", "").Contains(AltTextToken))
                        {
                            altText = node.GetAttributeValue("title", null).Replace("&quot;", "\"");
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                TrackError?.Invoke(this, new TrackErrorEventArgs { Exception = ex, Context = new Dictionary<string, string>() { { "Where", "GetAltText" }, { "Comic", $"{Id}" } } });
            }
            // Any remaining entities are decoded here, after &quot; was replaced by hand.
            return HttpUtility.HtmlDecode(altText);
        }

        /// <summary>
        /// Each of these base members throws and must be overridden. For the async ones the
        /// exception is stored in the returned Task and surfaces where it is awaited.
        /// </summary>
        protected virtual async Task IncCurrentAsync()
        {
            throw new Exception("GenericComic.IncCurrent");
        }

        protected virtual async Task DecCurrentAsync()
        {
            throw new Exception("GenericComic.DecCurrent");
        }

        virtual protected async Task<Uri> SetCurrentEpisodeUri()
        {
            throw new Exception("GenericComic.GetCurrentEpisodeUri");
        }

        public virtual string PreferenceName()
        {
            throw new Exception("GenericComic.PreferenceName");
        }

        public virtual bool Before(object x)
        {
            throw new Exception("GenericComic.Before");
        }
        public virtual bool After(object x)
        {
            throw new Exception("GenericComic.After");
        }

        public virtual bool AreEquals(object x)
        {
            throw new Exception("GenericComic.AreEquals");
        }

        /// <summary>
        /// For text that is not an episode, an override must return null or a value that does not
        /// rebuild to the same link, so CalculateLatestEpisodeAsync skips it.
        /// </summary>
        public virtual object StringToObject(string data)
        {
            throw new Exception("GenericComic.StringToObject called in error.");
        }

        public virtual string ObjectToString(object data)
        {
            throw new Exception("GenericComic.ObjectToString called in error.");
        }


        /// <summary>
        /// Steps forward until CheckEpisodeExists accepts a page: from 100 with 101 to 103 missing,
        /// it lands on 104 on the fourth try.
        /// </summary>
        public async Task GotoNext()
        {
            int noTries = 0;
            // Captured before the busy check so the catch can put both back.
            object startValue = CurrentValue;
            Uri startUri = CurrentUri;
            if (!BusyNavigating)
            {
                try
                {
                    bool goodData = false;
                    BusyNavigating = true;
                    if (CurrentValue == null)
                    {
                        throw new Exception("Exception.GenericComic.GotoNext.IsNull");
                    }
                    do
                    {
                        noTries++;
                        // Caps the search at 15 steps, so a long run of missing pages ends in the
                        // catch instead of looping on.
                        if (noTries > 15)
                        {
                            throw new Exception("Exception.GenericComic.GotoNext.TooManyTries");
                        }
                        await IncCurrentAsync();
                        goodData = await CheckEpisodeExists();
                    }
                    while (!goodData);
                    // On success the position is saved and the UI notified through
                    // OnComicFoundAnEpisode. On failure the comic goes back to the starting one.
                    await SetCurrentEpisodeUri();
                    OnComicFoundAnEpisode(EventArgs.Empty);
                }
                catch (Exception e)
                {
                    TrackErrorEventArgs args = new TrackErrorEventArgs { Exception = e };
                    args.Context = new Dictionary<string, string>() { { "Where", "GotoNext" }, { "Comic", $"{Id}" }, { "CurrentValue", $"{CurrentValue}" } };
                    TrackError?.Invoke(this, args);
                    // Restoring CurrentUri goes through its setter, so PreferHttps applies again
                    // and PropertyChanged fires.
                    CurrentValue = startValue;
                    CurrentUri = startUri;
                }
                finally
                {
                    BusyNavigating = false;
                }
            }
        }

        /// <summary>
        /// Mirror of GotoNext using DecCurrentAsync, with the same 15-step limit and the same
        /// restore on failure.
        /// </summary>
        public async Task GotoPrevious()
        {
            int noTries = 0;
            object startValue = CurrentValue;
            Uri startUri = CurrentUri;
            if (!BusyNavigating)
            {
                try
                {
                    BusyNavigating = true;
                    bool goodData = false;
                    if (CurrentValue == null)
                    {
                        throw new Exception("Exception.GenericComic.GotoPrevious");
                    }

                    do
                    {
                        noTries++;
                        if (noTries > 15)
                        {
                            throw new Exception("Exception.GenericComic.GotoPrevious.TooManyTries");
                        }
                        await DecCurrentAsync();
                        goodData = await CheckEpisodeExists();

                    } while (!goodData);
                    await SetCurrentEpisodeUri();
                    OnComicFoundAnEpisode(EventArgs.Empty);
                }
                catch (Exception e)
                {
                    TrackErrorEventArgs args = new TrackErrorEventArgs { Exception = e };
                    args.Context = new Dictionary<string, string>() { { "Where", "GotoPrevious" }, { "Comic", $"{Id}" }, { "CurrentValue", $"{CurrentValue}" } };
                    TrackError?.Invoke(this, args);
                    CurrentValue = startValue;
                    CurrentUri = startUri;
                }
                finally
                {
                    BusyNavigating = false;
                }
            }
        }

        public async Task GotoLatest()
        {
            // Unlike GotoNext, a missing value throws to the caller instead of going to
            // TrackError, and there is no BusyNavigating guard.
            if (LatestValue == null)
            {
                throw new Exception("Exception.GenericComic.GotoLatest");
            }
            CurrentValue = LatestValue;

            // Set before the URI is built; SetNewStatus in the subclass then confirms AllRead,
            // since current equals latest.
            Status = ComicStatus.AllRead;
            await SetCurrentEpisodeUri();
            OnComicFoundAnEpisode(EventArgs.Empty);
        }

        public async Task GotoFirst()
        {
            if (FirstValue == null)
            {
                throw new Exception("Exception.GenericComic.GotoFirst");
            }
            CurrentValue = FirstValue;
            await SetCurrentEpisodeUri();
            OnComicFoundAnEpisode(EventArgs.Empty);
        }

        public async Task GotoEpisode(object value)
        {
            // Any non-null value is accepted, but its type must be what the subclass casts to,
            // such as a boxed int for NumberComic.
            if (value == null)
            {
                throw new Exception("Exception.GenericComic.GotoFirst");
            }
            CurrentValue = value;
            await SetCurrentEpisodeUri();
            OnComicFoundAnEpisode(EventArgs.Empty);
        }

        /// <summary>
        /// Called by the subclasses' SetCurrentEpisodeUri after each move. A position equal to the
        /// latest means AllRead; anything else means New, including a position past the latest.
        /// </summary>
        protected void SetNewStatus()
        {
            if (AreEquals(LatestValue))
                Status = ComicStatus.AllRead;
            else
                Status = ComicStatus.New;
        }

        /// <summary>
        /// Builds CurrentUri for the candidate position, then judges the page text. A non-empty
        /// TextValid must appear; failing that, a non-empty TextInvalid must not appear; failing
        /// both, any non-empty page passes. Any exception gives false.
        /// </summary>
        private async Task<bool> CheckEpisodeExists()
        {
            bool result = false;
            try
            {
                await SetCurrentEpisodeUri();
                string html = await PageCache.GetHtmlAsync(CurrentUri);
                // PageCache returns an empty string when no stream was supplied, so an unreachable
                // page counts as missing.
                if (string.IsNullOrEmpty(html))
                {
                    result = false;
                }
                else if (TextValid.Length > 0)
                {
                    if (html.Contains(TextValid))
                        result = true;
                    else
                        result = false;
                }
                else if (TextInvalid.Length > 0)
                {
                    if (html.Contains(TextInvalid))
                        result = false;
                    else
                        result = true;
                }
                else
                    result = true;
            }
            catch (Exception)
            {

            }
            // Runs whatever the check decided, so landing on the latest value marks the comic
            // AllRead.
            if (CurrentValue.Equals(LatestValue))
                Status = ComicStatus.AllRead;
            return result;
        }

        /// <summary>
        /// Seeds the cache with a page obtained elsewhere; an entry already stored for the same URI
        /// is kept.
        /// </summary>
        public void StoreThis(Uri uri, string html)
        {
            PageCache.StoreThis(uri, html);
        }

        private async Task<List<Uri>> ReadRssFeed()
        {
            WebcomiXmlReader reader = new WebcomiXmlReader();
            List<Uri> urls = new List<Uri>();
            GetFileStreamEventArgs q = new GetFileStreamEventArgs() { Uri = FeedUri };
            // The host handler fills q.Stream; with none the result is an empty list, which the
            // caller reports as Failed.
            OnGetFileStream(q);
            if (q.Stream != null)
            {
                urls = await reader.ReadLinks(q.Stream, this);
                // CalculateLatestEpisodeAsync takes the first matching link, so reversing changes
                // which end of the feed is treated as the latest.
                if (ReverseFeed)
                {
                    urls.Reverse();
                }
            }
            return urls;
        }
        protected void OnComicFoundAnEpisode(EventArgs e)
        {
            // Saves CurrentValue before listeners run, so each successful move is persisted.
            OnSavePreference();
            ComicFoundAnEpisode?.Invoke(this, e);
        }

        protected void OnSavePreference()
        {
            // The key comes from the subclass, for example NUM-7 or URL-7 for Id 7.
            SavePreferenceEventArgs p = new SavePreferenceEventArgs()
            {
                Data = CurrentValue,
                Key = PreferenceName(),
            };
            SavePreference?.Invoke(this, p);
        }

        protected void OnGetFileStream(GetFileStreamEventArgs p)
        {
            GetFileStream?.Invoke(this, p);
        }
        /// <summary>
        /// Handler for PageCache's requests; the cache is passed on as the sender.
        /// </summary>
        protected void OnGetFileStream(object sender, GetFileStreamEventArgs p)
        {
            GetFileStream?.Invoke(sender, p);
        }
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
