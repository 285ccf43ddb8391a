/*
 * Resource dictionary filled from its companion XAML; InitializeComponent must run for its entries
 * to exist.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlobalTheme : ResourceDictionary
    {
        public GlobalTheme()
        {
            InitializeComponent();
        }
    }
}
