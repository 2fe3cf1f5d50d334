/*
 * Keeps the collage templates in memory as two lists, filled once by the constructor: six layouts
 * in the first and five in the second, each built for a 2592 by 1944 canvas. The getters hand out
 * the lists themselves, so anything a caller adds or removes changes what every other caller sees.
 */
using System.Collections.Generic;
using SnapAndTapCollage.Templates;

namespace SnapAndTapCollage
{
    public class MemoryTemplateManager : ITemplateManager
    {
        private List<Template> _AvailableTemplates1 = new List<Template>();
        public List<Template> AvailableTemplates1
        {
            get { return _AvailableTemplates1; }
        }

        private List<Template> _AvailableTemplates2 = new List<Template>();
        public List<Template> AvailableTemplates2
        {
            get { return _AvailableTemplates2; }
        }

        public MemoryTemplateManager()
        {
            InitializeAvailableTemplates();
        }

        private void InitializeAvailableTemplates()
        {
            // Each entry is its own new instance, so resizing or editing one template leaves the
            // others as they were.
            AvailableTemplates1.Add(new BigAnd3SmallHorizontalTemplate(2592, 1944));
            AvailableTemplates1.Add(new BigAnd3SmallHorizontalMiddleTemplate(2592, 1944));
            AvailableTemplates1.Add(new NineTemplate(2592, 1944));
            AvailableTemplates1.Add(new FourCornersTemplate(2592, 1944));
            AvailableTemplates1.Add(new CheckerboardTemplate(2592, 1944));
            AvailableTemplates1.Add(new PictureInPictureTemplate(2592, 1944));
            AvailableTemplates2.Add(new SideBySideTemplate(2592, 1944));
            AvailableTemplates2.Add(new BigSideBySideTemplate(2592, 1944));
            AvailableTemplates2.Add(new BigMiddleTemplate(2592, 1944));
            AvailableTemplates2.Add(new BigMiddleTiltedTemplate(2592, 1944));
            AvailableTemplates2.Add(new BigBottomTiltedTemplate(2592, 1944));
        }


    }
}
