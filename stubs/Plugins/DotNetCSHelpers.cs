// Stands in for the host program's DotNetCSHelpers (NationalInstruments.SignalExpress.Plugins):
// the managed side of the host's UI support, shut down once when the module finalizes.
namespace NationalInstruments.SignalExpress.Plugins
{
    public static class DotNetCSHelpers
    {
        /// <summary>True until Uninitialize runs.</summary>
        public static bool IsInitialized { get; private set; } = true;
        /// <summary>How many times Uninitialize was called.</summary>
        public static int UninitializeCount { get; private set; }

        public static void Uninitialize()
        {
            IsInitialized = false;
            UninitializeCount++;
        }
    }
}
