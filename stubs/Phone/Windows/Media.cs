// Stand-in of Silverlight's System.Windows.Media and System.Windows.Media.Animation: colours,
// brushes and transforms hold their values; a storyboard's Begin raises Completed at once.
using System.Collections.Generic;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;
        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }
        public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
        public static Color Orange { get { return Color.FromArgb(255, 255, 165, 0); } }
        public static Color LightGray { get { return Color.FromArgb(255, 211, 211, 211); } }
        public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public class ImageSource { }

    public class ImageBrush : Brush
    {
        private ImageSource _source;
        public Stretch Stretch { get; set; } = Stretch.Fill;
        public ImageSource ImageSource
        {
            get { return _source; }
            set { _source = value; (value as Imaging.BitmapImage)?.BeginDownload(); }
        }
    }

    public class Transform { }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public class Timeline
    {
        public event EventHandler Completed;
        internal void RaiseCompleted() { Completed?.Invoke(this, EventArgs.Empty); }
    }

    public class DoubleAnimation : Timeline
    {
        /// <summary>
        /// From and To are never applied to any property here; in Silverlight the animation moves
        /// its target property.
        /// </summary>
        public double? From { get; set; }
        public double? To { get; set; }
    }

    public class Storyboard : Timeline
    {
        public List<Timeline> Children { get; } = new List<Timeline>();

        /// <summary>Nothing is animated: the storyboard is over as soon as it begins.</summary>
        public void Begin()
        {
            foreach (Timeline child in Children) child.RaiseCompleted();
            RaiseCompleted();
        }
    }
}
