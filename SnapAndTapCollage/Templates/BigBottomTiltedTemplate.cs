/*
 * Defines a collage layout with a full-canvas background and one large image, given a Rotate value
 * of 20, that sits in the lower part of the canvas. The constructor adds both images and calls
 * SetSize. SetSize sizes them from the canvas. It then either positions the large image by formula
 * or, when Edited is set, scales its existing position by the change in canvas size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace SnapAndTapCollage.Templates
{
    public class BigBottomTiltedTemplate : Template
    {

        public BigBottomTiltedTemplate(double width, double height)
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
                    // big image
                new TemplateImage {
                    BorderColor = Colors.Black,
                    Name = "Bottom Left",
                    BorderThickness = 1,
                    ZIndex = 2,
                    Rotate = 20
                },
            });

            SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            double oldWidth = this.Width;
            double oldHeight = this.Height;

            double scaleX = width / oldWidth;
            double scaleY = height / oldHeight;

            Name = "Big Bottom Tilted";
            BackgroundColor = Colors.White;
            this.Width = width;
            this.Height = height;

            // The large image is two thirds of the canvas on each axis; the loop also shrinks the
            // background, which is reset to full size right after.
            double imageWidth = Width / 1.5;
            double imageHeight = Height / 1.5;

            foreach (TemplateImage image in Images)
            {
                image.Width = imageWidth;
                image.Height = imageHeight;
            }
            Images[0].Width = width;
            Images[0].Height = height;

            if (!Edited)
            {
                // Left leaves one sixth of the spare width before the image: for 900 by 600 the
                // image is 600 by 400, Left is 300 - 250 = 50 and Top is 200, so its unrotated
                // bottom edge meets the bottom of the canvas.
                Images[1].Left = Width - imageWidth - ((Width - imageWidth) / 1.2);
                Images[1].Top = Height / 3;
            }
            else
            {
                try
                {
                    // Each existing image at indices 1 to 100 has its position multiplied by new
                    // size over old size; the background at index 0 stays at the origin.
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
