namespace NationalInstruments.Common { internal class _Unused { } }
namespace NationalInstruments.SignalExpress { internal class _Unused { } }
namespace NationalInstruments.NetworkVariable { public class NetworkVariableBufferedSubscriber<T> { } }
namespace NationalInstruments.SignalExpress.Shared { public class PropertyBag { } public class StringEnumConverter { } public class mxwDoubleConverter { } public class mxwInt32Converter { } }
namespace NationalInstruments.SignalExpress.Plugins.Designer { public class DesignerView : System.Windows.Forms.Control { } }
namespace NationalInstruments.SignalExpress.Plugins {
public static class DotNetCSHelpers {} public static class ExcelExporter {} public static class Helpers {}
public class ManageMyStepsDlg : System.Windows.Forms.Form {} public class StringEventArgs : System.EventArgs {} public class MyStepTreeItem {}
public class DataView : System.Windows.Forms.Control {} public class EventViewer : System.Windows.Forms.Control {} [System.Flags] public enum EventType {}
public class EventItem {} public class Toolbox : System.Windows.Forms.Control {} public class ChannelView : System.Windows.Forms.Control {}
public class AddMachine : System.Windows.Forms.Form {} public class SharedVarInfo {} public class ExcelExportItemNames {}
public class mxwSharedVariableView : System.Windows.Forms.Control { public delegate void MouseEnterEventHandler(); }
public class OptionsDlg : System.Windows.Forms.Form {} public class PropertySpec {} public class DotNetObserver {}
}
