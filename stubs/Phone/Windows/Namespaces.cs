// Stand-ins of namespaces that the project's files import but use nothing from: one type each, so the
// imports resolve.
namespace System.Windows.Ink
{
    public class Stroke { }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo { }
}

namespace System.Windows.Documents
{
    public class Run { }
}
