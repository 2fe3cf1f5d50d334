/*
 * Orders two albums by their Name strings via CompareTo, so album lists sort by name.
 */
using System;
using System.Collections.Generic;

namespace SnapAndTapCollage
{
    public class AlbumNameComparer : IComparer<Album>
    {


        #region IComparer<Album> Members

        public int Compare(Album x, Album y)
        {
            return x.Name.CompareTo(y.Name);
        }

        #endregion
    }
}
