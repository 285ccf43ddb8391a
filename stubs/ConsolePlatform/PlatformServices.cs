// Part of the stand-in for a phone's Xamarin.Forms platform: the services Xamarin.Forms asks its
// platform for, and the system resources.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ConsolePlatform
{
    /// <summary>
    /// Answers Xamarin.Forms' platform calls for a console run. Calls and timers go through the
    /// given MainThread, whose thread is the one that counts as main, and the ticker signals every
    /// 16 ms through it. Named sizes are fixed numbers, every named colour is Color.Default, and
    /// links print instead of opening.
    /// </summary>
    class PlatformServices : IPlatformServices
    {
        readonly MainThread mainThread;

        public PlatformServices(MainThread mainThread)
        {
            this.mainThread = mainThread;
        }

        public OSAppTheme Theme { get; set; } = OSAppTheme.Light;

        public bool IsInvokeRequired => Thread.CurrentThread != mainThread.Thread;

        public OSAppTheme RequestedTheme => Theme;

        public string RuntimePlatform => "Console";

        public void BeginInvokeOnMainThread(Action action) => mainThread.Invoke(action);

        public Ticker CreateTicker() => new ConsoleTicker(mainThread);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Title: case NamedSize.Header: return 24;
                case NamedSize.Subtitle: return 18;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No isolated storage on the console platform.");

        public void OpenUriAction(Uri uri) => Console.WriteLine($"[browser] {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback) => mainThread.StartTimer(interval, callback);

        public void QuitApplication() => Environment.Exit(0);

        // Nothing is drawn, so every view measures as nothing.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
    }

    class ConsoleTicker : Ticker
    {
        readonly MainThread mainThread;
        Timer timer;

        public ConsoleTicker(MainThread mainThread)
        {
            this.mainThread = mainThread;
        }

        protected override void EnableTimer()
        {
            timer = new Timer(_ => mainThread.Invoke(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
