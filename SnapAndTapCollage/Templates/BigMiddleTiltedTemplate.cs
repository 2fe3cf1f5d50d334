namespace SnapAndTapCollage.Templates
{
    /// <summary>
    /// BigMiddleTemplate's layout with its big slot rotated by 20, as in BigBottomTiltedTemplate.
    /// </summary>
    public class BigMiddleTiltedTemplate : BigMiddleTemplate
    {
        public BigMiddleTiltedTemplate(double width, double height)
            : base(width, height)
        {
            Images[1].Rotate = 20;
        }

        /// <summary>
        /// Sizes and places the slots as BigMiddleTemplate does, edited layouts scaled the same way,
        /// and keeps this template's own name.
        /// </summary>
        public override void SetSize(double width, double height)
        {
            base.SetSize(width, height);
            this.Name = "Big Middle Tilted";
        }
    }
}
