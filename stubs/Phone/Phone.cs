// Stand-in for the phone: it runs a Xamarin.Forms Application without a renderer, shows its screen
// as text and lets a person or a test touch it by element name.
using System;
using System.Collections.Generic;
using Trace = System.Diagnostics.Trace;
using TraceListener = System.Diagnostics.TraceListener;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneStandIn
{
    public class Phone : IDisposable
    {
        static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds(30);
        readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> _Rows = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        readonly object _Subscriber = new object();
        PlatformServices _Services;
        DebugListener _Listener;

        public MainThread Main { get; } = new MainThread();
        public OSAppTheme Theme { get; set; } = OSAppTheme.Light;
        public Application App { get; private set; }
        public List<string> Alerts { get; } = new List<string>();
        public List<string> DebugLines { get; } = new List<string>();
        public bool NextAnswer { get; set; } = true;
        public event Action<string> Output;

        public Phone()
        {
            Main.Failed += e => Say("crash: " + e);
            PhoneDevice.ActionDone += OnDeviceAction;
        }

        /// <summary>
        /// Sets the platform going and loads the application that create makes, as the Android host
        /// does with LoadApplication.
        /// </summary>
        public Phone Start(Func<Application> create)
        {
            _Services = new PlatformServices(this);
            Device.PlatformServices = _Services;
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            _Listener = new DebugListener(this);
            Trace.Listeners.Add(_Listener);
            MessagingCenter.Subscribe<Page, AlertArguments>(_Subscriber, Page.AlertSignalName, OnAlert);
            Run(() =>
            {
                App = create();
                App.DescendantAdded += (s, e) => Enable(e.Element);
                App.ModalPushed += (s, e) =>
                {
                    EnableTree(e.Modal);
                    ((IPageController)e.Modal).SendAppearing();
                };
                App.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        ShowMainPage(App.MainPage);
                };
                ShowMainPage(App.MainPage);
            });
            return this;
        }

        void ShowMainPage(Page page)
        {
            EnableTree(page);
            if (page is Shell shell)
                HookShell(shell);
            ((IPageController)page).SendAppearing();
        }

        void HookShell(Shell shell)
        {
            System.ComponentModel.PropertyChangedEventHandler onChange = (s, e) =>
            {
                if (e.PropertyName == "CurrentItem")
                    CreateContent(shell);
            };
            shell.PropertyChanged += onChange;
            foreach (var item in shell.Items)
            {
                item.PropertyChanged += onChange;
                foreach (var section in item.Items)
                {
                    section.PropertyChanged += onChange;
                    ((IShellSectionController)section).NavigationRequested += (s, e) => e.Task = Animation();
                }
            }
            CreateContent(shell);
        }

        /// <summary>
        /// A renderer animates a push or pop: the navigation ends on a later turn of the main
        /// thread.
        /// </summary>
        Task<bool> Animation()
        {
            var done = new TaskCompletionSource<bool>();
            Main.Post(_ => done.SetResult(true), null);
            return done.Task;
        }

        static void CreateContent(Shell shell)
        {
            var content = shell.CurrentItem?.CurrentItem?.CurrentItem;
            if (content != null)
                ((IShellContentController)content).GetOrCreateContent();
        }

        static void Enable(Element element)
        {
            if (element is VisualElement visual)
                ((IVisualElementController)visual).IsPlatformEnabled = true;
        }

        static void EnableTree(Element element)
        {
            Enable(element);
            foreach (var child in element.Descendants())
                Enable(child);
        }

        void OnAlert(Page page, AlertArguments args)
        {
            // The Android platform shows a dialog and sets the result when the user presses a
            // button. Here the alert is answered at once with NextAnswer, which then goes back to
            // true, so each preset answer serves one alert only.
            bool answer = NextAnswer;
            NextAnswer = true;
            string text = args.Title + ": " + args.Message;
            lock (Alerts)
                Alerts.Add(text);
            Say("alert " + text + (args.Accept != null ? " [" + (answer ? args.Accept : args.Cancel) + "]" : ""));
            args.SetResult(answer);
        }

        void OnDeviceAction(string action) => Say("device " + action);

        void Say(string line) => Output?.Invoke(line);

        /// <summary>
        /// Runs the action on the main thread and waits until the phone is idle again.
        /// </summary>
        public void Run(Action action)
        {
            if (Main.IsCurrent)
            {
                action();
                return;
            }
            Main.Post(_ => action(), null);
            WaitIdle();
        }

        public T Run<T>(Func<T> function)
        {
            T result = default;
            Run(() => { result = function(); });
            return result;
        }

        /// <summary>
        /// Runs an asynchronous call on the main thread and waits until it and all it started end.
        /// </summary>
        public void RunAsync(Func<Task> function)
        {
            Run(() =>
            {
                Main.OperationStarted();
                function().ContinueWith(t =>
                {
                    if (t.Exception != null)
                        Main.Post(_ => throw t.Exception.InnerException, null);
                    Main.OperationCompleted();
                });
            });
        }

        public void WaitIdle() => Main.WaitIdle(IdleTimeout);

        /// <summary>
        /// The page on top: the last modal page, else the Shell's or the main page's current page.
        /// </summary>
        public Page CurrentPage => Run(TopPage);

        Page TopPage() => Top(App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage);

        static Page Top(Page page)
        {
            switch (page)
            {
                case Shell shell:
                    return shell.CurrentPage;
                case NavigationPage navigation:
                    return Top(navigation.CurrentPage);
                default:
                    return page;
            }
        }

        /// <summary>
        /// The nth element (from 1) named name on the current page, in screen order; list rows are
        /// made from their templates. A name is the x:Name, else a button's text or an entry's
        /// placeholder, else a link's text.
        /// </summary>
        public T Find<T>(string name, int nth = 1) where T : Element
        {
            return Run(() =>
            {
                var found = Walk(CurrentPage).Where(n => NameOf(n.Element) == name).Skip(nth - 1).FirstOrDefault();
                if (found.Element == null)
                    throw new InvalidOperationException("no " + name + (nth > 1 ? " #" + nth : "") + " on the screen\n" + ScreenText());
                if (!found.Visible)
                    throw new InvalidOperationException(name + " is not visible");
                return (T)found.Element;
            });
        }

        public void Tap(string name, int nth = 1)
        {
            var element = Find<Element>(name, nth);
            Run(() =>
            {
                if (element is VisualElement visual && !visual.IsEnabled)
                    throw new InvalidOperationException(name + " is disabled");
                // For a span, only each TapGestureRecognizer's Command runs. Its Tapped event is
                // not raised, though a real tap raises both.
                if (element is IButtonController button)
                    button.SendClicked();
                else if (element is GestureElement span)
                    foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>())
                        tap.Command?.Execute(tap.CommandParameter);
                else
                    throw new InvalidOperationException(name + " is not a button");
            });
        }

        public void Type(string name, string text, int nth = 1)
        {
            var input = Find<InputView>(name, nth);
            // The whole text is set in one assignment, so TextChanged fires once and Completed not
            // at all. Typing on a phone raises TextChanged for each key.
            Run(() => input.Text = text);
        }

        public void Pick(string name, int index, int nth = 1)
        {
            var picker = Find<Picker>(name, nth);
            Run(() => picker.SelectedIndex = index);
        }

        public void Toggle(string name, int nth = 1)
        {
            var toggle = Find<Switch>(name, nth);
            Run(() => toggle.IsToggled = !toggle.IsToggled);
        }

        public void Refresh(string name)
        {
            var refresh = Find<RefreshView>(name);
            Run(() => refresh.IsRefreshing = true);
        }

        public void Go(string route) => RunAsync(() => Shell.Current.GoToAsync(route.StartsWith("/") ? route : "//" + route));

        /// <summary>
        /// An app link, as the system delivers it to the running app.
        /// </summary>
        public void Link(string url)
        {
            var uri = new Uri(url);
            Run(() => App.SendOnAppLinkRequestReceived(uri));
        }

        /// <summary>
        /// The back button: the top modal page, else the main page, as Android sends it.
        /// </summary>
        public void Back()
        {
            RunAsync(async () =>
            {
                var modal = App.MainPage.Navigation.ModalStack.LastOrDefault();
                if (modal != null)
                {
                    if (!modal.SendBackButtonPressed())
                        await App.MainPage.Navigation.PopModalAsync();
                }
                else
                    App.MainPage.SendBackButtonPressed();
            });
        }

        public void Choose(string path) => Plugin.FilePicker.CrossFilePicker.Current.Choose(path);

        public string Screen() => Run(ScreenText);

        string ScreenText()
        {
            var text = new StringBuilder();
            if (App.MainPage is Shell shell)
                text.AppendLine("routes: " + string.Join(" ", shell.Items.SelectMany(i => i.Items).SelectMany(s => s.Items).Select(c => c.Route)));
            var page = TopPage();
            if (page == null)
                return text.ToString();
            text.AppendLine("== " + page.Title + " ==");
            foreach (var node in Walk(page).Where(n => n.Visible))
            {
                string line = Describe(node.Element);
                if (line != null)
                    text.AppendLine(new string(' ', node.Depth * 2) + line);
            }
            return text.ToString();
        }

        static string Describe(Element element)
        {
            string name = NameOf(element);
            string off = element is VisualElement visual && !visual.IsEnabled ? " (disabled)" : "";
            switch (element)
            {
                case Row row:
                    return "#" + row.Number;
                case Label label:
                    string text = label.FormattedText?.ToString() ?? label.Text;
                    return string.IsNullOrEmpty(text) ? null : text;
                case Span link:
                    return "link " + link.Text;
                case InputView input:
                    return "[" + name + "] " + input.Text + off;
                case Button button:
                    return "(" + name + ") " + (button.Text == name ? "" : button.Text) + off;
                case ImageButton _:
                    return "(" + name + ")" + off;
                case Picker picker:
                    return "<" + name + "> " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : picker.Title) + off;
                case Switch toggle:
                    return "{" + name + "} " + (toggle.IsToggled ? "on" : "off");
                case WebView web:
                    return "web " + name + " " + (web.Source as UrlWebViewSource)?.Url;
                default:
                    return null;
            }
        }

        static string NameOf(Element element)
        {
            if (!string.IsNullOrEmpty(element.StyleId))
                return element.StyleId;
            switch (element)
            {
                case Button button:
                    return button.Text;
                case InputView input:
                    return input.Placeholder;
                case Span span:
                    return span.GestureRecognizers.Count > 0 ? span.Text : null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A list row as the screen shows it: its number (from 1) and what its template made.
        /// </summary>
        class Row : Element
        {
            public int Number;
            public Element Content;
        }

        readonly record struct Node(Element Element, int Depth, bool Visible);

        IEnumerable<Node> Walk(Element element, int depth = 0, bool visible = true)
        {
            visible &= !(element is VisualElement v) || v.IsVisible;
            yield return new Node(element, depth, visible);
            if (element is Label label && label.FormattedText != null)
                foreach (var span in label.FormattedText.Spans.Where(s => s.GestureRecognizers.Count > 0))
                    yield return new Node(span, depth, visible);
            foreach (var child in Children(element))
                foreach (var node in Walk(child, element is Row ? depth + 1 : depth, visible))
                    yield return node;
        }

        IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case ListView list:
                    var controller = (IListViewController)list;
                    if (controller.HeaderElement != null)
                        yield return controller.HeaderElement;
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    for (int i = 0; i < cells.Count; i++)
                        yield return RowOf(i, cells[i] is ViewCell cell ? cell.View : cells[i]);
                    if (controller.FooterElement != null)
                        yield return controller.FooterElement;
                    break;
                case ItemsView items:
                    if (items is StructuredItemsView structured && structured.Header is View header)
                        yield return header;
                    int number = 0;
                    foreach (var item in (items.ItemsSource ?? new object[0]).Cast<object>())
                        yield return RowOf(number++, RowView(items, item));
                    break;
                case Row row:
                    yield return row.Content;
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren)
                        yield return child;
                    break;
            }
        }

        static Row RowOf(int index, Element content) => new Row { Number = index + 1, Content = content };

        View RowView(ItemsView list, object item)
        {
            var rows = _Rows.GetOrCreateValue(list);
            if (!rows.TryGetValue(item, out View view))
            {
                // Each item gets its own view, made once and kept for as long as the list lives,
                // with none recycled. On Android a CollectionView makes views only for the rows on
                // screen and reuses them.
                view = (View)list.ItemTemplate.CreateContent();
                view.BindingContext = item;
                view.Parent = list;
                EnableTree(view);
                rows[item] = view;
            }
            return view;
        }

        public void Dispose()
        {
            _Services?.StopTimers();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(_Subscriber, Page.AlertSignalName);
            PhoneDevice.ActionDone -= OnDeviceAction;
            if (_Listener != null)
                Trace.Listeners.Remove(_Listener);
            Main.Stop();
        }

        class DebugListener : TraceListener
        {
            readonly Phone _Phone;

            public DebugListener(Phone phone)
            {
                _Phone = phone;
            }

            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                lock (_Phone.DebugLines)
                    _Phone.DebugLines.Add(message);
                _Phone.Say("debug " + message);
            }
        }
    }
}
