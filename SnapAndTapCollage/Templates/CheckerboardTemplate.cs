/*
 * Builds a checkerboard-style collage with six slots: a background covering the whole template and
 * five panes at three tenths of each dimension, placed at the four corners and the centre. The
 * constructor fills the slot list in a fixed order and then calls SetSize. SetSize sizes the
 * panes, then either places them afresh or, once Edited is set, scales their existing positions by
 * the change in size.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace SnapAndTapCollage.Templates
{
    public class CheckerboardTemplate : Template
    {
        public CheckerboardTemplate(double width, double height)
        {
            // Width and Height are still 0 here, so the background starts at 0 by 0 until SetSize
            // sets it; SetSize finds each pane by its index in this order.
            Images.AddRange(new TemplateImage[] {  
                new TemplateImage()
                {
                    BorderColor = Colors.Black,
                    Width = Width,
                    Height = Height,
                    Name= "Background",
                    Left = 0,
                    Top = 0,
                    BorderThickness = 1,
                    ZIndex = 1
                },
                new TemplateImage() 
                {
                    BorderColor= Colors.Black,
                    Name = "Top Left",
                    BorderThickness = 1,
                    ZIndex = 2
                },
                new TemplateImage() 
                {
                    BorderColor= Colors.Black,
                    Name = "Top Right"  ,
                    BorderThickness = 1,
                    ZIndex = 3
                },
                new TemplateImage() 
                {
                    BorderColor= Colors.Black,
                    Name = "Bottom Right",
                    BorderThickness = 1,
                    ZIndex = 4
                },
                new TemplateImage() 
                {
                    BorderColor= Colors.Black,
                    Name = "Bottom Left",
                    BorderThickness = 1,
                    ZIndex = 5
                },
                new TemplateImage() 
                {
                    BorderColor= Colors.Black,
                    Name = "Middle",
                    BorderThickness = 1,
                    ZIndex = 6
                },
                });

            SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            // On the constructor's call these are 0, which gives infinite or NaN factors; only the
            // Edited branch uses them.
            double originalWidth = Width;
            double originalHeight = Height;

            double xFactor = width / originalWidth;
            double yFactor = height / originalHeight;

            Name = "Checkerboard";
            BackgroundColor = Colors.White;
            Width = width;
            Height = height;

            // Evaluated as (Width / 10) * 3, so a 480 by 800 template gets 144 by 240 panes.
            double imageWidth = Width / 10*3;
            double imageHeight = Height / 10*3;

            // For 480 by 800, xSpace is (480 - 432) / 5 = 9.6 and ySpace is (800 - 720) / 5 = 16.
            double xSpace = (Width - imageWidth*3)/5;
            double ySpace = (Height - imageHeight*3)/5;

            foreach (TemplateImage image in Images)
            {
                image.Width = imageWidth;
                image.Height = imageHeight;
            }
            // Pane sizes are reset on every call, Edited or not; only slot 0 is stretched to the
            // full size.
            Images[0].Width = width;
            Images[0].Height = height;


            if (!Edited)
            {
                Images[1].Left = 0 + xSpace;
                Images[1].Top = 0 + ySpace;

                // Columns start at thirds of the width plus xSpace: for 480 wide, the right column
                // is at 480 - 160 + 9.6 = 329.6 and the middle one at 169.6.
                Images[2].Left = Width - (Width / 3) + xSpace;
                Images[2].Top = 0 + ySpace;

                Images[3].Left = Width - (Width / 3) + xSpace;
                Images[3].Top = Height - (Height / 3) + ySpace;

                Images[4].Left = 0 + xSpace;
                Images[4].Top = Height - (Height / 3) + ySpace;

                Images[5].Left = (Width / 3) + xSpace;
                Images[5].Top = (Height / 3) + ySpace;
            }
            else
            {
                try
                {
                    // Starting at 1 keeps the background at 0,0; the Count check scales every slot
                    // that exists, up to index 100.
                    for (int i = 1; i <= 100; i++)
                    {
                        if (Images.Count > i)
                        {
                            Images[i].Left *= xFactor;
                            Images[i].Top *= yFactor;
                        }
                    }
                }
                catch { }
                
            }
        }
    }
}
