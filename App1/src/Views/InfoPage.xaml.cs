/*
 * Code-behind for a compiled XAML page that builds its controls and binds them to
 * App.InfoViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoPage : ContentPage
    {
        public InfoPage()
        {
            InitializeComponent();

            // Bindings declared in the XAML resolve against this object.
            BindingContext = App.InfoViewModel;
        }
    }
}
