/*
 * Defines a collage layout with a full-canvas background image and three equal tiles laid side by
 * side across the middle third of the canvas. The constructor adds the four images in drawing
 * order and then calls SetSize. SetSize recomputes every image's size from the canvas. It then
 * either places the tiles at their default spots or, when Edited is set, scales their existing
 * positions by the change in canvas size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SnapAndTapCollage.Templates
{
    public class BigAnd3SmallHorizontalMiddleTemplate : Template
    {

        public BigAnd3SmallHorizontalMiddleTemplate(double width, double height)
        {

            // add template images
            
            Images.AddRange(new TemplateImage[]{   
                
                // background image,
                new TemplateImage {   
                    BorderColor = Colors.Black,
                    Name = "Background",
                    Left = 0,
                    Top = 0,
                    BorderThickness = 1,
                    ZIndex = 1,
                },
                    // bottom left
                new TemplateImage {
                    BorderColor = Colors.Black,
                    Name = "Bottom Left",
                    BorderThickness = 1,
                    ZIndex = 2,
                },
                    // bottom middle
                new TemplateImage {
                    BorderColor = Colors.Black,
                    Name = "Bottom Middle",
                    BorderThickness = 1,
                    ZIndex = 3,
                },
                    // bottom right
                new TemplateImage {
                    BorderColor = Colors.Black,
                    Name = "Bottom Right",
                    BorderThickness = 1,
                    ZIndex = 4,
                },
            });

            SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            // The size from before this call is kept so that edited positions can be scaled by the
            // ratio of new size to old size; these ratios are only used in the Edited branch.
            double oldWidth = this.Width;
            double oldHeight = this.Height;

            double scaleX = width / oldWidth;
            double scaleY = height / oldHeight;

            Name = "Big And 3 Small Horizontal Middle";
            BackgroundColor = Colors.White;
            this.Width = width;
            this.Height = height;

            // Each tile is 30% of the canvas on each axis, and the margin is a fifth of the 10%
            // left over by three tiles; for a 1000 by 600 canvas, tiles are 300 by 180 with
            // marginX 20 and marginY 12.
            double imageWidth = Width / 10 * 3;
            double imageHeight = Height / 10 * 3;

            double marginX = (Width - imageWidth * 3) / 5;
            double marginY = (Height - imageHeight * 3) / 5;

            foreach (TemplateImage image in Images)
            {
                image.Width = imageWidth;
                image.Height = imageHeight;
            }
            // Index 0 is the background, so it is set back to the full canvas after the loop gave
            // it tile size.
            Images[0].Width = width;
            Images[0].Height = height;

            if (!Edited)
            {
                // Tiles start at one third of the height plus marginY and at thirds of the width
                // plus marginX; for 1000 by 600 the lefts are 20, 353.3 and 686.7, and every top
                // is 212.
                Images[1].Left = 0 + marginX;
                Images[1].Top = Height / 3 + marginY;

                Images[2].Left = Width / 3 + marginX;
                Images[2].Top = Height / 3 + marginY;

                Images[3].Left = Width - Width / 3 + marginX;
                Images[3].Top = Height / 3 + marginY;
            }
            else
            {
                try
                {
                    // Only positions are scaled here, because sizes were already recomputed above;
                    // halving the width halves each Left. Indices start at 1 so the background
                    // keeps its origin, and the Count check skips indices past the last image.
                    for (int i = 1; i <= 100; i++)
                    {
                        if (Images.Count > i)
                        {
                            Images[i].Left *= scaleX;
                            Images[i].Top *= scaleY;
                        }
                    }
                }
                catch { }
            }
        }
    }

}
