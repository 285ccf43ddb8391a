/*
 * Defines a Xamarin.Forms content page whose constructor and help method have empty bodies.
 */
using Xamarin.Forms;

namespace App1.Views
{
    public class HelpContentPage : ContentPage
    {
        public HelpContentPage()
        {

        }

        public void ShowHelpMessage()
        {
        }
    }
}
