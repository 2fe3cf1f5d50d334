/*
 * Describes a collage layout as a name, a size and an ordered list of image slots, and converts it
 * to and from a Template XML element. Subclasses create their own slots and override SetSize to
 * lay them out. The base SetSize is empty, so a Template returned by Parse keeps the positions
 * read from XML. BackgroundColor and Edited are kept in memory only and are not part of the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Media;

namespace SnapAndTapCollage
{    
    public class Template
    {
        private string _Name;
        private double _Width;
        private double _Height;
        private Color _BackgroundColor;
        private bool _Edited;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// The list reference cannot be replaced; callers add and remove slots on it, and
        /// subclasses address slots by their index in it.
        /// </summary>
        private List<TemplateImage> _Images = new List<TemplateImage>();
        public List<TemplateImage> Images
        {
            get { return _Images; }
        }

        public double Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        public double Height
        {
            get { return _Height; }
            set { _Height = value; }
        }

        public Color BackgroundColor
        {
            get { return _BackgroundColor; }
            set { _BackgroundColor = value; }
        }

        public bool Edited
        {
            get { return _Edited; }
            set { _Edited = value; }
        }

        public XElement ToXml()
        {
            XElement result = new XElement("Template",
                new XAttribute("Name", Name),
                new XAttribute("Width", Width.ToString()),
                new XAttribute("Height", Height.ToString())
                );
            if (Images.Count > 0)
            {
                foreach (TemplateImage image in Images)
                    result.Add(image.ToXml());
            }

            return result;
        }
        
        public static Template Parse(XElement xml)
        {
            Template ret = new Template();

            // Attribute returns null for a missing attribute, so a missing Name, Width or Height
            // throws here; Width and Height are formatted and parsed with the current culture.
            ret.Name = xml.Attribute("Name").Value;
            ret.Width = Convert.ToDouble(xml.Attribute("Width").Value);
            ret.Height = Convert.ToDouble(xml.Attribute("Height").Value);
            // Every child element is parsed as an image, in document order.
            foreach (XElement image in xml.Elements())
            {
                ret.Images.Add(TemplateImage.Parse(image));
            }

            return ret;
        }

        public virtual void SetSize(double width, double height)
        {
        }
    }
}
