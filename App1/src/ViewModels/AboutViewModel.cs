/*
 * Backs an about screen. Read-only text properties report the supported comic count, the installed
 * version string and a fixed disclaimer, and five commands handle actions that leave the app. Each
 * command wraps a private async method. The website, social-page and share methods first send an
 * App Center analytics event through OnTrackEvent, then hand off to Xamarin.Essentials Browser or
 * Share. The email method composes a message and sends no analytics event. No state is kept beyond
 * the commands created once in the constructor.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Windows.Input;
using Xamarin.Essentials;
using System.Threading.Tasks;
using Acr.UserDialogs;
using WebcomiXLibrary.Models;

namespace App1.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About";

            // Commands are built once here, so the getter-only properties return the same
            // instances to every binding.
            ShareAppCommand = new Command(async () => await ShareAppAsync());
            OpenWebSiteCommand = new Command(async () => await OpenWebsiteAsync());
            OpenFacebookCommand = new Command(async () => await OpenFacebookAsync());
            OpenDiscordCommand = new Command(async () => await OpenDiscordAsync());
            // The subject, body and single recipient are fixed at construction and passed to
            // SendEmail as arguments.
            SendEmailCommand = new Command(async () => await SendEmail("An email about the marvellous WebcomiX app", "Hi, I know you won't spam me, so ...", new List<string> { "info@comicsapp.example" }));
        }

        public ICommand OpenWebSiteCommand { get; }

        public ICommand OpenFacebookCommand { get; }

        public ICommand OpenDiscordCommand { get; }

        public ICommand SendEmailCommand { get; }

        public ICommand ShareAppCommand { get; }

        /// <summary>
        /// Rebuilt on every read from App.ComicCollection.NoComics, so it shows the count when the
        /// binding reads it; no change notification is raised for it.
        /// </summary>
        public String NumberOfComics { get { return String.Format("We support {0} comics", App.ComicCollection.NoComics); } }

        /// <summary>
        /// Comes from Xamarin.Essentials AppInfo, the version string of the installed app package.
        /// </summary>
        public String VersionNumber { get { return AppInfo.VersionString; } }

        public String Disclaimer
        {
            get
            {
                return "The comics featured in this app are in no way affiliated with WebcomiX whatsoever.  They are just a selection of very good coimcs that we think people may enjoy reading.  \n\nAll comics and their related IP are the copyright of their creators. \n\nWe no longer advertise in the app or intend to make any money from the use of these comics.";
            }
        }

        async Task OpenWebsiteAsync()
        {
            // The event name and its single "Where" context entry both carry the method's name,
            // the same pattern as the other open methods.
            OnTrackEvent(this, new WebcomiXLibrary.Models.TrackEventArgs
            {
                Name = "OpenWebsiteAsync",
                Context = new Dictionary<string, string> {

                        {
                            "Where","OpenWebsiteAsync"
                        } }
            });


            // External mode launches the device's browser app rather than an in-app browser view.
            await Browser.OpenAsync("https://comicsapp.example/WebcomiXApp", BrowserLaunchMode.External);

        }

        async Task OpenFacebookAsync()
        {
            OnTrackEvent(this, new WebcomiXLibrary.Models.TrackEventArgs
            {
                Name = "OpenFacebookAsync",
                Context = new Dictionary<string, string> {

                        {
                            "Where","OpenFacebookAsync"
                        } }
            });

            await Browser.OpenAsync("https://comicsapp.example/facebook", BrowserLaunchMode.External);

        }

        async Task OpenDiscordAsync()
        {
            OnTrackEvent(this, new WebcomiXLibrary.Models.TrackEventArgs
            {
                Name = "OpenDiscordAsync",
                Context = new Dictionary<string, string> {

                        {
                            "Where","OpenDiscordAsync"
                        } }
            });

            await Browser.OpenAsync("https://comicsapp.example/discord", BrowserLaunchMode.External);

        }

        async Task ShareAppAsync()
        {
            string link = "";
            OnTrackEvent(this, new WebcomiXLibrary.Models.TrackEventArgs
            {
                Name = "ShareAppAsync",
                Context = new Dictionary<string, string> {

                        {
                            "Where","ShareAppAsync"
                        } }
            });

            // Only an exact "iOS" platform string selects the first link; Android and any other
            // platform take the else branch.
            if (Device.RuntimePlatform == "iOS")
            {
                link = "https://comicsapp.example/store/ios";
            }
            else
            {
                link = "https://comicsapp.example/store/android";
            }

            // The link goes in the share request's Uri, so the system share sheet offers it as a
            // link under the given title.
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = link,
                Title = "Share WebcomiX with friends"
            });

        }

        async Task SendEmail(string subject, string body, List<string> recipients)
        {
            // Email.ComposeAsync throws FeatureNotSupportedException where no mail composer
            // exists; that and any other exception are caught and discarded, so the command ends
            // silently.
            try
            {
                var message = new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipients,
                };
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
                // Email is not supported on this device
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Forwards the event's name and context dictionary unchanged to App Center Analytics; the
        /// sender argument is not used.
        /// </summary>
        private void OnTrackEvent(Object sender, WebcomiXLibrary.Models.TrackEventArgs te)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(te.Name, te.Context);
        }
    }
}
