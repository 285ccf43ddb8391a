using System;
using System.Collections.ObjectModel;
using WebcomiXLibrary.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavesPage : ContentPage
    {
        public FavesPage()
        {
            InitializeComponent();
            Title = "Favourites";
            this.BindingContext = App.FavouriteComicsViewModel;
        }

        /// <summary>
        /// App subscribes this to ComicCollection.RefreshFinished; OnResume reads the time it
        /// records.
        /// </summary>
        public void OnRefreshFinished(object sender, EventArgs e)
        {
            App.LastRefreshTime = DateTime.Now;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            App.FavouriteComicsViewModel.ShowHelpMessage(nameof(FavesPage));

            if (App.FavouriteComicsViewModel.ShowNewComicsAlert)
            {
                App.FavouriteComicsViewModel.ShowNewComicsAlert = false;
                await UserDialogs.Instance.AlertAsync("New comics have been added to the library.", "WebcomiX", "OK");
            }

            // A heart tapped elsewhere only sets the flag; the favourites are rebuilt, saved and
            // refreshed when this page shows again.
            if (App.FavesMayHaveChanged)
            {
                App.FavesMayHaveChanged = false;
                await App.ComicCollection.UpdateFavourites();
                App.FavouriteComicsViewModel.Comics = new ObservableCollection<GenericComic>(App.ComicCollection.FavouritesComicsList);
            }
        }

        // Navigate to select comic page
        async void OnItemSelected(object sender, ItemTappedEventArgs args)
        {
            await libraryPage.OpenComicAsync(Navigation, args.Item as GenericComic);

            // disable that annoying blue highlight of selected cell
            ItemsListView.SelectedItem = null;
        }
    }
}
