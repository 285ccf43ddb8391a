/*
 * Backs a comic's info page; Comic must be set before its commands run, because both browser
 * commands read it when executed.
 */
using System;
using WebcomiXLibrary.Models;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Windows.Input;

namespace App1.ViewModels
{
    public class InfoViewModel : BaseViewModel
    {
        public GenericComic Comic { get; set; }

        public ICommand OpenWebSiteCommand
        {
            get
            {
                return new Command(async () => await Browser.OpenAsync(Comic.WebPage, BrowserLaunchMode.SystemPreferred));
            }
        }

        public ICommand OpenPatreonCommand
        {
            get
            {
                // CanExecute is true only when the comic has a non-empty PatreonName, which is
                // appended to the Patreon base address.
                return new Command(async () => await Browser.OpenAsync(new Uri("https://www.patreon.com/" + Comic.PatreonName), BrowserLaunchMode.SystemPreferred),()=> { return !string.IsNullOrEmpty(Comic.PatreonName); } );
            }
        }

        public ICommand OpenStoreCommand { get; }
    }

}
