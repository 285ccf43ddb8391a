using System;

namespace App1.Console
{
    /// <summary>
    /// The app's start on the console platform, as a phone's main activity starts it.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            ConsolePlatform.Platform.Init();
            ConsolePlatform.Platform.Run(new App());
        }
    }
}
