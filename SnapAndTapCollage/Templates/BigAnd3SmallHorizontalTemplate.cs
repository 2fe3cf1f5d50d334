/*
 * Defines a collage layout with a full-size background image and three equal images across the
 * bottom third. The constructor adds the four images in index order and then calls SetSize.
 * SetSize gives every image a fresh size from the new width and height. Positions are computed
 * anew only while Edited is false; once edited, existing positions are scaled by the ratio of new
 * to old size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;

namespace SnapAndTapCollage.Templates
{
    public class BigAnd3SmallHorizontalTemplate : Template
    {
        public BigAnd3SmallHorizontalTemplate(double width, double height)
        {

            //create the backing images

            Images.AddRange(new List<TemplateImage>(){

                //background image
                new TemplateImage()
                {
                    // The background takes this.Width and this.Height before any size is set, but
                    // SetSize overwrites both values with the full template size.
                    BorderColor = Colors.Black,
                    Width = this.Width,
                    Height = this.Height,
                    Name = "Background",
                    Left = 0,
                    Top = 0,
                    BorderThickness = 1,
                    ZIndex = 1
                },
                new TemplateImage() {
                    BorderColor = Colors.Black,
                    Name="Bottom Left",
                    BorderThickness = 1,
                    ZIndex = 2
                },
                new TemplateImage() {
                    BorderColor = Colors.Black,
                    Name="Bottom Middle",
                    BorderThickness = 1,
                    ZIndex = 3
                },
                new TemplateImage() {
                    BorderColor = Colors.Black,
                    Name="Bottom Right",
                    BorderThickness = 1,
                    ZIndex = 4
                }
            });

            // This must follow the AddRange call above, because SetSize indexes Images[0] through
            // Images[3].
            SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {

            var oldWidth = Width;
            var oldHeight = Height;
            // These ratios are used only in the Edited branch, to move images the user has already
            // placed.
            var widthFactor = width / oldWidth;
            var heightFactor = height / oldHeight;

            this.Name = "Big And 3 Small Horizontal";
            this.BackgroundColor = Colors.White;
            this.Width = width;
            this.Height = height;

            // Example: for a width of 600 and a height of 400, each image is 180 by 120. The
            // horizontal seam is (600-540)/5 = 12 and the vertical seam is (400-360)/5 = 8.
            var imageWidth = Width / 10.0 * 3.0;
            var imageHeight = Height / 10.0 * 3.0;
            var horizontalSeam = (Width - (imageWidth * 3)) / 5;
            var verticalSeam = (Height - (imageHeight * 3)) / 5;

            //resize all images
            foreach (var image in this.Images)
            {
                image.Width = imageWidth;
                image.Height = imageHeight;
            }

            //resize the background image
            Images[0].Width = width;
            Images[0].Height = height;

            if (!Edited) //then set the positions, otherwise only change size
            {

                // With the 600 by 400 example, the lefts are 12, 212 and 412, and every top is 400
                // - 133.3 + 8 = 274.7. The right image therefore ends at 592, inside the width.
                Images[1].Left = 0 + horizontalSeam;
                Images[1].Top = Height - (Height / 3) + verticalSeam;
                Images[2].Left = (Width / 3) + horizontalSeam;
                Images[2].Top = Height - (Height / 3) + verticalSeam;
                Images[3].Left = Width - (Width / 3) + horizontalSeam;
                Images[3].Top = Height - (Height / 3) + verticalSeam;
            }
            else
            {
                try
                {
                    // The index check bounds the loop to Count-1, so every image from 1 up to
                    // index 99 is scaled. The background at index 0 is skipped. For example, a
                    // Left of 100 becomes 50 when the width goes from 600 to 300.
                    for (int i = 1; i <= 100; i++)
                    {
                        if (i < Images.Count)
                        {
                            Images[i].Left *= widthFactor;
                            Images[i].Top *= heightFactor;
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
