// Stand-in for the Android device: its screen. It draws the app's current Xamarin.Forms page, with
// the native views of the renderers the app exports for its custom views and cells, and the
// dialogs, action sheets, toasts, notifications and the other apps' activities it starts on top, as
// numbered text lines; a command names a line by its number. `pull` pulls down the list that
// refreshes so, as a finger does. The app's own web view (BaseUrlWebView) loads its address as the
// platform's web view does.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Widget;
using MobileInterfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AListView = Android.Widget.ListView;
using AView = Android.Views.View;
using AViewGroup = Android.Views.ViewGroup;
using Application = Xamarin.Forms.Application;
using Picker = Xamarin.Forms.Picker;
using Switch = Xamarin.Forms.Switch;

namespace Device
{
    internal sealed class Screen
    {
        /// <summary>
        /// The app is idle when the screen has not changed for this long and shows no progress.
        /// </summary>
        private static readonly TimeSpan Settle = TimeSpan.FromMilliseconds(600);

        /// <summary>
        /// The longest wait after a command.
        /// </summary>
        private static readonly TimeSpan Longest = TimeSpan.FromSeconds(60);

        private readonly TextWriter output;
        private readonly ConditionalWeakTable<VisualElement, AView> renderers = new ConditionalWeakTable<VisualElement, AView>();
        private readonly ConditionalWeakTable<Cell, AView> cellViews = new ConditionalWeakTable<Cell, AView>();
        private readonly ConditionalWeakTable<IBaseUrlWebView, WebLoad> webLoads = new ConditionalWeakTable<IBaseUrlWebView, WebLoad>();
        private readonly List<AlertArguments> alerts = new List<AlertArguments>();
        private readonly List<ActionSheetArguments> sheets = new List<ActionSheetArguments>();
        private List<Line> lines = new List<Line>();
        private List<Line> shown = new List<Line>();
        private string printed;
        private bool busy;
        private bool menuOpen;
        private Picker openPicker;
        private Xamarin.Forms.ListView pullable;
        private Xamarin.Forms.ListView shownPullable;
        private int toastsBefore;
        private int activitiesBefore;

        internal Screen(TextWriter output)
        {
            this.output = output;
            // Page.DisplayAlert and DisplayActionSheet send these messages, which the platform shows.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, alert) =>
            {
                lock (alerts)
                {
                    alerts.Add(alert);
                }
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.SendActionSheet", (page, sheet) =>
            {
                lock (sheets)
                {
                    sheets.Add(sheet);
                }
            });
        }

        private sealed class Line
        {
            internal string Text;
            internal Action Tap;
            internal Action Hold;
            internal Action<string> Type;
        }

        /// <summary>
        /// Draws the screen until the app is idle or the longest wait has passed, printing it each
        /// time it changes, and at least once.
        /// </summary>
        internal void WaitAndPrint()
        {
            var clock = Stopwatch.StartNew();
            var stable = Stopwatch.StartNew();
            bool printedNow = false;
            while (true)
            {
                string text = Draw();
                if (text != printed)
                {
                    printed = text;
                    shown = lines;
                    shownPullable = pullable;
                    stable.Restart();
                    printedNow = true;
                    Print();
                }
                if ((!busy && stable.Elapsed >= Settle) || clock.Elapsed >= Longest)
                {
                    break;
                }
                Thread.Sleep(100);
            }
            if (!printedNow)
            {
                Print();
            }
        }

        /// <summary>
        /// wait TEXT: draws the screen until a line shows the text or the longest wait has passed,
        /// printing it each time it changes, as a user watches a running operation.
        /// </summary>
        private void WaitFor(string text)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed < Longest)
            {
                string drawn = Draw();
                if (drawn != printed)
                {
                    printed = drawn;
                    shown = lines;
                    Print();
                }
                if (drawn.Contains(text))
                {
                    break;
                }
                Thread.Sleep(100);
            }
        }

        private void Print()
        {
            output.WriteLine("--- screen");
            output.WriteLine(printed);
            output.WriteLine();
            output.Flush();
        }

        /// <summary>
        /// Carries out tap N, hold N, type N TEXT or menu on the screen last printed.
        /// </summary>
        internal void Run(string command)
        {
            lock (Toast.Shown)
            {
                toastsBefore = Toast.Shown.Count;
            }
            MarkStartedActivities();
            string[] parts = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            int number;
            if (parts[0] == "menu")
            {
                menuOpen = true;
                return;
            }
            if (parts[0] == "pull")
            {
                // The platform's pull-to-refresh shows the spinner and runs the list's command.
                if (shownPullable == null)
                {
                    output.WriteLine("(nothing to pull)");
                }
                else
                {
                    ((IListViewController)shownPullable).SendRefreshing();
                }
                return;
            }
            if (parts[0] == "wait" && parts.Length > 1)
            {
                WaitFor(command.Substring(5).Trim());
                return;
            }
            if ((parts[0] != "tap" && parts[0] != "hold" && parts[0] != "type") || parts.Length < 2
                || !int.TryParse(parts[1], out number) || (parts[0] == "type") != (parts.Length == 3))
            {
                output.WriteLine("commands: tap N, hold N, type N TEXT, back, menu, pull, wait, wait TEXT, quit");
                return;
            }
            if (number < 1 || number > shown.Count)
            {
                output.WriteLine("no line " + number);
                return;
            }
            Line line = shown[number - 1];
            menuOpen = false;
            Action action = parts[0] == "tap" ? line.Tap
                : parts[0] == "hold" ? line.Hold
                : line.Type == null ? null : (Action)(() => line.Type(parts[2]));
            if (action == null)
            {
                output.WriteLine("(nothing happens)");
                return;
            }
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// The back key: it closes an open menu, picker or cancelable dialog, or else goes to the
        /// page. False when the app does not handle it, so Android finishes the activity.
        /// </summary>
        internal bool Back()
        {
            lock (Toast.Shown)
            {
                toastsBefore = Toast.Shown.Count;
            }
            MarkStartedActivities();
            if (menuOpen || openPicker != null)
            {
                menuOpen = false;
                openPicker = null;
                return true;
            }
            AlertDialog dialog;
            lock (AlertDialog.Shown)
            {
                dialog = AlertDialog.Shown.LastOrDefault();
            }
            if (dialog != null)
            {
                if (dialog.Cancelable)
                {
                    dialog.Cancel();
                }
                return true;
            }
            lock (sheets)
            {
                if (sheets.Count > 0)
                {
                    Answer(sheets[sheets.Count - 1], null);
                    return true;
                }
            }
            lock (alerts)
            {
                if (alerts.Count > 0)
                {
                    Answer(alerts[alerts.Count - 1], false);
                    return true;
                }
            }
            Page page = Application.Current == null ? null : Application.Current.MainPage;
            return page != null && page.SendBackButtonPressed();
        }

        private string Draw()
        {
            for (int attempt = 0; ; attempt++)
            {
                lines = new List<Line>();
                pullable = null;
                busy = false;
                try
                {
                    // On the main thread, as Android draws: not while the app changes its views there.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(DrawAll);
                    break;
                }
                catch (Exception e) when (attempt < 5)
                {
                    // The app changed what was being drawn; draw again.
                    Thread.Sleep(20);
                }
                catch (Exception e)
                {
                    Add("(the screen could not be drawn: " + e.Message + ")");
                    break;
                }
            }
            return string.Join(Environment.NewLine, lines.Select((line, index) => string.Format("{0,3} {1}", index + 1, line.Text)));
        }

        /// <summary>
        /// Starts the activity of the intent an activity is started with, as Android does.
        /// </summary>
        internal Action<Intent> StartActivity;

        /// <summary>
        /// A tap on a notification starts the activity its content intent names.
        /// </summary>
        private Action Open(Notification notification)
        {
            PendingIntent content = notification.ContentIntent;
            if (content == null || !content.ForActivity || StartActivity == null)
            {
                return null;
            }
            return () => StartActivity(content.Intent);
        }

        private Line Add(string text, Action tap = null, Action hold = null, Action<string> type = null)
        {
            // A text of several lines is shown on one, its lines joined as a row's parts are.
            var line = new Line { Text = text.Replace("\n", " | "), Tap = tap, Hold = hold, Type = type };
            lines.Add(line);
            return line;
        }

        private void DrawAll()
        {
            lock (NotificationManagerCompat.Posted)
            {
                foreach (Notification notification in NotificationManagerCompat.Posted.Values)
                {
                    Add("notification " + notification.ContentTitle + (string.IsNullOrEmpty(notification.ContentText) ? "" : ": " + notification.ContentText), Open(notification));
                }
            }

            Page page = Application.Current == null ? null : Application.Current.MainPage;
            if (page == null)
            {
                busy = true;
                Add("(starting)");
            }
            else
            {
                DrawPage(page);
            }

            if (openPicker != null)
            {
                Picker picker = openPicker;
                Add("picker " + picker.Title);
                for (int i = 0; i < picker.Items.Count; i++)
                {
                    int index = i;
                    Add("option " + picker.Items[i], () =>
                    {
                        picker.SelectedIndex = index;
                        openPicker = null;
                    });
                }
            }

            DrawDialogs();

            lock (Toast.Shown)
            {
                foreach (Toast toast in Toast.Shown.Skip(toastsBefore))
                {
                    Add("toast " + toast.Text);
                }
            }
            DrawStartedActivities();
        }

        private void MarkStartedActivities()
        {
            lock (Context.StartedActivities)
            {
                activitiesBefore = Context.StartedActivities.Count;
            }
        }

        /// <summary>
        /// The activities of other apps that the app started since the last command, such as the
        /// e-mail app it hands a message to: their action, data, type and extras.
        /// </summary>
        private void DrawStartedActivities()
        {
            lock (Context.StartedActivities)
            {
                foreach (Intent intent in Context.StartedActivities.Skip(activitiesBefore))
                {
                    Add("activity " + string.Join(" | ", new object[] { intent.Action, intent.Data, intent.Type }.Concat(intent.Extras.Values)
                        .Where(value => value != null).Select(value => value is string[] ? string.Join(", ", (string[])value) : value.ToString())));
                }
            }
        }

        private void DrawPage(Page page)
        {
            var toolbar = new List<ToolbarItem>();
            var tabbedPages = new List<TabbedPage>();
            while (true)
            {
                toolbar.AddRange(page.ToolbarItems);
                if (page.IsBusy)
                {
                    busy = true;
                }
                Page inner = page is NavigationPage ? ((NavigationPage)page).CurrentPage
                    : page is TabbedPage ? ((TabbedPage)page).CurrentPage
                    : null;
                if (page is TabbedPage)
                {
                    tabbedPages.Add((TabbedPage)page);
                }
                if (inner == null)
                {
                    break;
                }
                page = inner;
            }

            Add(("page " + page.Title).TrimEnd());
            foreach (ToolbarItem item in toolbar.Where(item => item.Order != ToolbarItemOrder.Secondary))
            {
                Add("toolbar " + item.Text, () => ((IMenuItemController)item).Activate());
            }
            if (menuOpen)
            {
                ToolbarItem[] secondary = toolbar.Where(item => item.Order == ToolbarItemOrder.Secondary).ToArray();
                Add(secondary.Length == 0 ? "menu (empty)" : "menu");
                foreach (ToolbarItem item in secondary)
                {
                    Add("menu item " + item.Text, () => ((IMenuItemController)item).Activate());
                }
            }
            foreach (TabbedPage tabbed in tabbedPages)
            {
                foreach (Page child in tabbed.Children.ToArray())
                {
                    Add("tab " + child.Title + (child == tabbed.CurrentPage ? " (shown)" : ""), () => tabbed.CurrentPage = child);
                }
            }

            var content = page as ContentPage;
            if (content != null)
            {
                if (content.Content != null)
                {
                    Walk(content.Content, null);
                }
            }
            else
            {
                foreach (Element child in ((IElementController)page).LogicalChildren.ToArray())
                {
                    Walk(child, null);
                }
            }
        }

        /// <summary>
        /// Draws a visible element and what it holds. A tap on a line with no action of its own goes
        /// to the nearest tap gesture around it.
        /// </summary>
        private void Walk(Element element, Action tap)
        {
            var visual = element as VisualElement;
            if (visual != null && !visual.IsVisible)
            {
                return;
            }
            var view = element as View;
            if (view != null)
            {
                TapGestureRecognizer gesture = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (gesture != null)
                {
                    tap = () => gesture.SendTapped(view);
                }
            }
            AView native = visual == null ? null : Render(visual);

            if (element is Label)
            {
                var label = (Label)element;
                string text = label.Text ?? (label.FormattedText == null ? null : label.FormattedText.ToString());
                if (!string.IsNullOrEmpty(text))
                {
                    Add(text, tap);
                }
            }
            else if (element is Entry)
            {
                var entry = (Entry)element;
                Add("entry " + Field(entry.Text, entry.Placeholder, entry.IsPassword), tap, null, text => entry.Text = text);
            }
            else if (element is Editor)
            {
                var editor = (Editor)element;
                Add("entry " + Field(editor.Text, editor.Placeholder, false), tap, null, text => editor.Text = text);
            }
            else if (element is Button)
            {
                var button = (Button)element;
                Add("button " + button.Text + (button.IsEnabled ? "" : " (disabled)"), () =>
                {
                    if (button.IsEnabled)
                    {
                        ((IButtonController)button).SendClicked();
                    }
                });
            }
            else if (element is Switch)
            {
                var toggle = (Switch)element;
                Add("switch " + (toggle.IsToggled ? "on" : "off"), () => toggle.IsToggled = !toggle.IsToggled);
            }
            else if (element is Picker)
            {
                var picker = (Picker)element;
                Add("picker " + picker.Title + ": " + (picker.SelectedItem ?? "-"), () => openPicker = picker);
            }
            else if (element is WebView)
            {
                Add("web " + Source(((WebView)element).Source));
            }
            else if (element is IBaseUrlWebView)
            {
                DrawBaseUrlWebView((IBaseUrlWebView)element);
            }
            else if (element is Image)
            {
                var image = (Image)element;
                if (image.Source != null)
                {
                    Add("image " + Source(image.Source) + (image.Opacity < 1 ? " (dimmed)" : ""), tap);
                }
            }
            else if (element is ProgressBar)
            {
                double progress = ((ProgressBar)element).Progress;
                Add("progress " + (double.IsNaN(progress) ? 0 : progress * 100).ToString("F0") + "%");
            }
            else if (element is ActivityIndicator)
            {
                if (((ActivityIndicator)element).IsRunning)
                {
                    busy = true;
                    Add("(busy)");
                }
            }
            else if (element is Xamarin.Forms.ListView)
            {
                DrawList((Xamarin.Forms.ListView)element);
            }
            else if (element is TableView)
            {
                DrawTable((TableView)element);
            }
            else if (native is AViewGroup && ((AViewGroup)native).ChildCount == 0 && element is Layout)
            {
                WalkHeld(element, tap, native);
            }
            else if (native != null)
            {
                DrawNative(native, element);
            }
            else
            {
                foreach (Element child in ((IElementController)element).LogicalChildren.ToArray())
                {
                    Walk(child, tap);
                }
            }
        }

        private sealed class WebLoad
        {
            internal object Source;
            internal string Address;
            internal bool Loading;
        }

        /// <summary>
        /// The app's web view with an address as its source: as the platform's web view, it loads
        /// the address once the source is set, with an HTTP GET that follows redirects, and then
        /// calls the view's page-finished action. It shows the address it ended at.
        /// </summary>
        private void DrawBaseUrlWebView(IBaseUrlWebView view)
        {
            object source = view.Source;
            var url = source == null ? null : source.GetType().GetProperty("Url");
            if (url == null)
            {
                DrawWebSource(source);
                return;
            }
            WebLoad load = webLoads.GetOrCreateValue(view);
            lock (load)
            {
                if (load.Source != source)
                {
                    load.Source = source;
                    load.Address = (string)url.GetValue(source);
                    load.Loading = true;
                    string address = load.Address;
                    // Unlike the platform's web view, which renders the page and runs its scripts,
                    // this GET only follows redirects to learn the final address; the response
                    // body is dropped and nothing of the page is drawn.
                    System.Threading.Tasks.Task.Run(async () =>
                    {
                        try
                        {
                            using (var client = new HttpClient())
                            using (HttpResponseMessage response = await client.GetAsync(address))
                            {
                                address = response.RequestMessage.RequestUri.ToString();
                            }
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine("web view " + address + ": " + e.Message);
                        }
                        lock (load)
                        {
                            if (load.Source == source)
                            {
                                load.Address = address;
                                load.Loading = false;
                            }
                        }
                        if (view.OnFinishedLoading != null)
                        {
                            view.OnFinishedLoading();
                        }
                    });
                }
                busy |= load.Loading;
                Add("web " + load.Address + (load.Loading ? " (loading)" : ""));
            }
        }

        /// <summary>
        /// Draws what a layout holds whose renderer has no native view of its own; a long press on
        /// any of it goes to the renderer's view.
        /// </summary>
        private void WalkHeld(Element element, Action tap, AView native)
        {
            int first = lines.Count;
            foreach (Element child in ((IElementController)element).LogicalChildren.ToArray())
            {
                Walk(child, tap);
            }
            foreach (Line line in lines.Skip(first).Where(line => line.Hold == null))
            {
                line.Hold = LongClick(native);
            }
        }

        /// <summary>
        /// A web view of the app's own kind that no renderer draws: the file, address or HTML it
        /// is given, and for a file or HTML the text it shows (without the HTML's tags), up to 20
        /// lines.
        /// </summary>
        private void DrawWebSource(object source)
        {
            string Property(string name)
            {
                var property = source == null ? null : source.GetType().GetProperty(name);
                return property == null ? null : (string)property.GetValue(source);
            }
            string file = Property("Filename");
            string url = Property("Url");
            string html = Property("Html");
            Add("web " + (file != null ? "file://" + file : url ?? (html != null ? "(html)" : "-")));
            string content = file != null && File.Exists(file) ? File.ReadAllText(file) : html;
            if (content == null)
            {
                return;
            }
            foreach (string line in System.Text.RegularExpressions.Regex.Replace(content, "<[^>]*>", "\n").Split('\n')
                .Select(line => line.Trim()).Where(line => line.Length > 0).Take(20))
            {
                Add("  " + System.Net.WebUtility.HtmlDecode(line));
            }
        }

        private static string Field(string text, string placeholder, bool password)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "(" + (string.IsNullOrEmpty(placeholder) ? "empty" : placeholder) + ")";
            }
            return password ? new string('*', text.Length) : text;
        }

        private static string Source(object source)
        {
            if (source is FileImageSource)
            {
                return ((FileImageSource)source).File;
            }
            if (source is UriImageSource)
            {
                return ((UriImageSource)source).Uri.ToString();
            }
            if (source is UrlWebViewSource)
            {
                return ((UrlWebViewSource)source).Url;
            }
            if (source is HtmlWebViewSource)
            {
                return "(html)";
            }
            return source == null ? "-" : "(" + source.GetType().Name + ")";
        }

        /// <summary>
        /// The renderer the app exports for the element's type, created and given the element the
        /// first time the element is shown; null for the views the platform draws itself.
        /// </summary>
        private AView Render(VisualElement element)
        {
            AView native;
            if (renderers.TryGetValue(element, out native))
            {
                return native;
            }
            Type handler = Xamarin.Forms.Internals.Registrar.Registered.GetHandlerType(element.GetType());
            if (handler == null || !typeof(AView).IsAssignableFrom(handler))
            {
                return null;
            }
            try
            {
                native = (AView)Activator.CreateInstance(handler, true);
                handler.GetMethod("SetElement").Invoke(native, new object[] { element });
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("renderer " + handler.Name + ": " + (e.InnerException ?? e));
            }
            renderers.AddOrUpdate(element, native);
            return native;
        }

        /// <summary>
        /// Draws what a renderer shows: its action menu, text, edit fields and clickable views.
        /// </summary>
        private void DrawNative(AView view, Element element)
        {
            if (view is ActionMenuView)
            {
                var menu = (ActionMenuView)view;
                for (int i = 0; i < menu.Menu.Size(); i++)
                {
                    var item = menu.Menu.GetItem(i);
                    if (item.IsVisible)
                    {
                        Add("toolbar " + item.Title, () =>
                        {
                            if (menu.OnMenuItemClickListener != null)
                            {
                                menu.OnMenuItemClickListener.OnMenuItemClick(item);
                            }
                        });
                    }
                }
                return;
            }
            if (view is Android.Support.V4.View.ViewPager || (view is ImageView && !(view is Android.Widget.ImageButton)))
            {
                DrawPagerOrImage(view);
                return;
            }
            if (view is VideoView)
            {
                DrawVideo((VideoView)view);
                return;
            }
            if (view is AListView && ((AListView)view).Adapter != null)
            {
                DrawAdapterList((AListView)view, element);
                return;
            }
            if (view is EditText)
            {
                var edit = (EditText)view;
                Add("entry " + Field(edit.Text, edit.Hint, (edit.InputType & InputTypes.TextVariationPassword) != 0), null, null, text => edit.Text = text);
                return;
            }
            if (view is TextView)
            {
                var text = (TextView)view;
                if (!string.IsNullOrEmpty(text.Text))
                {
                    Add(text.Text, Click(view), LongClick(view));
                }
                return;
            }
            if (view.OnClickListener != null || view.OnLongClickListener != null)
            {
                object label = element == null || element.GetType().GetProperty("Text") == null ? null : element.GetType().GetProperty("Text").GetValue(element);
                Add("button " + label, Click(view), LongClick(view));
                return;
            }
            var group = view as AViewGroup;
            for (int i = 0; group != null && i < group.ChildCount; i++)
            {
                DrawNative(group.GetChildAt(i), element);
            }
        }

        /// <summary>
        /// A view pager shows its current page between two lines that swipe to the page before
        /// and after it; an image view shows the size of its bitmap.
        /// </summary>
        private void DrawPagerOrImage(AView view)
        {
            var pager = view as Android.Support.V4.View.ViewPager;
            if (pager != null)
            {
                Add("pager: swipe to previous", () => pager.SetCurrentItem(pager.CurrentItem - 1, true));
                AView page = pager.ShownPage;
                if (page != null)
                {
                    DrawNative(page, null);
                }
                Add("pager: swipe to next", () => pager.SetCurrentItem(pager.CurrentItem + 1, true));
                return;
            }
            var bitmap = ((ImageView)view).Drawable as Android.Graphics.Drawables.BitmapDrawable;
            Add(bitmap == null ? "image (empty)" : "image " + bitmap.Bitmap.Width + "x" + bitmap.Bitmap.Height,
                view.OnClickListener == null ? null : Click(view), view.OnLongClickListener == null ? null : LongClick(view));
        }

        /// <summary>
        /// A video view shows the address it plays from, whether it plays, and its position.
        /// </summary>
        private void DrawVideo(VideoView video)
        {
            Add("video " + (video.VideoUri == null ? "-" : video.VideoUri.ToString()) + (video.IsPlaying ? " (playing " : " (not playing ")
                + TimeSpan.FromMilliseconds(video.CurrentPosition).ToString(@"m\:ss")
                + (video.Duration < 0 ? "" : " / " + TimeSpan.FromMilliseconds(video.Duration).ToString(@"m\:ss")) + ")", Click(video), LongClick(video));
        }

        /// <summary>
        /// A list view of the app's own shows the views its adapter makes for its items.
        /// </summary>
        private void DrawAdapterList(AListView list, Element element)
        {
            IListAdapter adapter = list.Adapter;
            for (int i = 0; i < adapter.Count; i++)
            {
                AView item = adapter.GetView(i, null, list);
                if (item != null)
                {
                    DrawNative(item, element);
                }
            }
        }

        private static Action Click(AView view)
        {
            return () => view.PerformClick();
        }

        private static Action LongClick(AView view)
        {
            return () => view.PerformLongClick();
        }

        /// <summary>
        /// Draws a list: its header, a line per row made from the row's cell bound to its item, and
        /// its footer. The rows lie in a native list view as the platform's adapter puts them, so
        /// that a cell renderer finds the item of a clicked row.
        /// </summary>
        private void DrawList(Xamarin.Forms.ListView list)
        {
            var controller = (IListViewController)list;
            // Only the first list on the page with pull-to-refresh on becomes the one `pull` acts
            // on, whereas on Android each such list has its own pull gesture.
            if (list.IsPullToRefreshEnabled && pullable == null)
            {
                pullable = list;
            }
            if (list.IsRefreshing)
            {
                busy = true;
                Add("(refreshing)");
            }
            if (controller.HeaderElement != null)
            {
                Walk(controller.HeaderElement, null);
            }
            var cells = new List<Cell>();
            var templated = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < templated.Count; i++)
            {
                cells.Add(templated[i]);
            }
            var native = new AListView(Forms.Context) { Adapter = new RowAdapter(cells.Select(cell => cell.BindingContext).ToArray()) };
            for (int i = 0; i < cells.Count; i++)
            {
                Cell cell = cells[i];
                int index = i;
                AView row = CellView(cell);
                Action tap = () => list.NotifyRowTapped(index, cell);
                Action hold = null;
                if (row != null)
                {
                    var holder = new AViewGroup(Forms.Context);
                    holder.AddView(row);
                    native.AddView(holder);
                    tap = () => row.PerformClick();
                    hold = () => row.PerformLongClick();
                }
                Add("row " + CellText(cell), tap, hold);
            }
            if (controller.FooterElement != null)
            {
                Walk(controller.FooterElement, null);
            }
        }

        private void DrawTable(TableView table)
        {
            foreach (TableSection section in table.Root)
            {
                if (!string.IsNullOrEmpty(section.Title))
                {
                    Add(section.Title);
                }
                foreach (Cell cell in section)
                {
                    CellView(cell);
                    if (cell is SwitchCell)
                    {
                        var toggle = (SwitchCell)cell;
                        Add("switch " + toggle.Text + ": " + (toggle.On ? "on" : "off"), () => toggle.On = !toggle.On);
                    }
                    else if (cell is EntryCell)
                    {
                        var entry = (EntryCell)cell;
                        Add("entry " + entry.Label + ": " + Field(entry.Text, entry.Placeholder, false), null, null, text => entry.Text = text);
                    }
                    else
                    {
                        Add("row " + CellText(cell), () => ((ITableViewController)table).Model.RowSelected(cell));
                    }
                }
            }
        }

        /// <summary>
        /// The native view of a cell from the cell renderer the app exports for it, made when the
        /// cell first appears; null when the app exports none.
        /// </summary>
        private AView CellView(Cell cell)
        {
            AView native;
            if (cellViews.TryGetValue(cell, out native))
            {
                return native;
            }
            try
            {
                cell.SendAppearing();
                Type handler = Xamarin.Forms.Internals.Registrar.Registered.GetHandlerType(cell.GetType());
                if (handler != null && typeof(CellRenderer).IsAssignableFrom(handler))
                {
                    var renderer = (CellRenderer)Activator.CreateInstance(handler, true);
                    native = renderer.GetCell(cell, null, null, Forms.Context);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("cell " + cell.GetType().Name + ": " + e);
            }
            cellViews.AddOrUpdate(cell, native);
            return native;
        }

        /// <summary>
        /// The texts a cell shows, in one line.
        /// </summary>
        private string CellText(Cell cell)
        {
            if (cell is TextCell)
            {
                var text = (TextCell)cell;
                return string.IsNullOrEmpty(text.Detail) ? text.Text : text.Text + " | " + text.Detail;
            }
            var viewCell = cell as ViewCell;
            if (viewCell == null || viewCell.View == null)
            {
                return cell.BindingContext == null ? "" : cell.BindingContext.ToString();
            }
            int first = lines.Count;
            Walk(viewCell.View, null);
            string joined = string.Join(" | ", lines.Skip(first).Select(line => line.Text));
            lines.RemoveRange(first, lines.Count - first);
            return joined;
        }

        private void DrawDialogs()
        {
            AlertDialog[] dialogs;
            lock (AlertDialog.Shown)
            {
                dialogs = AlertDialog.Shown.ToArray();
            }
            foreach (AlertDialog dialog in dialogs)
            {
                if (dialog is Android.App.ProgressDialog)
                {
                    busy = true;
                }
                Add(("dialog " + dialog.Title).TrimEnd());
                if (!string.IsNullOrEmpty(dialog.Message))
                {
                    Add(dialog.Message);
                }
                if (dialog.View != null)
                {
                    DrawNative(dialog.View, null);
                }
                for (int i = 0; dialog.Items != null && i < dialog.Items.Length; i++)
                {
                    int which = i;
                    Add("option " + dialog.Items[i], () => dialog.PerformItemClick(which));
                }
                if (dialog.PositiveButtonText != null)
                {
                    Add("button " + dialog.PositiveButtonText, () => dialog.PerformClick(DialogButtonType.Positive));
                }
                if (dialog.NegativeButtonText != null)
                {
                    Add("button " + dialog.NegativeButtonText, () => dialog.PerformClick(DialogButtonType.Negative));
                }
            }

            lock (alerts)
            {
                foreach (AlertArguments alert in alerts.ToArray())
                {
                    Add(("alert " + alert.Title).TrimEnd());
                    if (!string.IsNullOrEmpty(alert.Message))
                    {
                        Add(alert.Message);
                    }
                    if (alert.Accept != null)
                    {
                        Add("button " + alert.Accept, () => Answer(alert, true));
                    }
                    if (alert.Cancel != null)
                    {
                        Add("button " + alert.Cancel, () => Answer(alert, false));
                    }
                }
            }

            lock (sheets)
            {
                foreach (ActionSheetArguments sheet in sheets.ToArray())
                {
                    Add(("action sheet " + sheet.Title).TrimEnd());
                    foreach (string button in sheet.Buttons ?? Enumerable.Empty<string>())
                    {
                        Add("option " + button, () => Answer(sheet, button));
                    }
                    if (sheet.Destruction != null)
                    {
                        Add("option " + sheet.Destruction, () => Answer(sheet, sheet.Destruction));
                    }
                    if (sheet.Cancel != null)
                    {
                        Add("option " + sheet.Cancel, () => Answer(sheet, sheet.Cancel));
                    }
                }
            }
        }

        private void Answer(AlertArguments alert, bool accepted)
        {
            lock (alerts)
            {
                alerts.Remove(alert);
            }
            alert.SetResult(accepted);
        }

        private void Answer(ActionSheetArguments sheet, string button)
        {
            lock (sheets)
            {
                sheets.Remove(sheet);
            }
            sheet.SetResult(button);
        }

        /// <summary>
        /// The items of a list's rows, as the platform's adapter hands them out.
        /// </summary>
        private sealed class RowAdapter : BaseAdapter<object>
        {
            private readonly object[] items;

            internal RowAdapter(object[] items)
            {
                this.items = items;
            }

            public override int Count
            {
                get { return items.Length; }
            }

            public override object this[int position]
            {
                get { return items[position]; }
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override AView GetView(int position, AView convertView, AViewGroup parent)
            {
                // Every row gets a null view here, unlike an Android list adapter, which hands
                // back a view for each row; the lines for a list's rows come from the cell views
                // that DrawList places in the list.
                return null;
            }
        }
    }
}
