/*
 * Lays out a collage with a full-canvas background and three tall image columns across it. The
 * constructor adds the background first, then the left, middle and right columns, and calls
 * SetSize. SetSize sizes everything from the canvas. On an unedited template it places the columns
 * at thirds of the width. On an edited one it scales their positions by the ratio of new to old
 * canvas size.
 */
using System.Windows.Media;
using System.Collections.Generic;

namespace SnapAndTapCollage.Templates
{
    public class ThreeColumnTemplate : Template
    {
        public ThreeColumnTemplate(double width, double height)
        {
            // Index 0 must stay the background and indexes 1 to 3 the columns from left to right,
            // since SetSize handles them by index.
            Images.AddRange(new TemplateImage[]
                {
                    // Background image
                    new TemplateImage()
                    {
                        // These Width and Height values are read before SetSize has run, and
                        // SetSize then overwrites the background's size with the canvas size.
                        BorderColor = Colors.Black,
                        Width = this.Width,
                        Height = this.Height,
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
                        ZIndex = 2
                    },

                    // Bottom Middle Image
                    new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Bottom Middle",
                        BorderThickness = 1,
                        ZIndex = 3
                    },

                    // Bottom Right Image
                    new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Bottom Right",
                        BorderThickness = 1,
                        ZIndex = 4
                    }
                }
            );

            this.SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            // Old canvas size, captured before Width and Height change; the scale ratios are used
            // only on the edited path.
            double originalWidth = this.Width;
            double originalHeight = this.Height;
            double scaleX = width / originalWidth;
            double scaleY = height / originalHeight;

            this.Name = "Three Column";
            this.Width = width;
            this.Height = height;

            // Columns are 34% of the width, a little more than the one-third step. On a 900-wide
            // canvas the 306-wide columns at lefts 0, 300 and 600 overlap by 6, and the right one
            // ends at 906.
            double imgWidth = (this.Width / 10) * 3.4;
            double imgHeight = this.Height;

            // Every image first gets column size, and the background is then reset to the full
            // canvas.
            foreach (var image in this.Images)
            {
                image.Width = imgWidth;
                image.Height = imgHeight;
            }

            this.Images[0].Width = width;
            this.Images[0].Height = height;

            if (!this.Edited)
            {
                this.Images[1].Left = 0;
                this.Images[1].Top = 0;
                // UniformToFill is set only on this path, so a template already marked edited
                // keeps whatever Stretch its columns had.
                this.Images[1].Stretch = Stretch.UniformToFill;

                // This Left is also used as the caption's x, for example 300 on a 900-wide canvas,
                // with y fixed at 24.
                this.Images[2].Left = this.Width / 3;
                this.Images[2].Top = 0;
                this.Images[2].Stretch = Stretch.UniformToFill;

                this.Images[3].Left = this.Width - (this.Width / 3);
                this.Images[3].Top = 0;
                this.Images[3].Stretch = Stretch.UniformToFill;

                // This is where we can put the text
                this.TextCenterPoint = new System.Windows.Point(this.Images[2].Left, 24);
            }
            else
            {
                // The loop starts at 1, so the background stays at 0,0 and is not scaled. It
                // scales each column's Left and Top and stops at the end of Images. Any exception
                // is swallowed, which skips the caption update and leaves the columns scaled so
                // far.
                try
                {
                    for (int i = 1; i <= 100; i++)
                    {
                        if (this.Images.Count > i)
                        {
                            this.Images[i].Left *= scaleX;
                            this.Images[i].Top *= scaleY;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // The caption sits at the middle column's left edge, as in the unedited branch.
                    this.TextCenterPoint = new System.Windows.Point(
                        this.Images[2].Left,
                        24
                    );
                }
                catch
                {
                    // Catch any exceptions when setting the size
                }
            }
        }
    }
}
