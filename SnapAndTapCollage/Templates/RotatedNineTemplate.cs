/*
 * Lays out nine tilted photo tiles in a three-by-three grid on a collage canvas. The constructor
 * adds the nine tiles in bottom-to-top, left-to-right order and then calls SetSize, which does all
 * sizing and placement. SetSize resizes every tile from the new canvas size and alternates their
 * tilt. On an unedited template it then puts the tiles on fixed grid points. On an edited one it
 * keeps the user's placement by scaling each tile's position by the ratio of new to old canvas
 * size.
 */
using System;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows;

namespace SnapAndTapCollage.Templates
{
    public class RotatedNineTemplate : Template
    {
        public RotatedNineTemplate(double width, double height)
        {
            // List order matters: SetSize positions tiles by index, so index 0 must stay bottom
            // left and 8 top right, and it picks each tile's tilt from index parity.
            Images.AddRange(new TemplateImage[]
                {
                    // Bottom Left Image
                    new TemplateImage()
                    {
                        // Within each row ZIndex rises 2, 3, 4 from the left to the right column,
                        // so where neighbouring tiles overlap the right-hand one has the higher
                        // value.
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
                    },

                    // Middle Left Image
                    new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Middle Left",
                        BorderThickness = 1,
                        ZIndex = 2
                    },

                    // Middle Middle Image
                    new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Middle Middle",
                        BorderThickness = 1,
                        ZIndex = 3
                    },
                    
                    // Middle Right Image
                    new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Middle Right",
                        BorderThickness = 1,
                        ZIndex = 4
                    },

                    // Top Left Image
                    new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Top Left",
                        BorderThickness = 1,
                        ZIndex = 2
                    },

                    // Top Middle Image
                    new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Top Middle",
                        BorderThickness = 1,
                        ZIndex = 3
                    },

                    // Top Right Image
                    new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Top Right",
                        BorderThickness = 1,
                        ZIndex = 4
                    }
                }
            );
            
            // Called only after the tiles are added, since SetSize indexes Images[0] through
            // Images[8] when placing them.
            this.SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            // The old canvas size is read before Width and Height are overwritten; the resulting
            // scale factors are used only on the edited path below.
            double originalWidth = this.Width;
            double originalHeight = this.Height;
            double scaleX = width / originalWidth;
            double scaleY = height / originalHeight;

            this.Name = "RotatedNine";
            this.Width = width;
            this.Height = height;

            // Each tile is 40% of the canvas in each direction, more than the one-third grid step,
            // so neighbours overlap: a 900 by 600 canvas gives 360 by 240 tiles on a 300 by 200
            // grid.
            double imgWidth = (this.Width / 10) * 4;
            double imgHeight = (this.Height / 10) * 4;
            // Both offsets are zero, so although they are added to every unedited position they
            // shift no tile.
            double edge = 0;
            double vertEdge = 0;

            // Runs on both paths, so tile size and tilt are recomputed even for an edited layout.
            foreach (var image in this.Images)
            {
                image.Width = imgWidth;
                image.Height = imgHeight;
                // Even indexes tilt -15 and odd ones +15, which makes a checkerboard over the
                // grid: row 0-2 is -, +, -, and row 3-5 is +, -, +.
                if (this.Images.IndexOf(image) % 2 == 0)
                {
                    image.Rotate = -15;
                }
                else
                {
                    image.Rotate = 15;
                }
            }

            if (!this.Edited)
            {
                // Tiles 0-2 form the bottom row at two thirds of the height, 3-5 the middle row at
                // one third and 6-8 the top row at zero; columns start at 0, a third and two
                // thirds of the width. For 900 by 600 that gives lefts 0, 300 and 600 and tops
                // 400, 200 and 0, so the right column ends at 960, past the 900 edge.
                this.Images[0].Left = 0 + edge;
                this.Images[0].Top = this.Height - (this.Height / 3) + vertEdge;

                this.Images[1].Left = this.Width / 3 + edge;
                this.Images[1].Top = this.Height - (this.Height / 3) + vertEdge;

                this.Images[2].Left = this.Width - (this.Width / 3) + edge;
                this.Images[2].Top = this.Height - (this.Height / 3) + vertEdge;

                this.Images[3].Left = 0 + edge;
                this.Images[3].Top = this.Height / 3 + vertEdge;

                this.Images[4].Left = this.Width / 3 + edge;
                this.Images[4].Top = this.Height / 3 + vertEdge;

                this.Images[5].Left = this.Width - (this.Width / 3) + edge;
                this.Images[5].Top = this.Height / 3 + vertEdge;

                this.Images[6].Left = 0 + edge;
                this.Images[6].Top = 0 + vertEdge;

                this.Images[7].Left = this.Width / 3 + edge;
                this.Images[7].Top = 0 + vertEdge;

                this.Images[8].Left = this.Width - (this.Width / 3) + edge;
                this.Images[8].Top = 0 + vertEdge;

                // This is where we can put the text
                this.TextCenterPoint = new System.Windows.Point(0, height / 2);
            }
            else
            {
                // Scales each tile's Left and Top by the new/old ratio; for example, going from
                // 900 to 1800 wide moves a tile at left 300 to 600. The loop stops at the end of
                // Images. Any exception is swallowed, which leaves the tiles scaled so far and
                // skips the caption update.
                try
                {
                    for (int i = 0; i <= 100; i++)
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

                    // The caption point is the left edge at half the new height, the same as on
                    // the unedited path.
                    this.TextCenterPoint = new System.Windows.Point(
                        0,
                        height / 2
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
