/*
 * Shows the library list bound to the shared App.LibraryComicsViewModel and turns UI events into
 * changes on that view model. Segment taps set each comic's sort order and the view model's sort
 * segment, then re-run SearchAndSortComics; clearing the search box resets the search string and
 * re-runs it too. Tapping a comic goes through OpenComicAsync, which pushes the comic view only
 * when a latest episode can be found. Info requests raised by the view model set App.InfoViewModel
 * and then push an InfoPage.
 */
using System;
using System.Threading.Tasks;
using WebcomiXLibrary;
using WebcomiXLibrary.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App1.ViewModels;
using Acr.UserDialogs;
using Plugin.Segmented;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class libraryPage : ContentPage
    {
        // Makes this assembly reference the toolkit's, where XamlC looks up its xmlns.
        static readonly Type StoppedTypingBehavior = typeof(Xamarin.CommunityToolkit.Behaviors.UserStoppedTypingBehavior);

        public libraryPage()
        {
            InitializeComponent();
            Title = "Library";
            App.LibraryComicsViewModel.ShowInfoPage += LibraryComicsViewModel_ShowInfoPage;
            this.BindingContext = App.LibraryComicsViewModel;
        }

        private async void LibraryComicsViewModel_ShowInfoPage(object sender, EventArgs e)
        {
            App.InfoViewModel = new InfoViewModel { Comic = (e as InfoPageEventArgs).Comic };
            await Navigation.PushAsync(new InfoPage());
        }


        public void OnCollectionLoadFinished(object sender, ComicLoadEventArgs e)
        {
            // A finished collection load puts the sort back on the first segment, index 0.
            App.LibraryComicsViewModel.SortSegment = 0;
        }


        public void OnCollectionLoadAborted(object sender, ComicLoadEventArgs e)
        {
        }


        async void OnSegmentSelected(object sender, Plugin.Segmented.Event.SegmentSelectEventArgs args)
        {
            if (App.ComicCollection.LibraryComicsList != null)
            {
                foreach (GenericComic c in App.ComicCollection.LibraryComicsList)
                {
                    // The segment index is cast straight to SortOrder, so segment 2 becomes
                    // SortOrder value 2; segment order must match the enum's values.
                    c.SortOrder = (SortOrder)args.NewValue;
                }

            }
            // A null list skips only the per-comic step; the segment is still stored and the list
            // re-sorted.
            App.LibraryComicsViewModel.SortSegment = args.NewValue;
            App.LibraryComicsViewModel.SearchAndSortComics();

        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The page's own class name is the key for which help message is shown.
            App.LibraryComicsViewModel.ShowHelpMessage(nameof(libraryPage));
        }

        // Navigate to select comic page
        async void OnItemSelected(object sender, ItemTappedEventArgs args)
        {
            await OpenComicAsync(Navigation, args.Item as GenericComic);

                // disable that annoying blue highlight of selected cell
                ItemsListView.SelectedItem = null;

        }

        // The favourites page opens its comics the same way.
        public static async Task OpenComicAsync(INavigation navigation, GenericComic comic)
        {
            // A null item, or one that is not a GenericComic, opens nothing.
            if (comic == null) return;

            // A null latest episode counts as a failed lookup, and the alert is shown instead of
            // the comic.
            var latest_episode = await comic.CalculateLatestEpisodeAsync();
            if ( latest_episode != null )
                    await navigation.PushAsync(new ViewComicPage(new ViewComicViewModel(comic)));
            else 
            {                
                await UserDialogs.Instance.AlertAsync("Something went wrong.  Try again tomorrow.", "WebcomiX", "OK"); 
               
            }
        }

        // If user clears search box, update again
        void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
           // Only a null or empty text refreshes the list here; other edits do nothing in this
           // handler.
           if( string.IsNullOrEmpty(e.NewTextValue) )
            {
                App.LibraryComicsViewModel.SearchString = "";
                App.LibraryComicsViewModel.SearchAndSortComics();
            }
        }

    }
}
