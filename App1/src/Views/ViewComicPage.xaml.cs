using App1.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewComicPage : ContentPage
    {
        public ViewComicViewModel ViewModel { get; set; }
        public ViewComicPage(ViewComicViewModel viewModel)
        {
            InitializeComponent();
            // The same view model is kept in ViewModel for the navigation handler and used as
            // BindingContext for the XAML bindings.
            BindingContext = ViewModel = viewModel;

            // Fallback: if webviewNavigated never sees a matching URL, the loading spinner would
            // stay up; this hides it once after 8 seconds. Returning false stops the timer from
            // repeating.
            Device.StartTimer(TimeSpan.FromSeconds(8), () =>
            {
                // Hide the spinner regardless
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                return false;
            });
        }

        #region Event methods for WebView

        void OnLoadFinished(object sender, EventArgs e)
        {
        }

        void OnLoadAborted(object sender, EventArgs e)
        {
        }

        // Not currently used, but here for future.  It fires when the user clicks a link on the web page
        void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
        }

        // Fires when the URL in the webview changes and when the user clicks a link on the web page
        void webviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            if (e.Url == ViewModel.Comic.CurrentUri.AbsoluteUri)
            {
                // The URL in the WebView matches the URL saved in Comic.  On one hand
                //  will correspond to page becoming visible, which is when we need to do work.
                //  On the other hand, it will also correspond to the user interacting with the webview
                //  and clicking a link.  Not sure how to differentiate between those two situations.

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Check if it's a valid comic page:
                    var html = await WebView.EvaluateJavaScriptAsync(
                                                "document.documentElement.innerHTML");

                    if (!String.IsNullOrWhiteSpace(html))
                    {
                        // Store only non-blank HTML; EvaluateJavaScriptAsync can return null or
                        // empty before the page has content. The WebView may report a Url
                        // differing from CurrentUri, so both sides are compared as AbsoluteUri
                        // strings.
                        ViewModel.Comic.StoreThis(new Uri(e.Url), html); 
                    }

                    // Either way, hide the spinner
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                });
            }
        }
        #endregion
        #region Lifecycle methods
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not only the first, passing the page name as its key.
            ViewModel.ShowHelpMessage(nameof(ViewComicPage));
        }
        #endregion
    }
}
