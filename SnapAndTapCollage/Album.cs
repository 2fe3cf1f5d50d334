/*
 * Plain data holder for an album's ID, name and cover photo.
 */
namespace SnapAndTapCollage
{
    public class Album
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string CoverPhoto { get; set; }
    }
}
