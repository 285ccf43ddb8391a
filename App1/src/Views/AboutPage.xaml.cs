using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // App replaces its AboutViewModel once the catalogue has loaded, so the page takes the
            // current one each time it shows.
            BindingContext = App.AboutViewModel;
        }
    }
}
