// Stand-in of Microsoft.Phone.Controls (pages, the frame, the web browser control, the toolkit's
// gestures), Microsoft.Phone.Shell (the app bar, the system tray) and System.Windows.Navigation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Shell;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Uri uri) { Uri = uri; }
        public Uri Uri { get; }
    }

    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame _frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame) { _frame = frame; }
        public bool Navigate(Uri source) { return _frame.Navigate(source); }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public IApplicationBar ApplicationBar { get; set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;

        /// <summary>True when the page cancelled the back key.</summary>
        internal bool RaiseBackKeyPress()
        {
            var e = new CancelEventArgs();
            BackKeyPress?.Invoke(this, e);
            return e.Cancel;
        }
    }

    /// <summary>Shows one page at a time and keeps the pages it left on a back stack.</summary>
    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<Tuple<PhoneApplicationPage, Uri>> _backStack = new Stack<Tuple<PhoneApplicationPage, Uri>>();
        private Uri _current;

        public event EventHandler<NavigationEventArgs> Navigated;
        public bool CanGoBack { get { return _backStack.Count > 0; } }

        /// <summary>Creates the page whose markup has the address's path, in the app's assembly.</summary>
        public bool Navigate(Uri source)
        {
            // In this stub the new page is created and shown, and Navigated and Loaded are raised,
            // before Navigate returns; on the phone, navigation completes asynchronously after the
            // call.
            string path = source.OriginalString.Split('?')[0].TrimStart('/');
            System.Reflection.Assembly app = Application.Current.GetType().Assembly;
            var markup = System.Windows.Markup.XamlLoader.Read(new Uri("/" + app.GetName().Name + ";component/" + path, UriKind.Relative));
            string cls = (string)markup.Attribute((System.Xml.Linq.XNamespace)"http://schemas.microsoft.com/winfx/2006/xaml" + "Class");
            var page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType(cls, true));
            if (Content is PhoneApplicationPage left) _backStack.Push(Tuple.Create(left, _current));
            Show(page, source);
            return true;
        }

        public void GoBack()
        {
            var previous = _backStack.Pop();
            Show(previous.Item1, previous.Item2);
        }

        private void Show(PhoneApplicationPage page, Uri source)
        {
            page.NavigationService = new NavigationService(this);
            _current = source;
            Content = page;
            Navigated?.Invoke(this, new NavigationEventArgs(source));
            var tree = new[] { page }.Concat(PhoneStandIn.Device.Descendants(page)).OfType<FrameworkElement>().ToList();
            foreach (FrameworkElement e in tree) e.RaiseLoaded();
        }
    }

    /// <summary>Requests the page, follows redirects one at a time, and raises Navigated for the
    /// address it lands on, fragment kept, while it is on a page.</summary>
    public class WebBrowser : Control
    {
        /// <summary>
        /// The setter is private in this stub, unlike the phone's WebBrowser, where setting Source
        /// starts a navigation.
        /// </summary>
        public Uri Source { get; private set; }
        public event EventHandler<NavigationEventArgs> Navigated;

        public void Navigate(Uri uri)
        {
            // A request that throws ends this task without raising any event; the phone's
            // WebBrowser raises NavigationFailed in that case, an event this stub does not have.
            Task.Run(async () =>
            {
                using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
                {
                    for (int hop = 0; hop < 10; hop++)
                    {
                        HttpResponseMessage response = await client.GetAsync(uri);
                        if (response.Headers.Location == null) break;
                        uri = new Uri(uri, response.Headers.Location);
                    }
                }
                Source = uri;
                // A browser taken off the page has stopped, as the phone's control does when unloaded.
                Dispatcher.BeginInvoke(() => { if (Parent != null) Navigated?.Invoke(this, new NavigationEventArgs(uri)); });
            });
        }
    }

    public class GestureEventArgs : EventArgs { }

    public class DragDeltaGestureEventArgs : GestureEventArgs
    {
        public double HorizontalChange { get; set; }
        public double VerticalChange { get; set; }
    }

    public class PinchGestureEventArgs : GestureEventArgs { }

    public class GestureListener
    {
        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<GestureEventArgs> Hold;
        public event EventHandler<DragDeltaGestureEventArgs> DragDelta;
        public event EventHandler<PinchGestureEventArgs> PinchDelta;

        internal void Raise(string gesture, GestureEventArgs e)
        {
            switch (gesture)
            {
                case "Tap": Tap?.Invoke(this, e); break;
                case "Hold": Hold?.Invoke(this, e); break;
                case "DragDelta": DragDelta?.Invoke(this, (DragDeltaGestureEventArgs)e); break;
                case "PinchDelta": PinchDelta?.Invoke(this, (PinchGestureEventArgs)e); break;
            }
        }
    }

    public static class GestureService
    {
        public static GestureListener GetGestureListener(DependencyObject obj) { return Attached<GestureListener>.Get(obj); }
        public static void SetGestureListener(DependencyObject obj, GestureListener value) { Attached<GestureListener>.Set(obj, value); }
    }
}

namespace Microsoft.Phone.Shell
{
    public interface IApplicationBar
    {
        IList Buttons { get; }
        IList MenuItems { get; }
    }

    public class ApplicationBar : IApplicationBar
    {
        /// <summary>
        /// This stub takes any number of buttons, while the phone's ApplicationBar throws when more
        /// than four are added.
        /// </summary>
        public IList Buttons { get; } = new List<object>();
        public IList MenuItems { get; } = new List<object>();
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public bool IsEnabled { get; set; } = true;
        public event EventHandler Click;
        internal void RaiseClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }

    public static class SystemTray
    {
        /// <summary>
        /// Does nothing in this stub; on the phone it shows or hides the system tray for the page.
        /// </summary>
        public static void SetIsVisible(DependencyObject element, bool isVisible) { }
    }
}
