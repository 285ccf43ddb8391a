using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App1.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightTheme : ResourceDictionary
    {
        /// <summary>
        /// Builds the light colour resources and implicit styles; these take effect only once merged
        /// into the application's resources.
        /// </summary>
        public LightTheme()
        {
            InitializeComponent();
        }
    }
}
