/*
 * Defines a collage layout with a full-canvas background and four equal tiles, one near each
 * corner. The constructor adds the background first, then the tiles clockwise from top left,
 * raising ZIndex each time, and calls SetSize. SetSize always recomputes sizes from the new
 * canvas. It then either places the tiles at fixed corner offsets or, when Edited is set, keeps
 * the current arrangement by scaling each existing position by the ratio of new size to old size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SnapAndTapCollage.Templates
{
    public class FourCornersTemplate : Template
    {

        public FourCornersTemplate(double width, double height)
        {

            // add template images

            Images.AddRange(new TemplateImage []{    
                
                // background image,
                new TemplateImage {   
                    BorderColor = Colors.Black,
                    Width = Width,
                    Height = Height,
                    Name = "Background",
                    Left = 0,
                    Top = 0,
                    BorderThickness = 1,
                    ZIndex = 1,
                },
                    // top left
                new TemplateImage {
                    BorderColor = Colors.Black,
                    Name = "Top Left",
                    BorderThickness = 1,
                    ZIndex = 2,
                },
                    // top right
                new TemplateImage {
                    BorderColor = Colors.Black,
                    Name = "Top Right",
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
                    // bottom left
                new TemplateImage {
                    BorderColor = Colors.Black,
                    Name = "Bottom Left",
                    BorderThickness = 1,
                    ZIndex = 5,
                },
            });

            SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            double oldWidth = this.Width;
            double oldHeight = this.Height;

            // Ratios of new size to old size, used only when Edited is set; halving the width
            // gives scaleX 0.5.
            double scaleX = width / oldWidth;
            double scaleY = height / oldHeight;

            Name = "Four Corners";

            BackgroundColor = Colors.White;
            this.Width = width;
            this.Height = height;

            // Tiles take 30% of each axis, and marginX is a fifth of the width left over by three
            // tiles; for 1000 by 600 the tiles are 300 by 180, marginX is 20 and marginY is 12.
            double imageWidth = Width / 10 * 3;
            double imageHeight = Height / 10 * 3;

            double marginX = (Width - imageWidth * 3) / 5;
            double marginY = (Height - imageHeight * 3) / 5;

            foreach (TemplateImage image in Images)
            {
                image.Width = imageWidth;
                image.Height = imageHeight;
            }
            // The loop above also gave the background tile size, so it is restored to the full
            // canvas here.
            Images[0].Width = width;
            Images[0].Height = height;

            if (!Edited)
            {
                // Left tiles start at marginX and right tiles at two thirds of the width plus
                // marginX; top tiles start at marginY and bottom tiles at two thirds of the height
                // plus marginY. For 1000 by 600 the lefts are 20 and 686.7 and the tops are 12 and
                // 412, so the bottom-right tile ends at 986.7 by 592.
                Images[1].Left = 0 + marginX;
                Images[1].Top = 0 + marginY;

                Images[2].Left = Width - Width / 3 + marginX;
                Images[2].Top = 0 + marginY;

                Images[3].Left = Width - Width / 3 + marginX;
                Images[3].Top = Height - Height / 3 + marginY;

                Images[4].Left = 0 + marginX;
                Images[4].Top = Height - Height / 3 + marginY;
            }
            else
            {
                try
                {
                    // Indices start at 1 so the background at the origin is not moved, and the
                    // Count check skips indices past the last image; only Left and Top change,
                    // since sizes were already set for the new canvas.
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
