/*
 * Backs the favourites list. It holds the displayed comics and a refreshing flag for a
 * pull-to-refresh control, and decides at construction whether a new-comics alert should show. Its
 * refresh command runs the app-wide favourites refresh on the main thread.
 */
using System;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Xamarin.Essentials;
using WebcomiXLibrary.Models;

namespace App1.ViewModels
{
    public class FavesViewModel : BaseViewModel
    {
        private bool isRefreshing = false;
        ObservableCollection<GenericComic> _Comics;

        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                // Raises the notification on every set, even when the value is unchanged.
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public ObservableCollection<GenericComic> Comics
        {
            get
            {
                return _Comics;
            }
            set
            {
                _Comics = value;
                OnPropertyChanged(nameof(Comics));
            }
        }

        public bool ShowNewComicsAlert { get; set; }

        public FavesViewModel()
        {
            Comics = new ObservableCollection<GenericComic>();
            HelpMessage = "This is where you see your favourite comics.  You will always carry on where you left off reading with the favourites.  A green title means there are unread episodes.  Red means an error.  You can add or remove a favourite by tapping the heart symbols.";

            ShowNewComicsAlert = NewComicsAdded();
        }

        /// <summary>
        /// Compares the stored "LastComicCount" preference (0 if absent) with
        /// ComicCollection.LastComicAdded, then stores the current value. It returns true only on
        /// the first construction after the value changes. Example: stored 40 and current 42 gives
        /// true and stores 42; the next construction gives false.
        /// </summary>
        private  bool NewComicsAdded()
        {
            var retVal = (Preferences.Get("LastComicCount", 0) != ComicCollection.LastComicAdded);
            Preferences.Set("LastComicCount", ComicCollection.LastComicAdded);
            return retVal;
        }

        public void OnRefreshedAComic(object sender, ComicStatusArgs args)
        {
        }

        public Command RefreshCommand
        {
            get
            {
                // A new Command is created each time this property is read.
                return new Command(async () =>
                {
                    await MainThread.InvokeOnMainThreadAsync(async () => {
                        IsRefreshing = true;
                        // Last-refresh dates are cleared before App.RefreshFavouritesAndBlockInput
                        // runs; IsRefreshing stays true until that call completes.
                        App.ComicCollection.ResetLastRefreshDates();
                        await App.RefreshFavouritesAndBlockInput();
                        IsRefreshing = false;
                    });
                });
            }
        }

    }
}
