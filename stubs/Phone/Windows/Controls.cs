// Stand-in of Silverlight's System.Windows.Controls: panels, content holders and the controls the
// pages use, as plain objects. Attached layout values (Grid.Row, Canvas.Left ...) are kept per element.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class UIElementCollection : Collection<UIElement>
    {
        private readonly UIElement _owner;
        internal UIElementCollection(UIElement owner) { _owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            UIElement.Adopt(item, _owner);
        }

        protected override void ClearItems()
        {
            foreach (UIElement item in this) UIElement.Adopt(item, null);
            base.ClearItems();
        }
    }

    public class Panel : FrameworkElement
    {
        public Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; }
        public Brush Background { get; set; }
        internal override IEnumerable<UIElement> VisualChildren { get { return Children; } }
    }

    public class StackPanel : Panel { }

    public class RowDefinition
    {
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    /// <summary>Attached values of one element, as Silverlight keeps them on the element itself.</summary>
    internal static class Attached<T>
    {
        private static readonly ConditionalWeakTable<object, StrongBox<T>> _values = new ConditionalWeakTable<object, StrongBox<T>>();
        internal static T Get(object element) { return _values.TryGetValue(element, out var box) ? box.Value : default(T); }
        internal static void Set(object element, T value) { _values.AddOrUpdate(element, new StrongBox<T>(value)); }
    }

    internal struct GridCell { internal int Row, Column; }

    public class Grid : Panel
    {
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static void SetRow(FrameworkElement element, int value) { var c = Attached<GridCell>.Get(element); c.Row = value; Attached<GridCell>.Set(element, c); }
        public static int GetRow(FrameworkElement element) { return Attached<GridCell>.Get(element).Row; }
        public static void SetColumn(FrameworkElement element, int value) { var c = Attached<GridCell>.Get(element); c.Column = value; Attached<GridCell>.Set(element, c); }
        public static int GetColumn(FrameworkElement element) { return Attached<GridCell>.Get(element).Column; }
    }

    internal struct CanvasPlace { internal double Left, Top; internal int ZIndex; }

    public class Canvas : Panel
    {
        public static void SetLeft(UIElement element, double value) { var p = Attached<CanvasPlace>.Get(element); p.Left = value; Attached<CanvasPlace>.Set(element, p); }
        public static double GetLeft(UIElement element) { return Attached<CanvasPlace>.Get(element).Left; }
        public static void SetTop(UIElement element, double value) { var p = Attached<CanvasPlace>.Get(element); p.Top = value; Attached<CanvasPlace>.Set(element, p); }
        public static double GetTop(UIElement element) { return Attached<CanvasPlace>.Get(element).Top; }
        public static void SetZIndex(UIElement element, int value) { var p = Attached<CanvasPlace>.Get(element); p.ZIndex = value; Attached<CanvasPlace>.Set(element, p); }
        public static int GetZIndex(UIElement element) { return Attached<CanvasPlace>.Get(element).ZIndex; }
    }

    /// <summary>Base of the elements that hold one child.</summary>
    public class Decorator : FrameworkElement
    {
        private UIElement _child;
        public UIElement Child { get { return _child; } set { _child = value; Adopt(value, this); } }
        internal override IEnumerable<UIElement> VisualChildren { get { return _child == null ? Enumerable.Empty<UIElement>() : new[] { _child }; } }
    }

    public class Border : Decorator
    {
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
    }

    public class Viewbox : Decorator
    {
        public Stretch Stretch { get; set; } = Stretch.Uniform;
    }

    public class Image : FrameworkElement
    {
        private ImageSource _source;
        public Stretch Stretch { get; set; } = Stretch.Uniform;

        /// <summary>A BitmapImage with a UriSource shown here is downloaded.</summary>
        public ImageSource Source
        {
            get { return _source; }
            set { _source = value; (value as System.Windows.Media.Imaging.BitmapImage)?.BeginDownload(); }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public TextWrapping TextWrapping { get; set; }
    }

    public class Control : FrameworkElement
    {
        public bool IsEnabled { get; set; } = true;
    }

    public class ContentControl : Control
    {
        private object _content;
        public object Content { get { return _content; } set { _content = value; Adopt(value as UIElement, this); } }
        internal override IEnumerable<UIElement> VisualChildren { get { return _content is UIElement e ? new[] { e } : Enumerable.Empty<UIElement>(); } }
    }

    public class UserControl : ContentControl { }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;
        internal void RaiseClick() { Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this }); }
    }

    public class HyperlinkButton : Button { }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class ItemCollection : Collection<object>
    {
        private readonly UIElement _owner;
        internal ItemCollection(UIElement owner) { _owner = owner; }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            UIElement.Adopt(item as UIElement, _owner);
        }
    }

    public class ItemsControl : Control
    {
        public ItemsControl() { Items = new ItemCollection(this); }
        public ItemCollection Items { get; }
        /// <summary>
        /// Only items that are elements themselves count as children; data items get no ListBoxItem
        /// or other container, unlike Silverlight, which generates one for each item.
        /// </summary>
        internal override IEnumerable<UIElement> VisualChildren { get { return Items.OfType<UIElement>(); } }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }
        public IList AddedItems { get; }
        public IList RemovedItems { get; }
    }

    public class ListBox : ItemsControl
    {
        private object _selected;
        public event SelectionChangedEventHandler SelectionChanged;

        public object SelectedItem
        {
            get { return _selected; }
            set
            {
                // Any value is accepted, whether Items holds it or not, unlike Silverlight's
                // ListBox, which only selects an item it holds.
                if (Equals(_selected, value)) return;
                var removed = _selected == null ? new object[0] : new[] { _selected };
                _selected = value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(removed, value == null ? new object[0] : new[] { value }));
            }
        }
    }

    public class ListBoxItem : ContentControl { }
}
