/*
 * Builds a picture-in-picture collage: a background covering the whole template and one pane at
 * three tenths of each dimension. SetSize puts the pane in the bottom-right third of a fresh
 * template. Once Edited is set, it scales the pane's existing position by the change in size
 * instead.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace SnapAndTapCollage.Templates
{
    public class PictureInPictureTemplate : Template
    {
        public PictureInPictureTemplate(double width, double height)
        {
            // Width and Height are still 0 in these initializers; SetSize, called at the end of
            // the constructor, gives every slot its real size.
            Images.AddRange(new TemplateImage [] { 
                new TemplateImage()
                {
                    BorderColor = Colors.Black,
                    Width = Width,
                    Height = Height,
                    Name= "Background",
                    Left = 0,
                    Top = 0,
                    BorderThickness = 1,
                    ZIndex = 1
                },
                new TemplateImage()
                {
                    BorderColor= Colors.Black,
                    Name = "Bottom Right",
                    BorderThickness = 1,
                    ZIndex = 2
                }
            });

            SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            double originalWidth = Width;
            double originalHeight = Height;

            // Only the Edited branch reads these factors; on the constructor's call the old size
            // is 0.
            double xFactor = width / originalWidth;
            double yFactor = height / originalHeight;

            Name = "Picture Bottom Right";
            BackgroundColor = Colors.White;
            
            Width = width;
            Height = height;
            
            double imageWidth = Width / 10 * 3;
            double imageHeight = Height / 10 * 3;

            foreach (TemplateImage image in Images)
            {
                image.Width = imageWidth;
                image.Height = imageHeight;
            }
            Images[0].Width = width;
            Images[0].Height = height;

            if (!Edited)
            {
                // For 480 by 800, the 144 by 240 pane lands at 320, 533.3, which leaves 16 on the
                // right and about 27 at the bottom.
                Images[1].Left = Width - (Width / 3);
                Images[1].Top = Height - (Height / 3);
            }
            else
            {
                // Edited positions are scaled rather than reset.
                Images[1].Left *= xFactor;
                Images[1].Top *= yFactor;
                // A third slot, if one has been added, is scaled the same way; any further slots
                // keep their positions.
                if (Images.Count > 2)
                {
                    Images[2].Left *= xFactor;
                    Images[2].Top *= yFactor;
                }
            }
        }
    }
}
