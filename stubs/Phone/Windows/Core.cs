// Stand-in of Silverlight's System.Windows core types: elements are plain objects that store their
// properties and know their parent; nothing is laid out or drawn.
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; set; }
    }

    public class ExceptionRoutedEventArgs : RoutedEventArgs
    {
        public Exception ErrorException { get; set; }
    }

    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextWrapping { NoWrap, Wrap }

    public struct Thickness
    {
        public double Left, Top, Right, Bottom;
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }
    }

    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Pixel) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public static GridLength Auto { get { return new GridLength(1, GridUnitType.Auto); } }
    }

    public class DependencyObject
    {
        public Dispatcher Dispatcher { get { return Dispatcher.Current; } }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }
        public bool IsHitTestVisible { get; set; } = true;
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event KeyEventHandler KeyUp;

        internal void RaiseMouseLeftButtonDown(MouseButtonEventArgs e) { MouseLeftButtonDown?.Invoke(this, e); }
        internal void RaiseMouseLeftButtonUp(MouseButtonEventArgs e) { MouseLeftButtonUp?.Invoke(this, e); }
        internal void RaiseKeyUp(KeyEventArgs e) { KeyUp?.Invoke(this, e); }

        /// <summary>The elements this one holds, for the device's touch and the screen print.</summary>
        internal virtual IEnumerable<UIElement> VisualChildren { get { yield break; } }

        internal static void Adopt(UIElement child, UIElement parent)
        {
            if (child is FrameworkElement element) element.Parent = parent;
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> NameScope;

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        /// <summary>
        /// Silverlight fills ActualWidth and ActualHeight from layout, but this stub returns the
        /// set Width or Height, or 0 while it is unset (NaN).
        /// </summary>
        public double ActualWidth { get { return double.IsNaN(Width) ? 0 : Width; } }
        public double ActualHeight { get { return double.IsNaN(Height) ? 0 : Height; } }
        public string Name { get; set; }
        public object Tag { get; set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public DependencyObject Parent { get; internal set; }
        public List<object> Resources { get; } = new List<object>();
        public event RoutedEventHandler Loaded;

        internal void RaiseLoaded() { Loaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this }); }

        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.Parent as FrameworkElement)
            {
                if (e.NameScope != null && e.NameScope.TryGetValue(name, out object found)) return found;
            }
            return null;
        }
    }

    public class Application
    {
        /// <summary>The app runs on the UI thread: the thread that creates it gets the dispatcher's context.</summary>
        public Application()
        {
            Current = this;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new Threading.DispatcherSynchronizationContext());
        }
        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Markup.XamlLoader.Load(component, resourceLocator);
        }
    }

    public enum MessageBoxResult { None, OK, Cancel }

    public static class MessageBox
    {
        /// <summary>
        /// Silverlight shows a modal box and returns the user's choice once it is dismissed, but
        /// this stub only records the text and returns OK at once.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            PhoneStandIn.Device.Record("MessageBox: " + messageBoxText);
            return MessageBoxResult.OK;
        }
    }
}

namespace System.Windows.Input
{
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class MouseButtonEventArgs : RoutedEventArgs { }

    /// <summary>
    /// Silverlight's Key has a member for each key, but this stub has only None and Enter.
    /// </summary>
    public enum Key { None, Enter }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; set; }
    }
}

namespace System.Windows.Threading
{
    /// <summary>One dispatcher for the whole stand-in, standing for the phone's UI thread: work on
    /// the app's elements holds it, one piece at a time. BeginInvoke runs the action at once.</summary>
    public class Dispatcher
    {
        internal static readonly Dispatcher Current = new Dispatcher();

        /// <summary>
        /// Silverlight queues the action for the UI thread and returns at once, but here it runs
        /// before BeginInvoke returns, on the caller's thread, while holding the dispatcher's lock.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            lock (this) a();
        }
    }

    /// <summary>The UI thread's context: what is posted to it runs on the dispatcher.</summary>
    internal class DispatcherSynchronizationContext : System.Threading.SynchronizationContext
    {
        /// <summary>
        /// Silverlight's context posts the callback to the UI thread, but here a thread-pool thread
        /// runs it while holding the dispatcher's lock, so callbacks run one at a time but on
        /// varying threads.
        /// </summary>
        public override void Post(System.Threading.SendOrPostCallback d, object state)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(_ => Dispatcher.Current.BeginInvoke(() => d(state)));
        }

        public override void Send(System.Threading.SendOrPostCallback d, object state)
        {
            Dispatcher.Current.BeginInvoke(() => d(state));
        }
    }

    /// <summary>Ticks every Interval from a timer thread until stopped; a tick waits for the one
    /// before it, as on the phone's single UI thread.</summary>
    public class DispatcherTimer
    {
        private System.Threading.Timer _timer;
        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get { return _timer != null; } }
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            System.Threading.Timer timer = null;
            timer = new System.Threading.Timer(_ =>
            {
                Dispatcher.Current.BeginInvoke(() => Tick?.Invoke(this, EventArgs.Empty));
                lock (this) { if (_timer == timer) timer.Change(Interval, System.Threading.Timeout.InfiniteTimeSpan); }
            });
            _timer = timer;
            timer.Change(Interval, System.Threading.Timeout.InfiniteTimeSpan);
        }

        public void Stop()
        {
            lock (this) { _timer?.Dispose(); _timer = null; }
        }
    }
}
