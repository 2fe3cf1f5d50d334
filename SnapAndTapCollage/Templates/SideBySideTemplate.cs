/*
 * Places two photos side by side across the middle of a full-canvas background slot. SetSize sizes
 * the photos to three tenths of the canvas, then gives the background the whole canvas. Unedited,
 * the photos take the left and right thirds of the middle row. Once Edited is set, their existing
 * positions are scaled by the ratio of new to old canvas size instead.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace SnapAndTapCollage.Templates
{
    public class SideBySideTemplate : Template
    {
        public SideBySideTemplate(double width, double height)
        {
            Images.AddRange(new TemplateImage[] {
                new TemplateImage() { BorderColor = Colors.Black, Name = "Background", Left = 0, Top = 0, BorderThickness = 1, ZIndex = 1 },
                
                new TemplateImage() { BorderColor = Colors.Black, Name = "Bottom Left",BorderThickness = 1, ZIndex = 2 },
                new TemplateImage() { BorderColor = Colors.Black, Name = "Bottom Right", BorderThickness = 1, ZIndex = 4 },

            }
            );

            SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            double prevWidth = this.Width;
            double prevHeight = this.Height;

            double xRatio = width / prevWidth;
            double yRatio = height / prevHeight;

            this.Name = "Side by Side";
            this.BackgroundColor = Colors.White;
            this.Width = width;
            this.Height = height;

            double imageWidth = (this.Width / 10) * (3);
            double imageHeight = (this.Height / 10) * (3);

            // Leftover space after three photo-widths, split five ways: at 2592 wide, imageWidth is
            // 777.6 and the margin is 51.84.
            double marginWidth = (this.Width - (imageWidth * 3)) / 5;
            // The same split is used for the height: at 1944, imageHeight is 583.2 and the margin
            // 38.88, which puts both photos at Top 686.88.
            double marginHeight = (this.Height - (imageHeight * 3)) / 5;

            foreach (TemplateImage img in Images)
            {
                img.Width = imageWidth;
                img.Height = imageHeight;
            }

            // This comes after the loop so the background alone overrides the photo size.
            Images[0].Width = width;
            Images[0].Height = height;
            
            if (!this.Edited)
            {
                Images[1].Left = 0 + marginWidth;
                Images[1].Top = ((this.Height / 3) + marginHeight);
                // The right photo starts two thirds across plus the margin: 1728 + 51.84 = 1779.84
                // at 2592 wide.
                Images[2].Left = this.Width - (this.Width / 3) + marginWidth;
                Images[2].Top = ((this.Height / 3) + marginHeight);
            }
            else
            {
                // Indexes 1 and 2 are written directly, so this layout relies on having at least
                // these three slots.
                Images[1].Left = Images[1].Left * xRatio;
                Images[1].Top = Images[1].Top * yRatio;
                Images[2].Left = Images[2].Left * xRatio;
                Images[2].Top = Images[2].Top * yRatio;
            }
        }
    }
}
