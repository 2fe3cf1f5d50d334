/*
 * Two template lists are exposed read-only, so callers can read them but cannot swap in other
 * lists.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SnapAndTapCollage
{
    public interface ITemplateManager
    {
        List<Template> AvailableTemplates1 { get; }
        List<Template> AvailableTemplates2 { get; }

    }
}
