/*
 * Lays out a three-image collage: a background that fills the canvas at the bottom of the stacking
 * order, with two smaller overlays on top, tilted 20 degrees in opposite directions. The
 * constructor creates the images, then SetSize sizes and places them, and SetSize can run again
 * for a new canvas size. SetSize finds the images by index, so it relies on the order the
 * constructor adds them in.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace SnapAndTapCollage.Templates
{
    public class BigBottomTiltedAndOverlayTemplate : Template
    {
        public BigBottomTiltedAndOverlayTemplate(double width, double height)
        {
            // The overlays' Left and Top are not set here because SetSize assigns them.
            Images.AddRange(new[]
                                {
                                    new TemplateImage
                                        {
                                            BorderColor = Colors.Black,
                                            Name = "Background",
                                            Left = 0,
                                            Top = 0,
                                            BorderThickness = 1,
                                            ZIndex = 1
                                        },
                                    new TemplateImage
                                        {
                                            BorderColor = Colors.Black,
                                            Name = "Bottom Left",
                                            BorderThickness = 1,
                                            ZIndex = 2,
                                            Rotate = 20
                                        },
                                    new TemplateImage
                                        {
                                            BorderColor = Colors.Black,
                                            Name = "Top Right",
                                            BorderThickness = 1,
                                            ZIndex = 3,
                                            Rotate = -20
                                        }
                                });

            SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            Name = "Big Bottom Tilted";
            BackgroundColor = Colors.White;
            Width = width;
            Height = height;
            // Each overlay is two thirds of the canvas in each direction, for example 320 x 480 on
            // a 480 x 720 canvas.
            var imageWidth = Width / 1.5;
            var imageHeight = Height / 1.5;

            foreach (var ti in Images)
            {
                ti.Width = imageWidth;
                ti.Height = imageHeight;
            }

            // The loop gave every image the overlay size, so the background is reset to the full
            // canvas afterwards.
            Images[0].Width = width;
            Images[0].Height = height;

            // Image 1
            Images[1].Left = Width - imageWidth - ((Width - imageWidth) / 1.2);
            // The Left above works out to one eighteenth of the width: on 480 x 720 it is 160 -
            // 160 / 1.2 ≈ 26.7, and Top is 720 / 3 = 240.
            Images[1].Top = Height / 3;

            // The second overlay's right and bottom edges sit 24 units inside the canvas. For a 480
            // x 720 canvas it is 320 x 480, so Left is 480 - 320 - 24 = 136 and Top is 720 - 480 -
            // 24 = 216.
            Images[2].Left = Width - imageWidth - 24;
            Images[2].Top = Height - imageHeight - 24;
        }
    }
}
