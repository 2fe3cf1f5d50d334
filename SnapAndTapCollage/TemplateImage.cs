/*
 * Describes one photo slot in a collage template: its name, size, position, stacking order,
 * rotation, border and the bitmap placed in it. ToXml and Parse turn a slot into an Image element
 * and back. Only name, height, width, rotation, left, top and z-index travel. Border thickness,
 * border colour and the bitmap are left out, so a parsed slot has no border and no image until
 * they are set again.
 */
using System.Xml.Linq;

namespace SnapAndTapCollage
{
    public class TemplateImage
    {
        private string _Name = string.Empty;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private double _Width = 0;
        public double Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        private double _Height = 0;
        public double Height
        {
            get { return _Height; }
            set { _Height = value; }
        }

        private double _Left = 0;
        public double Left
        {
            get { return _Left; }
            set { _Left = value; }
        }

        private double _Top = 0;
        public double Top
        {
            get { return _Top; }
            set { _Top = value; }
        }

        /// <summary>
        /// In the templates, the full-canvas Background slot uses 1 and photo slots use 2 or more.
        /// </summary>
        private int _ZIndex = 0;
        public int ZIndex
        {
            get { return _ZIndex; }
            set { _ZIndex = value; }
        }

        private double _Rotate = 0;
        public double Rotate
        {
            get { return _Rotate; }
            set { _Rotate = value; }
        }

        private double _BorderThickness = 0;
        public double BorderThickness
        {
            get { return _BorderThickness; }
            set { _BorderThickness = value; }
        }

        private System.Windows.Media.Color _BorderColor;
        public System.Windows.Media.Color BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; }
        }

        private System.Windows.Media.Imaging.BitmapImage _Image = null;
        public System.Windows.Media.Imaging.BitmapImage Image
        {
            get { return _Image; }
            set { _Image = value; }
        }

        /// <summary>
        /// Numbers are written with ToString in the current culture, the same format Convert reads
        /// back in Parse.
        /// </summary>
        public XElement ToXml()
        {
            return new XElement("Image",
                new XAttribute("Name", Name),
                new XAttribute("Height", Height.ToString()),
                new XAttribute("Width", Width.ToString()),
                new XAttribute("Rotate", Rotate.ToString()),
                new XAttribute("Left", Left.ToString()),
                new XAttribute("Top", Top.ToString()),
                new XAttribute("ZIndex", ZIndex.ToString())
                );
        }

        /// <summary>
        /// All seven attributes must be present. A missing one makes Attribute return null, so
        /// reading Value throws, and text that is not a number makes Convert throw.
        /// </summary>
        public static TemplateImage Parse(XElement xml)
        {
            return new TemplateImage()
            {
                Name = xml.Attribute("Name").Value,
                Height = System.Convert.ToDouble(xml.Attribute("Height").Value),
                Width = System.Convert.ToDouble(xml.Attribute("Width").Value),
                Rotate = System.Convert.ToDouble(xml.Attribute("Rotate").Value),
                Left = System.Convert.ToDouble(xml.Attribute("Left").Value),
                Top = System.Convert.ToDouble(xml.Attribute("Top").Value),
                ZIndex = System.Convert.ToInt32(xml.Attribute("ZIndex").Value),
            };
        }
    }
}
