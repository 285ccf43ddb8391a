/*
 * Starts the app: builds the shell, wires comic-collection events to the favourites page and view
 * model, applies a light or dark theme, and in OnStart loads comic data on a background worker.
 * When loading ends, OnCollectionLoadFinishedAsync runs on the main thread. It attaches per-comic
 * handlers for saving preferences, opening streams and reporting analytics or errors, restores
 * favourites from a comma-separated id list in Preferences, and refreshes them behind a loading
 * dialog. Stored values are typed by key prefix (URL, DAT, NUM), and IsFinishedLoading holds back
 * every save until that restore has finished. Favourite changes are saved again and trigger
 * another refresh, as does resuming after more than four hours.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using Acr.UserDialogs;
using App1.Styles;
using App1.ViewModels;
using App1.Views;
using WebcomiXLibrary.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;


[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace App1
{
    public partial class App : Application
    {
        public enum FavouriteState { Added, Removed };

        /// <summary>
        /// Shared collection created in the constructor; the static helpers below all read it, so
        /// they must not run before App has been constructed.
        /// </summary>
        public static ComicCollection ComicCollection;

        /// <summary>
        /// View models are static so pages and the collection's event subscriptions can reach them
        /// without holding the App instance.
        /// </summary>
        public static FavesViewModel FavouriteComicsViewModel { get; set; } = new FavesViewModel();
        public static LibraryViewModel LibraryComicsViewModel { get; set; } = new LibraryViewModel();
        public static InfoViewModel InfoViewModel { get; set; } = new InfoViewModel();
        public static AboutViewModel AboutViewModel { get; set; } = new AboutViewModel();

        /// <summary>
        /// Set to true by ToggleFavourites after every toggle.
        /// </summary>
        public static bool FavesMayHaveChanged { get; set; }
        /// <summary>
        /// MinValue means no refresh time has been recorded yet, and OnResume skips its staleness
        /// check in that case.
        /// </summary>
        public static DateTime LastRefreshTime { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Manifest resource name of the bundled config, opened in BackgroundWorker_DoWork.
        /// </summary>
        public const string ComicConfigFile = "App1.ComicConfig.txt";
        public const string ComicConfigUrl = "http://comicconfig.example/ComicConfig.txt";

        public const string DisclaimerMessage = @"The comics featured in this app are in no way affiliated with WebcomiX whatsoever.  They are just a selection of very good coimcs that we think people may enjoy reading.  

All comics and their related IP are the copyright of their creators. 

We no longer advertise in the app or intend to make any money from the use of these comics.";

        /// <summary>
        /// Gate for PreferenceSaveAValue; set to true only at the very end of
        /// OnCollectionLoadFinishedAsync.
        /// </summary>
        public static bool IsFinishedLoading = false;

        /// <summary>
        /// FAVOURITES holds ids joined by FavesSeparator, such as "3,7,12"; LAST_BADGE holds the
        /// unread count last reported; CONFIG_LAST_MODIFIED holds the remote config's Last-Modified
        /// time.
        /// </summary>
        const string FavesKey = "FAVOURITES";
        const string LastBadgeKey = "LAST_BADGE";
        const string ConfigLastModifiedKey = "CONFIG_LAST_MODIFIED";
        const char FavesSeparator = ',';



        public App()
        {
            InitializeComponent();

            // Turns on the experimental AppTheme flag that RequestedTheme and
            // RequestedThemeChanged below depend on.
            Device.SetFlags(new[] { "AppTheme_Experimental" });
            Debug.IndentSize = 2;

            ComicCollection = new ComicCollection();
             
            MainPage = new AppShell();



            // The first two tabs of the shell's first item are found by position, so reordering
            // tabs in AppShell changes which pages these lines reach; the as casts give null for
            // any other page type.
            FavesPage favePage = (MainPage as AppShell).Items[0].Items[0].CurrentItem.Content as FavesPage;
            libraryPage libraryView = (MainPage as AppShell).Items[0].Items[1].CurrentItem.Content as libraryPage;

            // Subscriptions are made here, before OnStart begins loading, so the first refresh
            // already reaches the favourites page and view model.
            ComicCollection.CollectionFavouritesChanged += OnCollectionFavouritesChangedAsync;
            ComicCollection.RefreshFinished += favePage.OnRefreshFinished;
            ComicCollection.RefreshedAComic += FavouriteComicsViewModel.OnRefreshedAComic;
            // Applies the current theme once, then again each time the OS theme changes.
            SetTheme(Application.Current.RequestedTheme);
            Application.Current.RequestedThemeChanged += (s, a) => { SetTheme(a.RequestedTheme); };
        }

        /// <summary>
        /// Runs on a worker thread started in OnStart; once LoadComicData completes, the finish
        /// handler is sent to the UI thread because it replaces view-model collections bound to
        /// pages.
        /// </summary>
        private async void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // do the work in here, which will probably take some time
            var assm = typeof(App).GetTypeInfo().Assembly;

            using (StreamReader sr = new StreamReader(assm.GetManifestResourceStream(ComicConfigFile)))
            {
                await ComicCollection.LoadComicData();

                Device.BeginInvokeOnMainThread(OnCollectionLoadFinishedAsync);
            }
        }

        /// <summary>
        /// Sends a HEAD request and compares the server's Last-Modified with the stored time; only
        /// when the server copy is newer does it download the file, overwrite the copy in the
        /// application-data folder and return a read stream on that copy, otherwise it returns
        /// null. On first run the stored default is DateTime.MinValue, so any server time counts as
        /// newer.
        /// </summary>
        private Stream GetDownloadedConfigStream()
        {
            Stream returnStream = null;

            DateTime lastTimeCheck = Preferences.Get(ConfigLastModifiedKey, DateTime.MinValue);

            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(ComicConfigUrl);
            httpRequest.Method = "HEAD";

            // execute the request
            using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse())
            {
                if (httpResponse.LastModified > lastTimeCheck)
                {
                    //  need to replace the cached config file
                    returnStream = WebRequest.Create(ComicConfigUrl).GetResponse().GetResponseStream();
                    String location = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ComicConfig.txt");

                    if (File.Exists(location))
                        File.Delete(location);

                    using (StreamReader sr = new StreamReader(returnStream))
                    {
                        File.WriteAllText(location, sr.ReadToEnd());
                    }

                    File.SetCreationTime(location, httpResponse.LastModified);

                    // Recorded only after the file has been written, so a failure during download
                    // keeps the old time and the next call downloads again.
                    Preferences.Set(ConfigLastModifiedKey, httpResponse.LastModified);

                    return File.OpenRead(location);
                }
                else return returnStream;
            }
        }

        /// <summary>
        /// Handlers are attached before favourites are restored, so from here on every library
        /// comic saves values, opens streams and reports through App.
        /// </summary>
        private async void OnCollectionLoadFinishedAsync()
        {
            foreach (var c in ComicCollection.LibraryComicsList)
            {
                // attach events
                c.SavePreference += OnSavePreference;
                c.GetFileStream += OnGetFileStream;
                c.TrackEvent += OnTrackEvent;
                c.TrackError += OnTrackError;
            }

            // A saved string such as "4,9" yields ids 4 and 9; int.Parse throws on a non-numeric
            // entry, and ids not found in the collection are skipped.
            var savedFavourites = Preferences.Get(FavesKey, null); 
            if (!string.IsNullOrWhiteSpace(savedFavourites))
            {
                foreach (string idText in savedFavourites.Split(FavesSeparator))
                {
                    var id = int.Parse(idText);

                    GenericComic comic = ComicCollection.GetComicById(id);
                    if (comic != null)
                    {
                        // The comic's stored value is restored only when its key exists;
                        // PreferenceLoadAValue chooses the type from the key's prefix.
                        comic.IsFavourite = true;
                      // get preference the value
                        if (Preferences.ContainsKey(comic.PreferenceName())) 
                        comic.CurrentValue = PreferenceLoadAValue(comic.PreferenceName());
                    }
                }
            }

            // Rebuilds the favourites list from the IsFavourite flags, in library order.
            ComicCollection.FavouritesComicsList = ComicCollection.LibraryComicsList.Where(c => c.IsFavourite == true).ToList();

            // Replaces the bound collection outright rather than changing its items.
            FavouriteComicsViewModel.Comics = new ObservableCollection<GenericComic>(ComicCollection.FavouritesComicsList);
            LibraryComicsViewModel.SearchAndSortComics();

            AboutViewModel = new AboutViewModel();

            // Refreshes only when favourites exist; IsFinishedLoading is set after the refresh, so
            // PreferenceSaveAValue ignores values saved while it runs.
            if (ComicCollection.FavouritesComicsList.Count > 0)
            {
                await RefreshFavouritesAndBlockInput();
            }

            IsFinishedLoading = true;
        }

        // can assume Stuff is down
        public static async Task RefreshFavouritesAndBlockInput()
        {
            // The loading dialog covers the refresh and is disposed at the end of the using block,
            // which hides it even if the refresh throws; the 100 ms delay yields before the
            // refresh starts.
            using (UserDialogs.Instance.Loading("Updating Stuff!", null, null, true, MaskType.None))
            {
                await Task.Delay(100);
                await ComicCollection.StartFavouritesRefresh();
            }
        }

        async Task OnCollectionLoadAborted(object sender, ComicLoadEventArgs e)
        {
            // Shows how many comics loaded before the error, followed by the error message.
            await UserDialogs.Instance.AlertAsync($"{e.NumberDone} loaded\nerror{e.ErrorMessage}", "Error", "OK");
        }

        /// <summary>
        /// Favourite ids 2 and 5 are saved as "2,5" and a refresh follows; an empty list sets the
        /// key to null, which the restore path treats as no favourites through IsNullOrWhiteSpace.
        /// </summary>
        private async void OnCollectionFavouritesChangedAsync(object sender, EventArgs e)
        {
            if (ComicCollection.FavouritesComicsList.Count > 0)
            {
                // should only save favourites not the entire list
                List<int> favouriteIds = ComicCollection.FavouritesComicsList.Where(c => c.IsFavourite == true).Select(c => c.Id).ToList();

                Preferences.Set(FavesKey, String.Join(FavesSeparator.ToString(),favouriteIds));

                await RefreshFavouritesAndBlockInput();
            }
            else
            {
                Preferences.Set(FavesKey, null);
            }
        }

        /// <summary>
        /// Supplies a stream for a comic's Uri through g.Stream rather than a return value: web
        /// addresses are fetched with a 10-second timeout and a browser-style Accept header, while
        /// any other address is used as a manifest resource name in this assembly.
        /// </summary>
        void OnGetFileStream(object sender, GetFileStreamEventArgs g) // g is variable GetFileStreamEventArgs, sender is publisher, g reference to type that called the event
        {
            var addr = g.Uri.AbsoluteUri;

            // The case-insensitive "http" prefix matches https addresses too.
            if (addr.StartsWith("http", StringComparison.InvariantCultureIgnoreCase)) // external 
            {
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(g.Uri);

                httpRequest.UserAgent = "WebcomiX";

                httpRequest.Timeout = 10000;
                httpRequest.Accept = "text/html,application/xhtml+xml,application/xml;q=0.9,image/webp,image/apng,*/*;q=0.8";

                // execute the request
                WebResponse httpResponse = httpRequest.GetResponse();

                g.Stream = httpResponse.GetResponseStream();
            }
            else
            {
                var assm = typeof(App).GetTypeInfo().Assembly;

                g.Stream = assm.GetManifestResourceStream(addr);
            }
        }

        void OnSavePreference(object sender, SavePreferenceEventArgs e)
        {
            // Goes through the typed saver, so the IsFinishedLoading gate and prefix rules apply.
            PreferenceSaveAValue(e.Key, e.Data);
        }

        void OnTrackEvent(object sender, TrackEventArgs te)
        {
            Analytics.TrackEvent(te.Name, te.Context);
            
        }

        void OnTrackError(object sender, TrackErrorEventArgs te)
        {
            // Reports the exception with its context to App Center Crashes, then shows the user a
            // generic alert.
            Crashes.TrackError(te.Exception, te.Context);

             UserDialogs.Instance.Alert("Whoops, something went wrong but we have reported it to Mission Control.", "WebcomiX");
            
        }

        /// <summary>
        /// Analytics and crash reporting start before the worker, so events raised while loading
        /// can be sent.
        /// </summary>
        protected override void OnStart()
        {
            // Handle when your app starts

            AppCenter.Start
                (
                "ios=<ios-app-secret>;" + "android=<android-app-secret>", typeof(Analytics), typeof(Crashes)
                );

            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerAsync();
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        /// <summary>
        /// Refreshes only when a refresh time has been recorded, over four hours have passed and
        /// favourites exist; a last refresh at 09:00 and a resume at 13:30 gives 4.5 hours, so it
        /// refreshes.
        /// </summary>
        protected override async void OnResume()
        {
            // Handle when your app resumes
            if (LastRefreshTime != DateTime.MinValue)
            {
                if ((DateTime.Now - LastRefreshTime).TotalHours > 4 && ComicCollection.FavouritesComicsList.Count > 0)
                {
                    await App.RefreshFavouritesAndBlockInput();
                }
            }
        }

        //********************************************************************************************************
        //*  Utility functions for persisting values away and getting them back again without fear of crashing.  *
        //********************************************************************************************************
        public static void PreferenceSaveAValue(string key, object data)
        {
            // Keys are typed by case-insensitive prefix: URL stores a string, DAT a DateTime, NUM
            // an int. Null data or any other prefix stores nothing. The DAT and NUM casts throw
            // when data has another type, and the as cast for URL stores null for a non-string.
            if (IsFinishedLoading)
            { // only save if we're fully loaded and therefore fully setup
                if (data != null)
                {
                    if (key.StartsWith("URL", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Preferences.Set(key, data as string);
                    }
                    else if (key.StartsWith("DAT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Preferences.Set(key, (DateTime)data);
                    }
                    else if (key.StartsWith("NUM", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Preferences.Set(key, (int)data);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the save rules and returns the value boxed as object, or null when the key is
        /// absent; keys with an unknown prefix are read as strings.
        /// </summary>
        static object PreferenceLoadAValue(string key)
        {
            if (Preferences.ContainsKey(key))
            {
                // get based on prefix
                if (key.StartsWith("URL", StringComparison.InvariantCultureIgnoreCase))
                {
                    return Preferences.Get(key, null);
                }
                else if (key.StartsWith("DAT", StringComparison.InvariantCultureIgnoreCase))
                {
                    return Preferences.Get(key, DateTime.MinValue);
                }
                else if (key.StartsWith("NUM", StringComparison.InvariantCultureIgnoreCase))
                {
                    return Preferences.Get(key, 0);
                }
                else
                {
                    return Preferences.Get(key, null);
                }
            }
            return null;
        }

        /// <summary>
        /// Called when a comic stops being a favourite, so its stored value is cleared.
        /// </summary>
        static void PreferenceDeleteValue(string key)
        {
            if (Preferences.ContainsKey(key))
            {
                Preferences.Remove(key);
            }
        }

        /// <summary>
        /// Returns the unread count and whether it rose since the previous call; the new count is
        /// stored at once, so if previous was 3 and now is 5 the result is (5, true), and an
        /// immediate second call returns (5, false).
        /// </summary>
        public static Tuple<int, bool> CalculateNotificationDetails()
        {
            // as soon as it's asked it needs to be remembered
            int previousCount = Preferences.Get(LastBadgeKey, 0);
            int noUnreads = ComicCollection.NoUnreadComics();

            Preferences.Set(LastBadgeKey, noUnreads);

            return new Tuple<int, bool>(noUnreads, (noUnreads > previousCount));
        }

        /// <summary>
        /// Flips the flag, then saves or deletes the comic's stored value; the save is skipped
        /// until loading finishes, and FavouritesComicsList is left as it is.
        /// </summary>
        public static async Task<bool> ToggleFavourites(GenericComic comic)
        {
            comic.IsFavourite = !comic.IsFavourite;

            if (comic.IsFavourite)
            {
                PreferenceSaveAValue(comic.PreferenceName(), comic.CurrentValue);
            }
            else
            {
                PreferenceDeleteValue(comic.PreferenceName());
            }

            FavesMayHaveChanged = true;

            return comic.IsFavourite;
        }

        // Theme Stuff

       
        
        private void SetTheme(OSAppTheme appTheme)
        {
            // Each call adds the global colours dictionary and then a theme dictionary;
            // Unspecified and any other value fall to the light theme.
            var globalColours = new GlobalTheme();
            switch (appTheme)
            {
                case OSAppTheme.Dark: // Add your App's Dark Theme definition.
                    Current.Resources.MergedDictionaries.Add(globalColours);
                    Current.Resources.MergedDictionaries.Add(new DarkTheme());
                    break;
                case OSAppTheme.Light: // Add your Light theme definition.
                    Current.Resources.MergedDictionaries.Add(globalColours);
                    Current.Resources.MergedDictionaries.Add(new LightTheme());
                    break;
                default: // Add your Default theme definition.
                    Current.Resources.MergedDictionaries.Add(globalColours);
                    Current.Resources.MergedDictionaries.Add(new LightTheme());
                    break;
            }
        }
    }
}
