/*
 * Defines a collage template with a full-size background and two equal photo slots placed side by
 * side. The constructor adds the three images, with the background first, and then calls SetSize.
 * SetSize sizes the images and either positions the slots from scratch or, once the template is
 * edited, scales their existing positions by the change in size.
 */
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows.Media;

namespace SnapAndTapCollage.Templates
{
    public class BigSideBySideTemplate : Template
    {
        /// <summary>
        /// Index 0 is the background, and indexes 1 and 2 are the left and right slots. Other code
        /// treats index 0 as the background. The final SetSize call fills in all sizes and
        /// positions.
        /// </summary>
        public BigSideBySideTemplate(double width, double height)
        {
            Images.AddRange(new TemplateImage[] { new TemplateImage()
                    {
                                                
                        BorderColor = Colors.Black,
                        Name = "Background",                       
                        Left = 0,
                        Top = 0,
                        BorderThickness = 1,
                        ZIndex = 1
                    },
                     new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Bottom Left",
                        BorderThickness = 1,
                        ZIndex = 2,
                    },                     
                     new TemplateImage()
                    {
                        BorderColor = Colors.Black,
                        Name = "Bottom Right",	
                        BorderThickness = 1,
                        ZIndex = 4
                          }});
            SetSize(width, height);
            
        }


        /// <summary>
        /// The ratios are taken from the old Width and Height before they are overwritten, so this
        /// order must be kept. Each slot is 1/2.2 of the template size. For example, at 800 × 600
        /// each slot is about 363.6 × 272.7 and the side margin is 32.
        /// </summary>
        public override void SetSize(double width, double height)
        {
            double oldWidth = Width;
            double oldHeight = Height;
            double ratioWidth = width / oldWidth;
            double ratioHeight = height / oldHeight;
            Name = "Big Side by Side";
            BackgroundColor = Colors.White;
            Width = width;
            Height = height;
            
            var imageWidth = Width / (1.0 + 1.2);
            var imageHeight = Height / (1.0 + 1.2);
            var whiteSpaceWidth = Width / 25.0;

            foreach(var image in Images)
            {
                image.Width = imageWidth;
                image.Height = imageHeight;
            }
            Images[0].Width = width;
            Images[0].Height = height;

            // In an unedited template the slots are placed fresh at a quarter of the height. With
            // the 800 × 600 example, the left slot is at (32, 150) and the right slot at about
            // (404.4, 150).
            if (!Edited)
            {
                Images[1].Left = 0.0 + whiteSpaceWidth;
                Images[1].Top = Height * 0.25;

                Images[2].Left = Width - imageWidth - whiteSpaceWidth;
                Images[2].Top = Height * 0.25;
            }
            else
            {
                try
                {
                    // Edited positions are scaled proportionally. For example, doubling the width
                    // doubles each slot's Left. The bound of 100 and the count check limit this to
                    // the images that exist.
                    for (int i = 1; i <= 100; i++)
                    {
                        if (Images.Count > i)
                        {
                            Images[i].Left = Images[i].Left * ratioWidth;
                            Images[i].Top = Images[i].Top * ratioHeight;
                        }
                    }
                }
                catch{}
            }
        }
        
    }
}
