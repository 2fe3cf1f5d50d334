/*
 * Lists the two image effects, Normal and BlackAndWhite.
 */
using System.Windows;

namespace SnapAndTapCollage
{
    public enum ImageEffects
    {
        Normal,
        BlackAndWhite
    }
}
