/*
 * Lays out a collage with a full-canvas background image and two images that split the canvas into
 * left and right halves. The constructor adds the three images, background first, and then calls
 * SetSize. SetSize sizes the images and places the halves side by side on an unedited template. On
 * an edited template it scales the halves' positions by the ratio of new to old canvas size.
 */
using System.Windows.Media;
using System.Collections.Generic;

namespace SnapAndTapCollage.Templates
{
    public class SideBySideFullBleedTemplate : Template
    {
        public SideBySideFullBleedTemplate(double width, double height)
        {
            // SetSize relies on this order: index 0 is the background, 1 the left half and 2 the
            // right half.
            Images.AddRange(new TemplateImage[]
                {
                    // Background image
                    new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Background",
                        Left = 0,
                        Top = 0,
                        BorderThickness = 1,
                        ZIndex = 1
                    },

                    // Bottom Left Image
                    new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Bottom Left",
                        BorderThickness = 1,
                        ZIndex = 2,
                        Stretch = Stretch.Fill
                    },

                    // Bottom Right Image
                    new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Bottom Right",
                        BorderThickness = 1,
                        ZIndex = 4,
                        Stretch = Stretch.Fill
                    }
                }
            );

            this.SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            // Read before Width and Height are overwritten; the ratios matter only on the edited
            // path.
            double originalWidth = this.Width;
            double originalHeight = this.Height;
            double scaleX = width / originalWidth;
            double scaleY = height / originalHeight;

            this.Name = "Side by Side Full Bleed";
            this.Width = width;
            this.Height = height;

            double imgWidth = (this.Width / 2);
            double imgHeight = this.Height;

            // Every image, the background included, first gets half-canvas size, and the
            // background is reset to full size right after, so this order must hold.
            foreach (var image in this.Images)
            {
                image.Width = imgWidth;
                image.Height = imgHeight;
            }

            this.Images[0].Width = width;
            this.Images[0].Height = height;

            if (!this.Edited)
            {
                // On an 800-wide canvas the halves are 400 wide at lefts 0 and 400, so they meet
                // exactly with no overlap.
                this.Images[1].Left = 0;
                this.Images[1].Top = 0;

                this.Images[2].Left = this.Width / 2;
                this.Images[2].Top = 0;

                // This is where we can put the text
                this.TextCenterPoint = new System.Windows.Point(0, 24);
            }
            else
            {
                // The background is not scaled and stays at 0,0. Resizing from 800 to 1200 wide
                // moves the right half from 400 to 600, matching its new 600 width.
                this.Images[1].Left *= scaleX;
                this.Images[1].Top *= scaleY;

                this.Images[2].Left *= scaleX;
                this.Images[2].Top *= scaleY;
                // This is where we can put the text
                this.TextCenterPoint = new System.Windows.Point(0, 24);
            }
        }
    }
}
