// Stands in for the host program's data display control (DataView of
// NationalInstruments.SignalExpress.Plugins). The module only hands it around as a Control.
using System.Windows.Forms;

namespace NationalInstruments.SignalExpress.Plugins
{
    public class DataView : Control
    {
    }
}
