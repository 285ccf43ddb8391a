/*
 * Backs the comic reader for one GenericComic. The previous, next, first, last and go-to commands
 * share one pattern: show the loading overlay, wait briefly, navigate the comic, then raise
 * PropertyChanged for Comic so bindings re-read its current episode. Other commands show alt text,
 * share the current address, and toggle the favourite with a toast. The loading overlay is shown
 * by the constructor and by ShowLoadingScreen, and is hidden only by a one-shot timer.
 */
using Acr.UserDialogs;
using WebcomiXLibrary.Models;
using System;



using System.Threading.Tasks;

using Xamarin.Essentials;

using Xamarin.Forms;



namespace App1.ViewModels
{
    public class ViewComicViewModel : BaseViewModel
    {
        public GenericComic Comic { get; set; }
        public string LoadingMessage { get; set; }

        public MaskType LoadingMask { get; set; }

        public ViewComicViewModel(GenericComic comic = null)
        {
            // A null comic leaves Title and Comic null; every command dereferences Comic, so it
            // must be set before they run.
            Title = comic?.Name;
            Comic = comic;
            LoadingMessage = "Fetching Comic";
            LoadingMask = MaskType.None;

            HelpMessage = "This is where you view the comics.  There are buttons for previous/next episodes and first/last episodes. The remaining buttons are Goto, Alt Text and Share.  Alt Text is only available on comics that support it. The heart at the top adds or removes it to your favourites.";
            UserDialogs.Instance.ShowLoading(LoadingMessage, LoadingMask);

        }

        public Command FaveComicCommand
        {
            get
            {
                return new Command(async () => FaveComic_Clicked());
            }
        }

        /// <summary>
        /// The overlay appears and the caller waits 500 ms before navigating; hiding is scheduled 8
        /// seconds later, whenever navigation finishes.
        /// </summary>
        async Task ShowLoadingScreen()
        {
            UserDialogs.Instance.ShowLoading(LoadingMessage,LoadingMask);
            await Task.Delay(500);
            PrepareToHideLoadingScreen();
        }


        public Command PreviousEpisodeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await ShowLoadingScreen();
                    await Comic.GotoPrevious();
                    // Comic itself is not replaced, so raising its name makes bindings to its
                    // members re-read the new episode.
                    OnPropertyChanged(nameof(Comic));
                });
            }
        }

        public Command NextEpisodeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await ShowLoadingScreen();
                    await Comic.GotoNext();
                    OnPropertyChanged(nameof(Comic));
                });
            }
        }

        public Command AltTextCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The alt text appears in an alert titled with the comic's name, and the
                    // command waits until the alert is dismissed.
                    string altText = await Comic.GetAltText();
                    await UserDialogs.Instance.AlertAsync(altText, Comic.Name);
                });
            }
        }

        public Command FirstEpisodeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await ShowLoadingScreen();
                    await Comic.GotoFirst();
                    OnPropertyChanged(nameof(Comic));
                });
            }
        }

        public Command LastEpisodeCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await ShowLoadingScreen();

                    await Comic.GotoLatest();
                    OnPropertyChanged(nameof(Comic));
                });
            }
        }

        public Command ShareCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // The current episode's absolute URI string goes to the share sheet as a link.
                    await ShareText(Comic.CurrentUri.AbsoluteUri);
                });
            }
        }

        public async Task ShareText(string text)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = text,
                Title = "Share Comic"
            });
        }

        public Command GotoCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await GotoEpisode();
                });
            }
        }

        public async Task GotoEpisode()
        {
            // The prompt is prefilled with the current episode converted by Comic.ObjectToString,
            // so the user edits from where they are.
            var prompt = new PromptConfig()
            {
                InputType = InputType.Default,
                Text = Comic.ObjectToString(Comic.CurrentValue),
                Title = "Enter episode to go to"
            };

            var result = await UserDialogs.Instance.PromptAsync(prompt);
            if (result.Ok)
            {
                var objEpisode = Comic.StringToObject(result.Value);
                // A null from StringToObject means the text was not accepted, and nothing happens.
                // A cancelled prompt also does nothing, so the overlay appears only for accepted
                // input.
                if (objEpisode != null)
                {
                    await ShowLoadingScreen();
                    await Comic.GotoEpisode(objEpisode);
                    OnPropertyChanged(nameof(Comic));
                }
            }
        }

        async void FaveComic_Clicked()
        {
            // ToggleFavourites returning true means the comic was added; false means it was
            // removed.
            if (await App.ToggleFavourites(Comic))
            {
                ShowToast("Added to favourites");
            }
            else
            {
                ShowToast("Removed from favourites");
            }
        }

        void ShowToast(string message)
        {
            var toastConfig = new ToastConfig(message);
            toastConfig.Position = ToastPosition.Bottom;
            // The toast shows for 3000 ms at the bottom of the screen with a fixed background
            // colour.
            toastConfig.SetDuration(3000); // in millis
            toastConfig.SetBackgroundColor(System.Drawing.Color.FromArgb(12, 131, 193));
            UserDialogs.Instance.Toast(toastConfig);
        }

        private void PrepareToHideLoadingScreen()

        {
            // Returning false from the callback stops the timer, so it fires once and hides the
            // overlay after 8 seconds.
            Device.StartTimer(TimeSpan.FromSeconds(8), () =>
            {
                UserDialogs.Instance.HideLoading();
                return false;
            });
        }
    }
}
