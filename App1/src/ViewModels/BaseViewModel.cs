/*
 * Base for the app's view models. It implements INotifyPropertyChanged, offers SetProperty for
 * assignment that checks for change, and holds a Title and a HelpMessage that ShowHelpMessage
 * shows at most once per page name, remembered in Preferences.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Acr.UserDialogs;
using Xamarin.Essentials;
using WebcomiXLibrary.Models;

namespace App1.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        string title = string.Empty;

        public string HelpMessage { get; set; }

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Returns false and raises nothing when the default equality comparer finds the values
        /// equal; otherwise it stores the value, runs onChanged, then raises PropertyChanged for
        /// the caller's property.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot cause a null reference.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public void ShowHelpMessage(string callingPage)
        {
            // Example: callingPage "Faves" uses the key "helpFaves"; once that key is set, the
            // alert never shows again for that page on this install.
            string prefsLoc = "help" + callingPage;
            if(!Preferences.ContainsKey(prefsLoc))
            {
                UserDialogs.Instance.Alert(HelpMessage, "Help");
                Preferences.Set(prefsLoc, true);
            }
        }
    }
}
