// The start, standing in for the phone: creates the app's App, navigates its RootFrame to the default
// task page of Properties/WMAppManifest.xml, prints the screen, then reads one command a line from
// standard input and prints the screen and the device's new log lines after each:
//   tap NAME [N]   hold NAME [N]   drag NAME DX DY [N]   type NAME TEXT   enter NAME
//   appbar N   menu N   pick FILE   back   wait SECONDS   show   quit
// NAME is an element's name, tag or text; N picks the N-th such element on the screen (from 0).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Shell;
using PhoneStandIn;

class Program
{
    static int _printed;

    static void Main()
    {
        Device.PicturesFolder = Path.GetFullPath("Pictures");
        var app = new SnapAndTapCollage.App();
        Device.Launch(app.RootFrame);
        Device.OnUIThread(Print);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try
            {
                if (!Run(words)) break;
            }
            catch (Exception x)
            {
                Console.WriteLine("! " + x.Message);
            }
            Device.OnUIThread(Print);
        }
    }

    /// <summary>The element named by the words from 1 on, less the trailing numbers it takes: the
    /// last of them, past those the command needs, is N.</summary>
    static UIElement Target(string[] w, int numbers, out double[] values)
    {
        int count = w.Skip(1).Reverse().TakeWhile(x => double.TryParse(x, out _)).Count();
        count = Math.Min(count, numbers + 1);
        values = w.Skip(w.Length - count).Select(double.Parse).ToArray();
        string name = string.Join(" ", w.Skip(1).Take(w.Length - 1 - count));
        int n = values.Length > numbers ? (int)values[numbers] : 0;
        return Screen(Device.Page).Where(e => Names(e).Contains(name)).ElementAt(n);
    }

    /// <summary>Runs one command; false when the app closes.</summary>
    static bool Run(string[] w)
    {
        double[] v;
        switch (w[0])
        {
            case "tap": Device.Tap(Target(w, 0, out v)); break;
            case "hold": Device.Hold(Target(w, 0, out v)); break;
            case "drag":
                UIElement dragged = Target(w, 2, out v);
                Device.Drag(dragged, v[0], v[1]);
                break;
            case "type": Device.Type((TextBox)Target(w.Take(2).ToArray(), 0, out v), string.Join(" ", w.Skip(2))); break;
            case "enter": Device.Enter((TextBox)Target(w, 0, out v)); break;
            case "appbar": Device.AppBarButton(int.Parse(w[1])); break;
            case "menu": Device.MenuItem(int.Parse(w[1])); break;
            case "pick": Device.PickedPhoto = Path.GetFullPath(w[1]); break;
            case "back":
                if (!Device.Back()) { Console.WriteLine("(the app closed)"); return false; }
                break;
            case "wait": Thread.Sleep(TimeSpan.FromSeconds(double.Parse(w[1]))); break;
            case "show": break;
            case "quit": return false;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
        return true;
    }

    /// <summary>What an element answers to: its name, its tag, its text.</summary>
    static string[] Names(UIElement e)
    {
        var f = (FrameworkElement)e;
        return new[] { f.Name, TagText(f.Tag), (e as TextBlock)?.Text, (e as ContentControl)?.Content as string };
    }

    static bool Visible(UIElement e) { return e.Visibility == Visibility.Visible; }

    static IEnumerable<UIElement> Screen(UIElement e)
    {
        return Device.Children(e).Where(Visible).SelectMany(c => new[] { c }.Concat(Screen(c)));
    }

    static string TagText(object tag)
    {
        return tag?.GetType().GetProperty("Name")?.GetValue(tag)?.ToString() ?? tag?.ToString();
    }

    static string Describe(UIElement e)
    {
        var f = (FrameworkElement)e;
        var parts = new List<string> { e.GetType().Name };
        if (!string.IsNullOrEmpty(f.Name)) parts.Add("#" + f.Name);
        if (f.Tag != null) parts.Add("tag=" + TagText(f.Tag));
        switch (e)
        {
            case TextBlock t: parts.Add("\"" + t.Text + "\""); break;
            case TextBox t: parts.Add("[" + t.Text + "]"); break;
            case ContentControl c when c.Content is string s: parts.Add("\"" + s + "\"" + (c is Control k && !k.IsEnabled ? " (disabled)" : "")); break;
            case Image i: parts.Add("image=" + Source(i.Source)); break;
            case Border b when b.Background is ImageBrush brush: parts.Add("photo=" + Source(brush.ImageSource)); break;
            case Microsoft.Phone.Controls.WebBrowser b: parts.Add("page=" + b.Source); break;
        }
        if (f.Parent is Grid) parts.Add("row " + Grid.GetRow(f) + " col " + Grid.GetColumn(f));
        if (f.Parent is Canvas) parts.Add("at " + Canvas.GetLeft(f) + "," + Canvas.GetTop(f) + " z " + Canvas.GetZIndex(f));
        if (!double.IsNaN(f.Width)) parts.Add(f.Width + "x" + f.Height);
        if (e.RenderTransform is RotateTransform r) parts.Add("rotated " + r.Angle);
        if (e is Border border && border.BorderThickness.Left > 0) parts.Add("border " + border.BorderThickness.Left + " " + (border.BorderBrush as SolidColorBrush)?.Color);
        if (e is Grid g && g.RowDefinitions.Count > 0) parts.Add(g.RowDefinitions.Count + " rows of " + string.Join(",", g.RowDefinitions.Select(d => d.Height.Value)));
        return string.Join(" ", parts);
    }

    static string Source(ImageSource source)
    {
        var b = source as BitmapSource;
        if (b == null) return "none";
        string size = b.PixelWidth > 0 ? b.PixelWidth + "x" + b.PixelHeight : "not loaded";
        return (b as BitmapImage)?.UriSource + " (" + size + ")";
    }

    static void PrintTree(UIElement e, string indent)
    {
        foreach (UIElement c in Device.Children(e).Where(Visible).ToList())
        {
            Console.WriteLine(indent + Describe(c));
            PrintTree(c, indent + "  ");
        }
    }

    static void Print()
    {
        var page = Device.Page;
        Console.WriteLine("=== " + page.GetType().Name);
        PrintTree(page, "  ");
        if (page.ApplicationBar != null)
        {
            var buttons = page.ApplicationBar.Buttons.Cast<ApplicationBarIconButton>().Select((b, i) => "[" + i + "] " + b.Text + (b.IsEnabled ? "" : " (disabled)"));
            var items = page.ApplicationBar.MenuItems.Cast<ApplicationBarMenuItem>().Select((m, i) => "[" + i + "] " + m.Text);
            Console.WriteLine("  app bar: " + string.Join("  ", buttons) + "  menu: " + string.Join("  ", items));
        }
        var log = Device.Log;
        foreach (string entry in log.Skip(_printed)) Console.WriteLine("log: " + entry);
        _printed = log.Count;
    }
}
