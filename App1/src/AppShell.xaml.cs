/*
 * Application Shell whose content comes from its XAML, compiled at build time.
 */
using App1.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            // Builds the elements declared in the XAML; must run first.
            InitializeComponent();
        }
    }
}
