/*
 * Arranges nine equal photos in a three by three grid. SetSize makes each slot three tenths of the
 * canvas in each direction. Unless the layout has been edited, it puts column k at k thirds of the
 * width plus a margin and row r at r thirds of the height plus a margin. Slots are listed bottom
 * row first, then middle, then top, each row left to right. When Edited is set, sizes still follow
 * the canvas, but positions are left exactly as they were, with no scaling.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace SnapAndTapCollage.Templates
{
    public class NineTemplate : Template
    {
        public NineTemplate(double width, double height)
        {
            // There is no background slot here, so index 0 is a photo. The z-index rises 2, 3, 4
            // from the left column to the right in every row.
            Images.AddRange(new TemplateImage[] {
                new TemplateImage() { BorderColor = Colors.Black, Name = "Bottom Left", BorderThickness = 1, ZIndex = 2 },
                new TemplateImage() { BorderColor = Colors.Black, Name = "Bottom Middle", BorderThickness = 1, ZIndex = 3 },
                new TemplateImage() { BorderColor = Colors.Black, Name = "Bottom Right", BorderThickness = 1, ZIndex = 4 },

                new TemplateImage() { BorderColor = Colors.Black, Name = "Middle Left", BorderThickness = 1, ZIndex = 2 },
                new TemplateImage() { BorderColor = Colors.Black, Name = "Middle Middle", BorderThickness = 1, ZIndex = 3 },
                new TemplateImage() { BorderColor = Colors.Black, Name = "Middle Right", BorderThickness = 1, ZIndex = 4 },

                new TemplateImage() { BorderColor = Colors.Black, Name = "Top Left", BorderThickness = 1, ZIndex = 2 },
                new TemplateImage() { BorderColor = Colors.Black, Name = "Top Middle", BorderThickness = 1, ZIndex = 3 },
                new TemplateImage() { BorderColor = Colors.Black, Name = "Top Right", BorderThickness = 1, ZIndex = 4 }
            }
            );

            SetSize(width, height);
        }

        public override void SetSize(double width, double height)
        {
            // Name and background colour are reset on every call, not just the first.
            this.Name = "Nine";
            this.BackgroundColor = Colors.White;
            this.Width = width;
            this.Height = height;

            double imageWidth = (this.Width / 10) * (3);
            double imageHeight = (this.Height / 10) * (3);

            // The margin is the unused space after three photos divided by five: at 2592 by 1944,
            // imageWidth is 777.6, imageHeight 583.2, and the margins are 51.84 and 38.88.
            double marginWidth = (this.Width - (imageWidth * 3)) / 5;
            double marginHeight = (this.Height - (imageHeight * 3)) / 5;

            foreach (TemplateImage img in Images)
            {
                img.Width = imageWidth;
                img.Height = imageHeight;
            }

            if (!this.Edited)
            {
                // Traced at 2592 by 1944: columns start at 51.84, 915.84 and 1779.84, and rows at
                // 38.88 (top), 686.88 and 1334.88 (bottom). So the right column ends at 2557.44,
                // leaving 34.56 before the edge, and the bottom row ends at 1918.08.
                Images[0].Left = 0 + marginWidth;
                Images[0].Top = this.Height - (this.Height / 3) + marginHeight;
                Images[1].Left = (this.Width / 3) + marginWidth;
                Images[1].Top = this.Height - (this.Height / 3) + marginHeight;
                Images[2].Left = this.Width - (this.Width / 3) + marginWidth;
                Images[2].Top = this.Height - (this.Height / 3) + marginHeight;
                Images[3].Left = 0 + marginWidth;
                Images[3].Top = (this.Height / 3) + marginHeight;
                Images[4].Left = (this.Width / 3) + marginWidth;
                Images[4].Top = (this.Height / 3) + marginHeight;
                Images[5].Left = this.Width - (this.Width / 3) + marginWidth;
                Images[5].Top = (this.Height / 3) + marginHeight;
                Images[6].Left = 0 + marginWidth;
                Images[6].Top = 0 + marginHeight;
                Images[7].Left = (this.Width / 3) + marginWidth;
                Images[7].Top = 0 + marginHeight;
                Images[8].Left = this.Width - (this.Width / 3) + marginWidth;
                Images[8].Top = 0 + marginHeight;
            }
        }
    }
        
}
