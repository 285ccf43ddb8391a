// Stand-in for a phone's Xamarin.Forms platform, renderer and touch screen. It runs the app on a
// main-thread queue, prints the screen as text once the app has settled, and takes one command a
// line: show, tap N, type N TEXT, search N, pull N, back, sleep, resume, theme light|dark,
// wait S, quit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using Plugin.Segmented.Control;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ConsolePlatform
{
    public static class Platform
    {
        static MainThread mainThread;
        static PlatformServices services;

        // The numbered elements of the last screen, by number.
        static readonly List<Element> targets = new List<Element>();
        static readonly Dictionary<SegmentedControlOption, SegmentedControl> optionControls = new Dictionary<SegmentedControlOption, SegmentedControl>();
        static readonly Dictionary<WebView, string> webPages = new Dictionary<WebView, string>();
        static readonly HttpClient http = new HttpClient();

        /// <summary>
        /// Makes this thread the main thread and sets up Xamarin.Forms as a phone's platform does.
        /// The CONSOLE_THEME setting "dark" starts the system theme dark.
        /// </summary>
        public static void Init()
        {
            mainThread = new MainThread();
            SynchronizationContext.SetSynchronizationContext(mainThread);
            services = new PlatformServices(mainThread);
            if (string.Equals(Environment.GetEnvironmentVariable("CONSOLE_THEME"), "dark", StringComparison.OrdinalIgnoreCase))
                services.Theme = OSAppTheme.Dark;
            Device.PlatformServices = services;
            // The idiom is fixed at Phone, whatever the console's size.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        /// <summary>
        /// Starts the app, shows its main page, then prints the screen and runs commands until
        /// quit or the end of input.
        /// </summary>
        public static void Run(Application app)
        {
            app.SendStart();
            app.MainPage.SendAppearing();

            while (true)
            {
                mainThread.RunUntilIdle(HookWebViews);
                Print(app);
                string line = Console.ReadLine();
                if (line == null)
                    break;
                if (Console.IsInputRedirected)
                    Console.WriteLine($"> {line}");
                string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "quit")
                    break;
                if (!Execute(app, words))
                    Console.WriteLine("? show | tap N | type N TEXT | search N | pull N | back | sleep | resume | theme light|dark | wait S | quit");
            }
        }

        static bool Execute(Application app, string[] words)
        {
            Element target = null;
            if (words.Length > 1 && int.TryParse(words[1], out int number) && number >= 1 && number <= targets.Count)
                target = targets[number - 1];

            switch (words[0])
            {
                case "show":
                    return true;
                case "tap" when target != null:
                    Tap(target);
                    return true;
                // Typing sets the whole text in one change, so TextChanged fires once rather than
                // once per key as on a phone.
                case "type" when target is InputView input:
                    input.Text = words.Length > 2 ? words[2] : "";
                    return true;
                case "search" when target is SearchBar searchBar:
                    ((ISearchBarController)searchBar).OnSearchButtonPressed();
                    return true;
                case "search" when target is Entry entry:
                    entry.SendCompleted();
                    return true;
                case "pull" when target is ListView list:
                    if (list.IsPullToRefreshEnabled && list.RefreshAllowed)
                        ((IListViewController)list).SendRefreshing();
                    return true;
                case "back":
                    // A back press the page does not handle does nothing here, where Android's
                    // platform would go on to close the activity.
                    app.MainPage.SendBackButtonPressed();
                    return true;
                case "sleep":
                    app.SendSleep();
                    return true;
                case "resume":
                    app.SendResume();
                    return true;
                case "theme" when words.Length > 1 && (words[1] == "light" || words[1] == "dark"):
                    services.Theme = words[1] == "dark" ? OSAppTheme.Dark : OSAppTheme.Light;
                    app.TriggerThemeChanged(new AppThemeChangedEventArgs(services.Theme));
                    return true;
                case "wait" when words.Length > 1 && double.TryParse(words[1], out double seconds):
                    mainThread.RunFor(TimeSpan.FromSeconds(seconds));
                    return true;
                default:
                    return false;
            }
        }

        static void Tap(Element target)
        {
            if (target is VisualElement visual && !visual.IsEnabled)
                return;
            switch (target)
            {
                case ShellSection tab:
                    tab.Parent.SetValue(ShellItem.CurrentItemProperty, tab);
                    break;
                case Button button:
                    button.SendClicked();
                    break;
                case ImageButton imageButton:
                    ((IButtonController)imageButton).SendClicked();
                    break;
                case ToolbarItem toolbarItem:
                    ((IMenuItemController)toolbarItem).Activate();
                    break;
                case SegmentedControlOption option:
                    var control = optionControls[option];
                    control.SelectedSegment = control.Children.IndexOf(option);
                    break;
                case Cell cell:
                    var list = (ListView)cell.Parent;
                    var (group, index) = RowOf(list, cell);
                    if (list.IsGroupingEnabled)
                        list.NotifyRowTapped(group, index, cell);
                    else
                        list.NotifyRowTapped(index, cell);
                    break;
            }
        }

        static (int, int) RowOf(ListView list, Cell cell)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (!list.IsGroupingEnabled)
                return (0, items.IndexOf(cell));
            for (int g = 0; g < items.Count; g++)
            {
                int index = items.GetGroup(g).IndexOf(cell);
                if (index >= 0)
                    return (g, index);
            }
            return (0, -1);
        }

        static Page CurrentPage(Application app) => (app.MainPage as Shell)?.CurrentPage ?? app.MainPage;

        #region The WebView stand-in

        /// <summary>
        /// Each WebView on the current page loads its Source when it first shows and whenever the
        /// Source changes: the page is fetched over HTTP, Navigated is raised for its address, and
        /// EvaluateJavaScriptAsync answers with the fetched HTML.
        /// </summary>
        static bool HookWebViews()
        {
            bool loading = false;
            // WebViews are hooked only once the queue is idle and only on the current page, so a
            // load starts after the app settles rather than when the view is first rendered.
            foreach (var webView in Descendants(CurrentPage(Application.Current)).OfType<WebView>())
            {
                if (webPages.ContainsKey(webView))
                    continue;
                webPages[webView] = null;
                ((IWebViewController)webView).EvaluateJavaScriptRequested += script => System.Threading.Tasks.Task.FromResult(webPages[webView]);
                webView.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == WebView.SourceProperty.PropertyName)
                        Load(webView);
                };
                loading |= Load(webView);
            }
            return loading;
        }

        static bool Load(WebView webView)
        {
            // Only a UrlWebViewSource loads, so an HtmlWebViewSource raises no Navigated at all,
            // and no Navigating is raised before Navigated, unlike a phone's WebView.
            var source = webView.Source as UrlWebViewSource;
            if (source?.Url == null)
                return false;
            string url = source.Url;
            http.GetStringAsync(url).ContinueWith(fetch => mainThread.Invoke(() =>
            {
                webPages[webView] = fetch.IsCompletedSuccessfully ? fetch.Result : null;
                var result = fetch.IsCompletedSuccessfully ? WebNavigationResult.Success : WebNavigationResult.Failure;
                ((IWebViewController)webView).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
            }));
            return true;
        }

        #endregion

        #region The text screen

        static IEnumerable<Element> Descendants(Element element)
        {
            if (element == null || element is VisualElement { IsVisible: false })
                yield break;
            yield return element;
            // Only these containers are walked, so views inside any other container, such as a
            // CollectionView, are never printed or numbered.
            IEnumerable<Element> children = element switch
            {
                ContentPage page => new[] { page.Content },
                ScrollView scroll => new[] { scroll.Content },
                ContentView view => new[] { view.Content },
                ViewCell cell => new[] { cell.View },
                Layout layout => ((ILayoutController)layout).Children,
                _ => Enumerable.Empty<Element>()
            };
            foreach (var child in children)
                foreach (var descendant in Descendants(child))
                    yield return descendant;
        }

        static string Number(Element element)
        {
            targets.Add(element);
            return $"({targets.Count})";
        }

        static string Disabled(VisualElement element) => element.IsEnabled ? "" : " (disabled)";

        // A button by its text, an image button by its image name.
        static string ButtonText(View button) =>
            $"{Number(button)} [{(button as Button)?.Text ?? ImageName(((ImageButton)button).Source)}]{Disabled(button)}";

        static string ImageName(ImageSource source) => (source as FileImageSource)?.File ?? "image";

        static string Hex(Color colour) => colour.IsDefault ? "default" : $"#{(int)(colour.R * 255):X2}{(int)(colour.G * 255):X2}{(int)(colour.B * 255):X2}";

        static readonly Dictionary<Color, string> colourNames = typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.FieldType == typeof(Color) && f.Name != nameof(Color.Default) && f.Name != nameof(Color.Transparent))
            .GroupBy(f => (Color)f.GetValue(null)).ToDictionary(g => g.Key, g => g.First().Name);

        // Labels print their colour where it is a named one, such as a status colour.
        static string LabelText(Label label) => label.Text + (colourNames.TryGetValue(label.TextColor, out string name) ? $" {{{name}}}" : "");

        static void Print(Application app)
        {
            targets.Clear();
            var screen = new StringBuilder();
            var page = CurrentPage(app);

            if (app.MainPage is Shell shell)
            {
                var tabs = shell.CurrentItem.Items.Select(tab => $"{Number(tab)} {tab.Title}{(tab == shell.CurrentItem.CurrentItem ? "*" : "")}");
                screen.AppendLine(string.Join("  ", tabs));
            }
            // The background seen is the page's, or where it has none, that of its content.
            var background = Descendants(page).OfType<VisualElement>().Select(v => v.BackgroundColor).FirstOrDefault(c => !c.IsDefault);
            var firstLabel = Descendants(page).OfType<Label>().FirstOrDefault();
            screen.AppendLine($"== {page.Title} ==  background {Hex(background)}" + (firstLabel != null ? $"  text {Hex(firstLabel.TextColor)}" : ""));
            foreach (var item in page.ToolbarItems)
                screen.AppendLine($"{Number(item)} [{ImageName(item.IconImageSource)}]{(item.IsEnabled ? "" : " (disabled)")}");
            PrintContent(page, screen);

            Console.Write(screen.ToString());
            Console.WriteLine("--");
            Console.Out.Flush();
        }

        static void PrintContent(Element root, StringBuilder screen)
        {
            foreach (var element in Descendants(root))
            {
                switch (element)
                {
                    case Label label:
                        screen.AppendLine(LabelText(label));
                        break;
                    case Button _:
                    case ImageButton _:
                        screen.AppendLine(ButtonText((View)element));
                        break;
                    case InputView input when input is SearchBar || input is Entry:
                        string placeholder = (input as SearchBar)?.Placeholder ?? (input as Entry)?.Placeholder;
                        screen.AppendLine($"{Number(input)} [{input.Text}] {placeholder}{Disabled(input)}");
                        break;
                    case SegmentedControl control:
                        control.Children.ToList().ForEach(option => optionControls[option] = control);
                        screen.AppendLine(string.Join("  ", control.Children.Select((option, i) => $"{Number(option)} {option.Text}{(i == control.SelectedSegment ? "*" : "")}")));
                        break;
                    case WebView webView:
                        screen.AppendLine($"[web] {(webView.Source as UrlWebViewSource)?.Url}");
                        break;
                    case ListView list:
                        PrintList(list, screen);
                        break;
                }
            }
        }

        static void PrintList(ListView list, StringBuilder screen)
        {
            // Every row prints, not just those that would fit on a phone's screen.
            screen.AppendLine($"{Number(list)} [list{(list.IsPullToRefreshEnabled ? ", pull to refresh" : "")}{(list.IsRefreshing ? ", refreshing" : "")}]");
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    screen.AppendLine($"-- {CellText(group.HeaderContent)} --");
                    foreach (var cell in group)
                        screen.AppendLine($"{Number(cell)} {CellText(cell)}");
                }
            }
            else
            {
                foreach (var cell in items)
                    screen.AppendLine($"{Number(cell)} {CellText(cell)}");
            }
        }

        // A row: the texts of its labels, then its buttons, each button numbered.
        static string CellText(Cell cell)
        {
            var parts = new List<string>();
            var buttons = new List<string>();
            foreach (var element in Descendants((cell as ViewCell)?.View))
            {
                if (element is Label label && !string.IsNullOrEmpty(label.Text))
                    parts.Add(LabelText(label));
                else if (element is Button || element is ImageButton)
                    buttons.Add(ButtonText((View)element));
            }
            return string.Join(" | ", parts) + (buttons.Count > 0 ? "   " + string.Join(" ", buttons) : "");
        }

        #endregion
    }
}
