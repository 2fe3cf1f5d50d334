// The stand-in phone itself, for the emulator and the tests: it raises touch, keys and the back key on
// the app's elements, holds the photo the chooser picks and the Pictures folder, and keeps the log of
// launched tasks, message boxes, logged events and saved pictures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneStandIn
{
    public static class Device
    {
        private static readonly List<string> _log = new List<string>();

        /// <summary>A file the next photo chooser completes with; taken once.</summary>
        public static string PickedPhoto { get; set; }
        public static string PicturesFolder { get; set; } = Path.Combine(Path.GetTempPath(), "PhonePictures");

        public static IReadOnlyList<string> Log { get { lock (_log) return _log.ToList(); } }

        public static void Reset()
        {
            lock (_log) _log.Clear();
            PickedPhoto = null;
        }

        internal static void Record(string line) { lock (_log) _log.Add(line); }

        /// <summary>Records a launched task: its type and each property set on it.</summary>
        internal static void Record(object task)
        {
            var set = task.GetType().GetProperties()
                .Select(p => new { p.Name, Value = p.GetValue(task) })
                .Where(p => p.Value != null && !(p.Value is bool b && !b))
                .Select(p => p.Name + "=" + p.Value);
            Record("Task: " + task.GetType().Name + " " + string.Join(", ", set));
        }

        /// <summary>Starts the app as the phone does: its frame goes to the default task page of the
        /// Properties/WMAppManifest.xml beside it.</summary>
        public static void Launch(PhoneApplicationFrame rootFrame)
        {
            string folder = Path.GetDirectoryName(Application.Current.GetType().Assembly.Location);
            var manifest = System.Xml.Linq.XDocument.Load(Path.Combine(folder, "Properties", "WMAppManifest.xml"));
            string page = (string)manifest.Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage");
            OnUIThread(() => rootFrame.Navigate(new Uri("/" + page, UriKind.Relative)));
        }

        public static PhoneApplicationFrame Frame { get { return (PhoneApplicationFrame)Application.Current.RootVisual; } }
        public static PhoneApplicationPage Page { get { return (PhoneApplicationPage)Frame.Content; } }

        public static IEnumerable<UIElement> Children(UIElement element) { return element.VisualChildren; }

        public static IEnumerable<UIElement> Descendants(UIElement element)
        {
            return element.VisualChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        public static T Find<T>(string name) where T : FrameworkElement
        {
            return Descendants(Page).OfType<T>().First(e => e.Name == name);
        }

        private static IEnumerable<UIElement> AncestorsAndSelf(UIElement element)
        {
            for (UIElement e = element; e != null; e = (e as FrameworkElement)?.Parent as UIElement) yield return e;
        }

        private static GestureListener Listener(UIElement element)
        {
            return AncestorsAndSelf(element).Select(e => GestureService.GetGestureListener(e)).FirstOrDefault(l => l != null);
        }

        private static void Press(UIElement element)
        {
            if (AncestorsAndSelf(element).Any(e => e.Visibility == Visibility.Collapsed))
                throw new InvalidOperationException("The element is not on the screen.");
            foreach (UIElement e in AncestorsAndSelf(element)) e.RaiseMouseLeftButtonDown(new MouseButtonEventArgs { OriginalSource = element });
        }

        private static void Release(UIElement element)
        {
            foreach (UIElement e in AncestorsAndSelf(element)) e.RaiseMouseLeftButtonUp(new MouseButtonEventArgs { OriginalSource = element });
        }

        /// <summary>A tap: press and release, a button's Click, a list item's selection, then the Tap gesture.</summary>
        public static void Tap(UIElement element)
        {
            OnUIThread(() =>
            {
                Press(element);
                Release(element);
                if (AncestorsAndSelf(element).OfType<Button>().FirstOrDefault() is Button button && button.IsEnabled) button.RaiseClick();
                if (AncestorsAndSelf(element).OfType<ListBoxItem>().FirstOrDefault() is ListBoxItem item && item.Parent is ListBox list) list.SelectedItem = item;
                Listener(element)?.Raise("Tap", new GestureEventArgs());
            });
        }

        public static void Hold(UIElement element)
        {
            OnUIThread(() =>
            {
                Press(element);
                Listener(element)?.Raise("Hold", new GestureEventArgs());
                Release(element);
            });
        }

        public static void Drag(UIElement element, double horizontalChange, double verticalChange)
        {
            OnUIThread(() =>
            {
                Press(element);
                Listener(element)?.Raise("DragDelta", new DragDeltaGestureEventArgs { HorizontalChange = horizontalChange, VerticalChange = verticalChange });
                Release(element);
            });
        }

        public static void Type(TextBox box, string text)
        {
            box.Text = text;
        }

        public static void Enter(TextBox box)
        {
            OnUIThread(() =>
            {
                box.RaiseKeyUp(new KeyEventArgs { Key = Key.Enter, OriginalSource = box });
            });
        }

        /// <summary>The back key: the page may cancel it; else the frame goes back. False when the app would close.</summary>
        public static bool Back()
        {
            bool open = true;
            OnUIThread(() =>
            {
                if (Page.RaiseBackKeyPress()) return;
                if (Frame.CanGoBack) Frame.GoBack(); else open = false;
            });
            return open;
        }

        /// <summary>Runs the action as the phone's UI thread, one piece of work at a time.</summary>
        public static void OnUIThread(Action action)
        {
            System.Windows.Threading.Dispatcher.Current.BeginInvoke(action);
        }

        public static void AppBarButton(int index)
        {
            OnUIThread(() =>
            {
                var button = (ApplicationBarIconButton)Page.ApplicationBar.Buttons[index];
                if (button.IsEnabled) button.RaiseClick();
            });
        }

        public static void MenuItem(int index)
        {
            OnUIThread(() =>
            {
                var item = (ApplicationBarMenuItem)Page.ApplicationBar.MenuItems[index];
                if (item.IsEnabled) item.RaiseClick();
            });
        }
    }
}
