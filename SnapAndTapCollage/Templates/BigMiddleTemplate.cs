/*
 * Lays out one large photo over a full-canvas background slot and recomputes the layout whenever
 * the collage size changes. SetSize sizes every slot to two thirds of the canvas, then gives the
 * background the whole canvas. An unedited layout gets the photo centred. Once Edited is set, the
 * user's positions are kept and only scaled by the change in canvas size.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace SnapAndTapCollage.Templates
{
    public class BigMiddleTemplate : Template
    {
        public BigMiddleTemplate(double width, double height)
        {
            Images.AddRange(new TemplateImage[] {
                new TemplateImage() { BorderColor = Colors.Black, Name = "Background", Left = 0, Top = 0, BorderThickness= 1, ZIndex=1 },

                new TemplateImage() {BorderColor = Colors.Black, Name = "Bottom Left", BorderThickness = 1, ZIndex = 2 },
            }
            );

            SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            double prevWidth = this.Width;
            double prevHeight = this.Height;

            // These ratios are used only in the Edited branch. For example, going from 2592 to
            // 1296 wide gives 0.5, so a Left of 432 becomes 216.
            double xRatio = width / prevWidth;
            double yRatio = height / prevHeight;

            this.Name = "Big Middle";
            this.BackgroundColor = Colors.White;
            this.Width = width;
            this.Height = height;

            double imageWidth = (this.Width / 1.5);
            double imageHeight = (this.Height / 1.5);

            foreach (TemplateImage img in Images)
            {
                img.Width = imageWidth;
                img.Height = imageHeight;
            }

            // This is set after the loop, so that only the background ends up canvas-sized.
            Images[0].Width = width;
            Images[0].Height = height;

            if (!this.Edited)
            {
                // Centres the photo across: at 2592 wide, imageWidth is 1728 and Left is 432. Top is
                // one sixth of the height, which centres it vertically as well.
                Images[1].Left = (this.Width - (imageWidth)) - ((this.Width - (imageWidth)) / 2);
                Images[1].Top = this.Height / 6;
            }
            else
            {
                try
                {
                    // Index 0 is skipped so the background keeps its own position, and the Count
                    // check stops the loop at the last slot.
                    for (int x = 1; x <= 100; x++)
                    {
                        if (Images.Count > x)
                        {
                            Images[x].Left = Images[x].Left * xRatio;
                            Images[x].Top = Images[x].Top * yRatio;
                        }
                    }
                }
                catch { }
            }
        }
    }
}
