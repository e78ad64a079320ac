// Stands in for the host program's options dialog classes (OptionsDlg, PropertySpec and
// DotNetObserver of NationalInstruments.SignalExpress.Plugins). The module only keeps them in
// GCHandles and calls none of their members.
using System.Windows.Forms;

namespace NationalInstruments.SignalExpress.Plugins
{
    public class OptionsDlg : Form
    {
    }

    public class PropertySpec
    {
    }

    public class DotNetObserver
    {
    }
}
